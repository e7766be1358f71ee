/*
 * Keeps a SwitchWithSign toggle in step with music volume. It subscribes in Start, applies the
 * current volume once, and unsubscribes in OnDestroy; any volume above zero shows as on.
 */
using UnityEngine;

public class MusicChangeButton : MonoBehaviour {

    private SwitchWithSign btn;

    void Start() {
        // GetComponent is expensive operation, so cache it in advance
        btn = GetComponent<SwitchWithSign>();
        ApplicationController.GetInstance().MusicVolumeChangeEvent += OnMusicVolumeChanged;
        OnMusicVolumeChanged(ApplicationController.GetInstance().MusicVolume);
    }

    void OnDestroy() {
        ApplicationController.GetInstance().MusicVolumeChangeEvent -= OnMusicVolumeChanged;
    }

    private void OnMusicVolumeChanged(float volume) {
        btn.SwitchedOn = volume > 0;
    }

}
