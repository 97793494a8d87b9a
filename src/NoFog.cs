/*
 * Turns fog off while this camera renders, restoring the fog setting read at Awake afterwards.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class NoFog : MonoBehaviour {
	
	bool fogActive;
	
	public void Awake () {
		fogActive = RenderSettings.fog;
	}
	
	public void OnPreRender () {
		RenderSettings.fog = false;
	}
	
	public void OnPostRender () {
		RenderSettings.fog = fogActive;
	}
}
