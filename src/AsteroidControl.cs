using UnityEngine;
using System.Collections;

[System.Serializable]
public class AsteroidControl : MonoBehaviour
{
	public Transform[] asteroids;
	public Mesh[] asteroidMeshes;
	public float minXForce = 40f, maxXForce = 130f;
	public float maxYAngle = 25f;
	public float maxTorque = 0.2f;
	public float minScale = 2f, maxScale = 11f;
	public float minWait = 4f, maxWait = 12f;

	private bool[] inUse;

	/**
	 * Initialize and Coroutine to spawn asteroids.
	 * Grabs the xBound and yBound values from the BoxCollider
	 * attached to this game object.
	 */
	public IEnumerator Start () {
		// One flag per asteroid, same order as the asteroids array; set when an asteroid is
		// launched and cleared only in OnTriggerExit.
		inUse = new bool[asteroids.Length];
		
		// Half the collider size, so spawns land on the collider's edges: x is exactly plus or
		// minus xBound, y within yBound of this object's y.
		float xBound = GetComponent<BoxCollider>().size.x / 2;
		float yBound = GetComponent<BoxCollider>().size.y / 2;
		
		bool firstLoop = true;
		int index;
		
		while (true) {
			if (firstLoop) {
				// So that an asteroid spawns immediately when activated.
				firstLoop = false;
				// The first spawn always uses asteroid 0 with no wait.
				index = 0;
			}
			else {
				// Wait (i.e. don't do anything) until time is up.
				yield return new WaitForSeconds(Random.Range(minWait, maxWait));
				index = Random.Range(0, asteroids.Length);
			}
			
			// If every asteroid is in play, this waits a frame at a time until OnTriggerExit frees
			// one.
			while (inUse[index]) {
				// Make sure we don't mess with an asteroid still in play
				// from a previous wave
				index = Random.Range(0, asteroids.Length);
				yield return null;
			}
			
			asteroids[index].gameObject.SetActive(true);
			inUse[index] = true;
			
			// 50/50 chance it spawns on either side of the screen.
			int dir = Random.value >= 0.5f ? 1 : -1;
			
			// Randomize where it will spawn from, though always on a
			// side of the screen, and the same depth.
			asteroids[index].position = new Vector3(
				xBound * dir,
				Random.Range(transform.position.y - yBound, transform.position.y + yBound),
				asteroids[index].position.z
			);
			
			// Choose a random asteroid mesh
			asteroids[index].GetComponent<MeshFilter>().mesh = asteroidMeshes[Random.Range(
					0, asteroidMeshes.Length)];
			
			// Uniform randomization of scale for simplicity
			float scale = Random.Range(minScale, maxScale);
			asteroids[index].localScale = new Vector3(scale, scale, scale);
			
			// Set the speed the asteroid will travel across the screen,
			// as well as the angle.
			float xForce = Random.Range(minXForce, maxXForce) * -dir;
			// xForce above takes -dir, so an asteroid placed on the right is pushed left, toward
			// the far edge.
			float yForce = Random.Range(-maxYAngle, maxYAngle);
			
			// Let 'er rip!
			asteroids[index].GetComponent<Rigidbody>().AddForce(xForce, yForce, 0, ForceMode.Impulse);
			asteroids[index].GetComponent<Rigidbody>().AddTorque(RandomTorque(), RandomTorque(),
					RandomTorque(), ForceMode.Impulse);
			
			// Save the index number for when it reaches the end of the path
			asteroids[index].GetComponent<AsteroidNumber>().indexNumber = index;
		}
	}

	/**
	 * Returns a value between negative and positive maxTorque.
	 */
	public float RandomTorque () {
		// Random.Range with floats includes both ends.
		return Random.Range(-maxTorque, maxTorque);
	}

	/**
	 * Detect when the asteroid leaves the screen. It's a re-useable object
	 * and needs to stick around.
	 */
	public void OnTriggerExit (Collider asteroid) {
		// Set from the value written at launch; the leaving collider must carry an AsteroidNumber.
		int index = asteroid.GetComponent<AsteroidNumber>().indexNumber;
		// Velocity is cleared so the next launch impulse starts from rest instead of adding to the
		// old motion.
		asteroids[index].GetComponent<Rigidbody>().velocity = Vector3.zero;
		asteroids[index].gameObject.SetActive(false);
		inUse[index] = false;
	}
}
