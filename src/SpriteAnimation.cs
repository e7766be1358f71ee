using UnityEngine;
using System.Collections;

/// <summary>
/// Plays its frames once on the object's SpriteRenderer (the muzzle flash), then hides it.
/// </summary>
public class SpriteAnimation : MonoBehaviour {

    public Sprite[] frames;
    public float frameTime = 0.05f;

    private SpriteRenderer spriteRenderer;

    void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Stops a running play and goes back to the first frame, hidden.
    /// </summary>
    public void resetAnimation() {
        StopAllCoroutines();
        spriteRenderer.sprite = frames[0];
        spriteRenderer.enabled = false;
    }

    public void PlayAnimation() {
        StartCoroutine(PlayRoutine());
    }

    private IEnumerator PlayRoutine() {
        spriteRenderer.enabled = true;
        foreach (Sprite frame in frames) {
            spriteRenderer.sprite = frame;
            yield return new WaitForSeconds(frameTime);
        }
        spriteRenderer.enabled = false;
    }
}
