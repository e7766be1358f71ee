/*
 * On click, asks the assigned scroll bar to reset the controls scale.
 */
using UnityEngine;

public class ResetScaleButton : MonoBehaviour {

    public ControlsScaleScrollBar scroll;

    void OnClick() {
        scroll.ResetScale();
    }
}
