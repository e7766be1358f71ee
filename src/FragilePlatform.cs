/*
 * Starts a countdown once an object with a CharacterController touches the platform. When a target
 * is set, only that object starts it. After lifeTimeAfterCollision seconds of further Progress
 * calls, the OnDestroy event runs and both the platform object and this one are destroyed.
 */
using UnityEngine;


public class FragilePlatform : BaseEntityBehaviour {

    public GameObject target;
    public GameObject platform;
    public UnityEngine.Events.UnityEvent OnDestroy;

    private bool falling = false;
    private float counter = 0f;


    public float lifeTimeAfterCollision = 5f;

    public override void Progress() {
        base.Progress();
        if (falling) {
            // The countdown keeps running after the character leaves; once falling is set it is
            // never cleared.
            counter += Time.deltaTime;
            if (counter >= lifeTimeAfterCollision) {
                DestroyPlatform();
            }
        }
    }

    public override void OnCollision(Collider collider, Collision collision = null) {
        base.OnCollision(collider);
        if (collider.gameObject.GetComponent<CharacterController>() == null) {
            return;
        }
        if (target == null || target == collider.gameObject) {
            falling = true;
            Debug.Log("Platform falling");
        }
    }

    private void DestroyPlatform() {
        // Listeners run before the objects are destroyed, so they can still reach them.
        OnDestroy.Invoke();
        Destroy(platform);
        Destroy(gameObject);
    }

}
