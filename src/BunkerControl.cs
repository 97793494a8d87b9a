using UnityEngine;

[System.Serializable]
public class BunkerControl : MonoBehaviour {
	/// <summary>
	/// Passed to BunkerManager.Splat to pick this bunker's texture, so it must match that bunker's
	/// entry there.
	/// </summary>
	public int id;

	/**
	 * Since moving towards the bunker is so slow, when they hit it regardless of
	 * actual damage, we just wipe 'em out.
	 */
	public void OnTriggerEnter (Collider other) {
		// An invader removes the whole bunker at once; each bunker can explode only once, which is
		// why the bunker pool holds one explosion per bunker.
		if (other.gameObject.CompareTag("Invader")) {
			ExplosionManager.use.Explode(ExplosionType.Bunker, transform.position);
			gameObject.SetActive(false);
		}
	}

	/**
	 * Check the collider of a missile against the bunker texture. Because the raycast
	 * doesn't always hit, we check a few different points along the Y axis of the
	 * missile just to make sure the player never misses because of that.
	 */
	public void OnTriggerStay (Collider other) {
		if (!other.gameObject.CompareTag("Missile")) return;
		
		Vector3 currentPoint = other.transform.position;
		// Lowest point first, then centre, then above. The first successful splat ends the checks,
		// so a missile carves at most one spot per physics step.
		if (CheckPoint(currentPoint - Vector3.up * 0.75f, other)) {
			return;
		}
		else if (CheckPoint(currentPoint, other)) {
			return;
		}
		else {
			CheckPoint(currentPoint + Vector3.up * 0.25f, other);
		}
	}

	/**
	 * Checks a raycast from the given point slightly into the bunker's texture
	 * where it's blasted away.
	 *
	 * @param	hitPoint		The point from which to fire the raycast.
	 *
	 * @return	bool			Returns true if the raycast hits. False otherwise.
	 */
	public bool CheckPoint (Vector3 hitPoint, Collider other) {
		RaycastHit hit;
		// Casts along +z up to 5 units. textureCoord is only meaningful when the hit collider is a
		// MeshCollider. A hit counts only if Splat also returns true.
		if (Physics.Raycast(hitPoint, Vector3.forward, out hit, 5f)
				&& BunkerManager.use.Splat(id, hit.textureCoord)) {
			other.gameObject.SendMessage("Disable", other.gameObject.tag,
					SendMessageOptions.DontRequireReceiver);
		
			return true;
		}
		
		return false;
	}
}
