// Stand-in for the NGUI interface kit: UIScrollBar and UIDraggablePanel.
using UnityEngine;

public class UIScrollBar : MonoBehaviour {
    public delegate void OnScrollBarChange(UIScrollBar sb);
    public delegate void OnDragFinished();

    public OnScrollBarChange onChange;
    public OnDragFinished onDragFinished;

    [SerializeField] float mScroll;

    public float scrollValue {
        get { return mScroll; }
        set {
            float v = Mathf.Clamp01(value);
            if (v == mScroll) return;
            mScroll = v;
            if (onChange != null) onChange(this);
        }
    }

    // The thumb is released: the drag is over.
    void OnPress(bool pressed) {
        if (!pressed && onDragFinished != null) onDragFinished();
    }
}

public class UIDraggablePanel : MonoBehaviour {
    public void MoveRelative(Vector3 relative) { transform.localPosition += relative; }
}
