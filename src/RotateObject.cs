/*
 * Spins the object about rotateAxis at rotateSpeed degrees per second.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {
	
	public float rotateSpeed = 15;
	public Vector3 rotateAxis = new Vector3(0,0,1);
	
	public void Update () {
		transform.Rotate(rotateAxis * rotateSpeed * Time.deltaTime);
	}	
}
