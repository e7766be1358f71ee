// Stand-in for the NGUI interface kit: UITweener (a timed 0..1 tween) and TweenRotation.
using UnityEngine;

public class UITweener : MonoBehaviour {
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;

    [SerializeField] float mFactor;
    [SerializeField] bool mForward = true;

    public void Play(bool forward) {
        mForward = forward;
        Rewind();
        enabled = true;
    }

    // A finished tween starts again from the start of its current direction.
    void Rewind() {
        if (mForward && mFactor >= 1f) mFactor = 0f;
        else if (!mForward && mFactor <= 0f) mFactor = 1f;
    }

    void OnEnable() { Rewind(); }

    /// <summary>
    /// Always plays once on unscaled time, whereas NGUI's tweener can also loop or ping-pong and
    /// can follow scaled time.
    /// </summary>
    void Update() {
        float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
        bool forward = mForward;
        mFactor = Mathf.Clamp01(mFactor + (forward ? step : -step));
        bool finished = forward ? mFactor >= 1f : mFactor <= 0f;
        OnUpdate(mFactor, finished);
        if (!finished) return;
        enabled = false;
        if (forward && eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
    }

    protected virtual void OnUpdate(float factor, bool finished) { }
}

public class TweenRotation : UITweener {
    public Vector3 from;
    public Vector3 to;

    public Quaternion rotation { get { return transform.localRotation; } set { transform.localRotation = value; } }

    protected override void OnUpdate(float factor, bool finished) {
        rotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
    }
}
