using UnityEngine;

[System.Serializable]
public class BombControl : MonoBehaviour {
	/**
	 * Disable the bomb when it hits the ground or lands on a bunker.
	 */
	public void OnCollisionEnter () {
		// We don't need/use the tag for this method
		Disable("");
	}

	/**
	 * Disable the bomb if it falls off the bottom of the screen.
	 */
	public void Update () {
		// Below y = -10 the bomb is switched off silently, with no explosion, unlike Disable.
		if (transform.position.y < -10) {
			DisableFall();
		}
	}

	/**
	 * Disable the bomb if it falls off the bottom of the screen.
	 */
	public void DisableFall () {
		// Unlike other objects that need to remain as active, re-useable objects,
		// we simply just disable these as they fall off the screen.
		gameObject.SetActive(false);
	}

	/**
	 * Disable the bomb when it lands somewhere unintended/untargetted.
	 *
	 * @param	tag					The tag of the object we hit. Mostly for debugging purposes.
	 */
	public void Disable (string tag) {
		// Bunker explosions are handled elsewhere. (See BunkerControl.cs.)
		ExplosionManager.use.Explode(ExplosionType.Bomb, transform.position);
		// BunkerControl sends "Disable" with a string argument; with DontRequireReceiver, renaming
		// this would fail without an error.
		gameObject.SetActive(false);
	}
}
