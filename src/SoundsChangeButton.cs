/*
 * Keeps a SwitchWithSign toggle in step with sound volume. It subscribes in Start, applies the
 * current volume once, and unsubscribes in OnDestroy; any volume above zero shows as on.
 */
using UnityEngine;

public class SoundsChangeButton : MonoBehaviour {

    private SwitchWithSign btn;

    void Start() {
        // GetComponent is expensive operation, so cache it in advance
        btn = GetComponent<SwitchWithSign>();
        ApplicationController.GetInstance().SoundVolumeChangeEvent += OnSoundsVolumeChanged;
        OnSoundsVolumeChanged(ApplicationController.GetInstance().SoundsVolume);
    }

    void OnDestroy() {
        ApplicationController.GetInstance().SoundVolumeChangeEvent -= OnSoundsVolumeChanged;
    }

    private void OnSoundsVolumeChanged(float volume) {
        btn.SwitchedOn = volume > 0;
    }

}
