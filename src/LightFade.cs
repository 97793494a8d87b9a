/*
 * Each enable resets the light to lightIntensity; it then dims by fadeSpeed per second, stopping
 * at zero.
 */
using UnityEngine;

public class LightFade : MonoBehaviour {
	
	public float lightIntensity = 2;
	public float fadeSpeed = 1;
	float intensity;
	
	public void OnEnable () {
		intensity = lightIntensity;
	}
	
	public void Update () {
		intensity = Mathf.Max(intensity - Time.deltaTime*fadeSpeed, 0);
		GetComponent<Light>().intensity = intensity;
	}
}
