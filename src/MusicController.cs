using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the music tracks at the volume the player set; survives level loads.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicController : MonoBehaviour {

    private float volume = 1.0f;

    void Awake() {
        DontDestroyOnLoad(gameObject);
    }

    public void SetVolume(float value) {
        volume = value;
        audio.volume = value;
    }

    public void PlayMenuMusic() {
        PlayMusic("Music/menu", true);
    }

    public void PlayInGameMusic() {
        PlayMusic("Music/ingame", true);
    }

    public void PlayVictoryMusic() {
        PlayMusic("Music/victory", false);
    }

    public void PlayTitlesMusic() {
        PlayMusic("Music/titles", false);
    }

    /// <summary>
    /// Lowers the volume to 0 over the given seconds, then stops; the player's volume stays stored
    /// for the next track.
    /// </summary>
    public void FadeOutMusic(float seconds) {
        StopAllCoroutines();
        StartCoroutine(FadeOutRoutine(seconds));
    }

    private void PlayMusic(string path, bool loop) {
        // A fade still running would silence the new track.
        StopAllCoroutines();
        audio.clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
        audio.volume = volume;
        audio.loop = loop;
        audio.Play();
    }

    private IEnumerator FadeOutRoutine(float seconds) {
        float startVolume = audio.volume;
        for (float time = 0; time < seconds; time += Time.unscaledDeltaTime) {
            audio.volume = startVolume * (1 - time / seconds);
            yield return null;
        }
        audio.volume = 0;
        audio.Stop();
    }
}
