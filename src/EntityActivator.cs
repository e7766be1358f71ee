/*
 * Each frame, enables tracked enemies near the target and deactivates the rest. Walkers found at
 * Start and enemies reported later through GameController's creation event are both tracked.
 */
using UnityEngine;
using System.Collections.Generic;

public class EntityActivator : MonoBehaviour {

	public GameObject target;
	public float distance = 20.0f;
    public float distanceY = 5.0f;
    
    private List<GameObject> entityList = new List<GameObject>();
    
	// Use this for initialization
	void Start () {
        GameController.getInstance().EnemyCreatedEvent += (GameObject obj) => {
            this.entityList.Add(obj);
        };
		if (target == null) {
			PlayerBehaviour player = GameObject.FindObjectOfType<PlayerBehaviour>();
			target = player.gameObject;
		}
		foreach (var walker in GameObject.FindObjectsOfType<WalkerEnemyBehaviour>()) {
            entityList.Add (walker.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
        // Unity's null comparison is true for destroyed objects, so this drops them before they
        // are accessed.
        entityList.RemoveAll(x => x == null);
		if (target != null) {
			foreach (var obj in this.entityList) {
				// An entity stays active if it is within distanceY vertically or within distance
				// in a straight line. For example, distance 20 is compared as a squared length
				// against 400.
				obj.SetActive(Mathf.Abs(obj.transform.position.y - target.transform.position.y) < distanceY || (obj.transform.position - target.transform.position).sqrMagnitude < distance * distance);
			}
		}
	}
}
