/*
 * Makes a clicked object act as a push button. A press sinks it, plays a sound, closes the cursor
 * hand and restarts the controls-text scroll, and a release raises it back. The scroll hides the
 * insert-coin text, fades the controls text in and slides it left. It fades the text out past
 * textFadePos and swaps the texts back once textEndPos is passed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ButtonControl : MonoBehaviour {
	
	public float pushDistance = 0.055f;
	public float scrollSpeed = 90;
	public CursorControl cursor;
	public GameObject insertCoinText;
	public GameObject controlsText;
	
	public int textStartPos = 100;
	public int textFadePos = -1950;
	public int textEndPos = -2250;
	
	public void OnMouseDown () {
		GetComponent<AudioSource>().Play();
		// Stopping running coroutines lets a new press restart the scroll from textStartPos
		// instead of running two scrolls at once.
		StopAllCoroutines();
		StartCoroutine(ScrollText());
		
		transform.Translate(Vector3.up * -pushDistance);

		cursor.SetHandClosed(true);
	}
	
	public void OnMouseUp () {
		transform.Translate(Vector3.up * pushDistance);
		cursor.SetHandClosed(false);
	}

	public void OnMouseOver () {
		cursor.CursorHighlight(true);
	}

	public void OnMouseExit () {
		cursor.CursorHighlight(false);
	}
	
	public IEnumerator ScrollText () {
		cursor.CursorHighlight(false);
		insertCoinText.GetComponent<Text>().enabled = false;
		controlsText.GetComponent<Text>().enabled = true;
		
		StartCoroutine(FadeText(controlsText.GetComponent<Text>(), 0,1,0.4f));
		
		bool isFading = false;
		
		// Moves left at scrollSpeed units per second; with the defaults it covers 2350 units in
		// about 26 seconds.
		for (float i = textStartPos; i > textEndPos; i -= Time.deltaTime*scrollSpeed) {
			Vector3 pos = controlsText.transform.localPosition;
			pos.x = i;
			controlsText.transform.localPosition = pos;
			
			if (i < textFadePos && !isFading) {
				StartCoroutine(FadeText(controlsText.GetComponent<Text>(),1,0,2));
				isFading = true;
			}
				
			yield return null;
		}
		
		insertCoinText.GetComponent<Text>().enabled = true;
		controlsText.GetComponent<Text>().enabled = false;
	}
	
	public IEnumerator FadeText (Text text, float start, float end, float fadeSpeed) {
		float t = 0;
		while (t <= 1) {
			t += Time.deltaTime / fadeSpeed;
			 text.color = new Color(text.color.r,text.color.g,text.color.b,Mathf.Lerp(start,end,t));
            yield return null;
		}
	}
}
