/*
 * Pause-menu component whose setters return the same instance, so calls can be chained.
 */
using UnityEngine;

public class CommonMenuPause: MonoBehaviour {

    public CommonMenuPause SetTime(float seconds) {
        return this;
    }

    public CommonMenuPause SetSpecialIconActive(bool state) {
        return this;
    }
}
