using UnityEngine;
using System.Collections;

/// <summary>
/// Jolts the main camera for a moment when the player explodes, then puts it back where it was.
/// </summary>
[System.Serializable]
public class CameraShake : MonoBehaviour
{
	public float duration = 0.5f;
	public float magnitude = 0.6f;

	public virtual IEnumerator Shake()
	{
		Transform cameraTransform = Camera.main.transform;
		// Local, since NextLevel moves the camera's parent.
		Vector3 startPos = cameraTransform.localPosition;

		for (float t = 0; t < duration; t += Time.deltaTime)
		{
			cameraTransform.localPosition = startPos + new Vector3(Random.Range(-magnitude, magnitude), Random.Range(-magnitude, magnitude), 0);
			yield return null;
		}

		cameraTransform.localPosition = startPos;
	}
}
