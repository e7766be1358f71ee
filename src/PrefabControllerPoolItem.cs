/*
 * Initialize sends PoolObjectInit to the object's components, and MoveToPool hands the object back
 * to the PrefabController set as Caster.
 */
using UnityEngine;

public class PrefabControllerPoolItem : MonoBehaviour {

	public int PoolItemTag { get; set; }
	public PrefabController Caster { private get; set; }
	
	public void Initialize() {
		SendMessage("PoolObjectInit", SendMessageOptions.DontRequireReceiver);
	}
	
	public void MoveToPool()
	{
		// Caster must be assigned before this call.
		Caster.MoveInstanceToPool(gameObject);
	}
}
