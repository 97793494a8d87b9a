/*
 * Handles a hit on the UFO by exploding it, hiding it and moving it to the Ignore Raycast layer.
 * It awards random points, shown at its screen position for two seconds before it deactivates.
 * Meanwhile its sound rises in pitch and fades until the pitch reaches 3.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UFOControl : MonoBehaviour {
	
	public Text ufoScoreText;
	[HideInInspector]public bool exploded;

	public IEnumerator OnCollisionEnter() {
		ExplosionManager.use.Explode(ExplosionType.Invader, transform.position);
		exploded = true;
		gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
		GetComponent<Renderer>().enabled = false;
		
		// The integer Random.Range excludes 5, giving 50, 100, 150 or 200, and 200 becomes 300.
		int points = Random.Range(1,5)*50;
		if (points == 200) points = 300;
		
		GameManager.use.AddScore(points);
		StartCoroutine(ShowScoreText(points));
		while (GetComponent<AudioSource>().pitch < 3 ) {
			GetComponent<AudioSource>().pitch += Time.deltaTime*1.5f;
			GetComponent<AudioSource>().volume -= Time.deltaTime*0.4f;
			yield return null;
		}
	}
	
	public IEnumerator ShowScoreText(int points) {
		ufoScoreText.gameObject.SetActive(true);
		ufoScoreText.text = points.ToString();
		
		Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
		ufoScoreText.transform.position = screenPos;
			
		yield return new WaitForSeconds(2);
		ufoScoreText.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}
}
