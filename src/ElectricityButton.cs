/*
 * An interactive switch that plays its on animation when used. It then reports itself to the
 * boss-fight rules as the left or right switch, chosen by the left flag.
 */
using UnityEngine;

public class ElectricityButton : InteractiveObject {
    private const string SWITCH_ON_TRIGGER = "switchOn";
    private const string SWITCH_OFF_TRIGGER = "switchOff";

    public BossFightRules rules;
    public bool left;

    [SerializeField]
    private Animator animator;

    private bool _buttonEnabled;

    public bool ButtonEnabled {
        get {
            return _buttonEnabled;
        }
        set {
            _buttonEnabled = value;
            // Both triggers are cleared before one is set, so a trigger still pending from an
            // earlier change cannot fire after the new one and play the opposite transition.
            ResetAllTriggers();
            if (_buttonEnabled) {
                animator.SetTrigger(SWITCH_ON_TRIGGER);
            } else {
                animator.SetTrigger(SWITCH_OFF_TRIGGER);
            }
        }
    }

    private void ResetAllTriggers() {
        animator.ResetTrigger(SWITCH_OFF_TRIGGER);
        animator.ResetTrigger(SWITCH_ON_TRIGGER);
    }

    public override void OnInterraction(GameObject gameObject) {
        base.OnInterraction(gameObject);
        // Using the button only ever switches it on. Nothing here sets the rules' flag back to
        // false.
        ButtonEnabled = true;
        if (left) {
            rules.LeftSwitchOn = true;
        } else {
            rules.RightSwitchOn = true;
        }
    }
}
