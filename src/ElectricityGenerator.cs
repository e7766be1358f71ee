/*
 * Switches a generator's animation on or off with a trigger. Both triggers are reset first, so an
 * unconsumed earlier trigger cannot run the opposite transition afterwards.
 */
using UnityEngine;

public class ElectricityGenerator : MonoBehaviour {
    private const string SWITCH_ON_TRIGGER = "switchOn";
    private const string SWITCH_OFF_TRIGGER = "switchOff";

    public Animator animator;

    public void EnableLightningGenerator(bool enabled) {
        ResetAllTriggers();
        if (enabled) {
            animator.SetTrigger(SWITCH_ON_TRIGGER);
        } else {
            animator.SetTrigger(SWITCH_OFF_TRIGGER);
        }
    }

    private void ResetAllTriggers() {
        animator.ResetTrigger(SWITCH_OFF_TRIGGER);
        animator.ResetTrigger(SWITCH_ON_TRIGGER);
    }
}
