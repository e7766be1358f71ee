using UnityEngine;

/// <summary>
/// Controls button state with this sign on and off
/// </summary>
public class SwitchWithSign : MonoBehaviour {

    public GameObject sign;

    public bool SwitchedOn {
        get {
            // The sign is shown when the switch is off, so on means the sign is hidden.
            return !sign.activeSelf;
        }
        set {
            sign.SetActive(!value);
        }
    }

}
