/*
 * Plays the closet's animation on its first interaction. Later interactions do nothing, because
 * the opened flag is set before the animation plays and is never cleared.
 */
using UnityEngine;

public class Closet : InteractiveObject {
    private Vector3 offset;
    private bool opened;
    private Transform doorTransform;

    public override void Init() {
        base.Init();
        offset = new Vector3(0, -1, -1);
    }

    private void PlayOpenAnimation() {
        if(!opened) {
            opened = true;
            animation.Play();
        }
    }

    public override void OnInterraction(GameObject gameObject) {
        PlayOpenAnimation();
    }
}
