using UnityEngine;
using System.Collections;

[System.Serializable]
public class ExplosionManager : MonoBehaviour {
	public GameObject invaderExplosionPrefab;
	public GameObject dudExplosionPrefab;
	public GameObject bombExplosionPrefab;
	public GameObject bunkerExplosionPrefab;

	private ExplosionPool[] explosionPools;
	[System.NonSerialized]
	public static ExplosionManager use;

	/**
	 * Initialize our singleton and pools for each explosion type.
	 */
	public void Awake () {
		// Other scripts reach this through use, so they must not call Explode before this Awake
		// has run.
		use = this;
		
		// Indexed by casting ExplosionType to int, so the enum values must run from 0 with no
		// gaps, and every value needs a pool assigned below.
		explosionPools = new ExplosionPool[System.Enum.GetValues(typeof(ExplosionType)).Length];
		
		// Each explosion type needs an explosion pool. Each pool is an array
		// of explosion objects. They are created once so that we can just
		// keep using them over and over again. The particle lifetime is stored
		// as the delay after which the objects can be reused.
		float lifetime = invaderExplosionPrefab.transform.Find("ExplosionSparks")
				.GetComponent<ParticleSystem>().startLifetime;
		// The invader lifetime comes from its "ExplosionSparks" child; the other types read the
		// root particle system.
		explosionPools[(int)ExplosionType.Invader] = new ExplosionPool(
			invaderExplosionPrefab, 10, lifetime
		);
		
		lifetime = dudExplosionPrefab.GetComponent<ParticleSystem>().startLifetime;
		explosionPools[(int)ExplosionType.Dud] = new ExplosionPool(
			dudExplosionPrefab, 5, lifetime
		);
		
		lifetime = bombExplosionPrefab.GetComponent<ParticleSystem>().startLifetime;
		explosionPools[(int)ExplosionType.Bomb] = new ExplosionPool(
			bombExplosionPrefab, 10, lifetime
		);
		
		lifetime = bunkerExplosionPrefab.GetComponent<ParticleSystem>().startLifetime;
		// Needs a BunkerManager on this same object.
		explosionPools[(int)ExplosionType.Bunker] = new ExplosionPool(
			bunkerExplosionPrefab, this.GetComponent<BunkerManager>().numberOfBunkers, lifetime
		);
	}

	/**
	 * Find an available explosion in the pool of explosions for the
	 * given type and return it.
	 *
	 * @param	type			The ExplosionType to reference in the pool.
	 * @param	position		Where in the scene it should be instantiated.
	 */
	public void Explode (ExplosionType type, Vector3 position) {
		ExplosionPool pool = explosionPools[(int)type];
		// If every instance is active, index stays 0 and the first explosion is moved and
		// restarted.
		int index = 0;
		for (int i = 0; i < pool.pool.Length; i++) {
			if (!pool.pool[i].activeInHierarchy) {
				index = i;
				break;
			}
		}
		
		GameObject explosion = pool.pool[index];
		explosion.SetActive(true);
		explosion.transform.position = position;
		
		// Each call starts its own timer on this manager, independent of any earlier timer for the
		// same object.
		StartCoroutine(DeactivateExplosion(pool.deactivateDelay, explosion));
	}

	/**
	 * Deactivates an explosion after a certain amount of time.
	 *
	 * @param	delay			The delay, in seconds.
	 * @param	poolObject		The explosion object to deactivate.
	 */
	public IEnumerator DeactivateExplosion (float delay, GameObject poolObject) {
		yield return new WaitForSeconds(delay);
		poolObject.SetActive(false);
	}
}
