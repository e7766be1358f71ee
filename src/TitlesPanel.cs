/*
 * Scrolls titles upward while enabled. The container rises until its local y reaches 0, then the
 * text panel scrolls on without end. Unscaled time keeps it moving while Time.timeScale is 0. A
 * click stops it, snaps the container to the origin and hides the text.
 */
using UnityEngine;
using System.Collections;

public class TitlesPanel : MonoBehaviour {

    private const float TITLES_SPEED = 100.0f;
    public GameObject titlesContainer;
    public GameObject textPanel;

    void OnClick() {
        FinishAnimationForcubly();
    }

    void OnEnable() {
        StartCoroutine(TitlesAnimationRoutine());
    }

    private IEnumerator TitlesAnimationRoutine() {
        while (titlesContainer.transform.localPosition.y < 0) {
            titlesContainer.transform.localPosition += new Vector3(0, TITLES_SPEED * Time.unscaledDeltaTime);
            yield return null;
        }
        while (true) {
            textPanel.transform.localPosition += new Vector3(0f, TITLES_SPEED * Time.unscaledDeltaTime);
            yield return null;
        }
    }

    public void FinishAnimationForcubly() {
        StopAllCoroutines();
        titlesContainer.transform.localPosition = Vector3.zero;
        textPanel.SetActive(false);
    }

}
