/*
 * Turns a warning lamp on or off by setting the animator's "enabled" bool, and starts or stops its
 * audio source to match.
 */
using UnityEngine;

public class DangerLamp : MonoBehaviour {
    private const string ANIMATOR_SWITCH_BOOL = "enabled";

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private AudioSource audioSource;

    public void Switch(bool enable) {
        animator.SetBool(ANIMATOR_SWITCH_BOOL, enable);
        if (enable) {
            audioSource.Play();
        } else {
            audioSource.Stop();
        }
    }


}
