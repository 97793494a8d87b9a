/*
 * Toggles this object's active state every interval seconds, starting one interval after Start.
 */
using UnityEngine;

public class BlinkObject : MonoBehaviour {
	
	public float interval = 0.5f;
	
	public void Start () {
		InvokeRepeating("Blink", interval, interval);
	}

	public void Blink () {
		gameObject.SetActive(!gameObject.activeInHierarchy);
	}
}
