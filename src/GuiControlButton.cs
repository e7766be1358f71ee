/*
 * Drives a named input axis, setting it to onValue while the button is pressed and to offValue
 * once it is released.
 */
using UnityEngine;

public class GuiControlButton : MonoBehaviour 
{
    public string axis;
    public float offValue = 0;
    public float onValue = 1;

    private void OnPress(bool isDown) 
    {
        CustomInput.SetAxis(axis, isDown ? onValue : offValue);
    }
}
