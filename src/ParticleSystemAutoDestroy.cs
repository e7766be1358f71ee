using UnityEngine;

public class ParticleSystemAutoDestroy : MonoBehaviour {
	
	private ParticleSystem ps;
	
	// Use this for initialization
	void Start () {
		ps = GetComponent < ParticleSystem > ();
	}
	
	// Fixed update is called at constant intervals
	void FixedUpdate () {
		if (ps != null) {
			// IsAlive turns false only after all particles, including child systems, are gone, so
			// looping systems never reach this.
			if (!ps.IsAlive()) {
				DestroyOrMoveToPool ();
			}
		}
	}
	
	private void DestroyOrMoveToPool ()
	{
		// Pooled instances are returned for reuse; objects created without the pool component are
		// destroyed.
		var poolItem = GetComponent < PrefabControllerPoolItem > ();
		if (poolItem != null) {
			poolItem.MoveToPool();
		} else {
			GameObject.Destroy(gameObject);
		}
	}
}
