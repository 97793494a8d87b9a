/*
 * Ends the game once, on the first collider tagged Invader that enters this trigger, by starting
 * InvaderManager.Landed.
 */
using UnityEngine;

[System.Serializable]
public class LandingZone : MonoBehaviour
{
	bool landed;

	public virtual void OnTriggerEnter(Collider other)
	{
	if (landed)
		return;

	if (other.CompareTag("Invader"))
		{
			landed = true;
			StartCoroutine(InvaderManager.use.Landed());
		}
	}
}
