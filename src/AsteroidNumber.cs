/*
 * Stores the array slot AsteroidControl assigns each spawned asteroid, read back on trigger exit
 * to free that slot for reuse.
 */
using UnityEngine;

[System.Serializable]
public class AsteroidNumber : MonoBehaviour {
	public int indexNumber;
}
