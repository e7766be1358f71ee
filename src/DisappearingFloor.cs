/*
 * Counts the timer down by frame time on every Progress call. Once it reaches zero, it plays a
 * brick-crash effect where the floor stands and destroys the floor.
 */
using UnityEngine;

public class DisappearingFloor : BaseEntityBehaviour {
    public float timeToDisappear = 10.0f;

    public override void Progress() {
        base.Progress();
        timeToDisappear -= Time.deltaTime;
        if(timeToDisappear <= 0.0f ) {
            EffectDispatcher.PlayBricksCrash(gameObject.transform);
            Destroy(gameObject);
        }
    }
}
