/*
 * Pooled player missile. Launch turns on its physics and shoots it upward, and its first collision
 * switches it off and lets the player fire again. While it is off it is invisible, kinematic and
 * on the Ignore Raycast layer.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MissileControl : MonoBehaviour
{
	public float fireForce = 60;

	PlayerControl player;
	bool collided;
	float trailTime;

	public virtual void Setup(PlayerControl playerControl)
	{
		trailTime = GetComponent<TrailRenderer>().time;
		player = playerControl;
		MissileEnabled(false);
	}

	public virtual void MissileEnabled(bool enabled)
	{
		GetComponent<Renderer>().enabled = enabled;
		gameObject.layer = LayerMask.NameToLayer(enabled ? "Missile" : "Ignore Raycast");
		GetComponent<Rigidbody>().isKinematic = !enabled;
	}

	public virtual void Launch()
	{
		MissileEnabled(true);
		GetComponent<AudioSource>().Play();
		GetComponent<TrailRenderer>().time = trailTime;
		GetComponent<Rigidbody>().velocity = Vector3.up * fireForce;
		collided = false;
	}

	public virtual System.Collections.IEnumerator OnCollisionEnter(Collision other)
	{
		// Guards against more than one contact being handled before the missile is off.
		if (collided)
			yield break;

		StartCoroutine(Disable(other.gameObject.tag));
	}

	public virtual System.Collections.IEnumerator Disable(string tag)
	{
		collided = true;
		// Shortens the trail so it vanishes quickly; Launch restores the length saved in Setup.
		// Only non-invader hits show a dud explosion.
		GetComponent<TrailRenderer>().time = 0.1f;
		player.canFire = true;
		MissileEnabled(false);
		if (tag != "Invader")
			ExplosionManager.use.Explode(ExplosionType.Dud, transform.position);
		yield return new WaitForSeconds(1f);
	}

}
