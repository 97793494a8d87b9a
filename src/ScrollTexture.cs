/*
 * Scrolls the material's main texture horizontally by scrollSpeed per second, wrapping the offset
 * with modulo 1.
 */
using UnityEngine;

public class ScrollTexture : MonoBehaviour {
	
	public float scrollSpeed = 0.025f;
	private Vector2 offset = Vector2.zero;
	
	public void Update () {
		offset.x = (offset.x + scrollSpeed * Time.deltaTime) % 1;
		GetComponent<Renderer>().material.mainTextureOffset = offset;
	}
}
