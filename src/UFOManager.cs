/*
 * Spawns the UFO repeatedly: UFOLoop waits a random minWaitTime to maxWaitTime seconds of level
 * play, then launches a flight without waiting for it. Each flight restores the audio settings
 * saved in Awake, resets visibility, layer and exploded flag, and moves the UFO until it passes
 * ±startPos, is deactivated, or a switchover happens.
 */
using UnityEngine;
using System.Collections;

public class UFOManager : MonoBehaviour {
	
	public Transform ufo;
	public float minWaitTime = 20;
	public float maxWaitTime = 30;
	public float startPos = 60;
	public float speed = 10;
	
	float startVolume;
	float startPitch;
	
	public void Awake () {
		startVolume = ufo.GetComponent<AudioSource>().volume;
		startPitch = ufo.GetComponent<AudioSource>().pitch;
	}
	
	public IEnumerator UFOLoop () {
		while (true) {
			yield return StartCoroutine(Wait());
			StartCoroutine(StartUFO());
		}
	}
	
	public IEnumerator Wait () {
		float timer = Random.Range(minWaitTime,maxWaitTime);
		
		// The timer only counts down while GameManager reports levelInProgress.
		while (timer >= 0) {
			if (GameManager.use.levelInProgress)
				timer -= Time.deltaTime;
			yield return null;
		}
	}
	
	public IEnumerator StartUFO () {
		ufo.gameObject.SetActive(true);
		ufo.GetComponent<AudioSource>().volume = startVolume;
		ufo.GetComponent<AudioSource>().pitch = startPitch;
		ufo.GetComponent<Renderer>().enabled = true;
		ufo.gameObject.layer = LayerMask.NameToLayer("Invader");
		ufo.GetComponent<UFOControl>().exploded = false;
		
		int dir = Random.value >= 0.5f ? -1 : 1; // 1 = left to right, -1 = right to left
		// With startPos 60, dir 1 starts at x = -60 moving right; dir -1 starts at 60.
		float startPos = this.startPos * -dir;
		Vector3 pos = ufo.position;
		pos.x = startPos;
		ufo.position = pos;
		
		while (ufo.gameObject.activeInHierarchy && ufo.position.x >= -this.startPos && ufo.position.x <= this.startPos && 
				!GameManager.use.didSwitchover) {
			if (!ufo.GetComponent<UFOControl>().exploded)
				ufo.Translate(Vector3.right*dir*speed*Time.deltaTime);
			yield return null;
		}
		
		ufo.gameObject.SetActive(false);	
	}
}
