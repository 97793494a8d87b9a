/*
 * Serializable settings for one invader type: prefab, materials, rows and points.
 */
using UnityEngine;

[System.Serializable]
public class Invader
{
	public GameObject prefab;
	
	public Material material;
	
	public Material destroyedMaterial;
	
	public int rows;
	
	public int points;
}
