using UnityEngine;

[System.Serializable]
public class ExplosionPool {
	public GameObject[] pool;
	public float deactivateDelay;

	/**
	 * Instantiates and stores a pool of explosions that we can just cycle through
	 * rather than constantly instantiating and destroying new ones. We need to be
	 * a little smart about when we un-use them, so we store the appropriate delay
	 * in this class after the pool is created.
	 *
	 * @param	prefab			An explosion prefab to actually perform the instantiation.
	 * @param	poolSize		The number of explosions that will remain in the pool.
	 */
	public ExplosionPool (GameObject prefab, int poolSize, float deactivateDelay) {
		// Every instance is created up front and starts inactive; Explode only ever reuses these.
		pool = new GameObject[poolSize];
		for (int i = 0; i < poolSize; i++) {
			// Object.Instantiate is named explicitly because this class is not a MonoBehaviour.
			pool[i] = Object.Instantiate<GameObject>(prefab);
			pool[i].SetActive(false);
		}
		
		// Seconds an explosion stays active before it can be handed out again.
		this.deactivateDelay = deactivateDelay;
	}
}
