using UnityEngine;
using System.Collections;

/// <summary>
/// Shows a phrase in the speech bubble for GameConstants.SPEECH_BUBBLE_VISIBLE_TIME seconds; a new
/// phrase replaces the shown one and restarts the time.
/// </summary>
public class PlayerSpeechController : MonoBehaviour {

    public GameObject bubble;
    public TextMesh text;

    void Awake() {
        bubble.SetActive(false);
    }

    public void ShowSpeech(string phrase) {
        StopAllCoroutines();
        text.text = phrase;
        bubble.SetActive(true);
        StartCoroutine(HideBubbleRoutine());
    }

    private IEnumerator HideBubbleRoutine() {
        yield return new WaitForSeconds(GameConstants.SPEECH_BUBBLE_VISIBLE_TIME);
        bubble.SetActive(false);
    }
}
