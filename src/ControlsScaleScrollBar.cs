/*
 * Binds a scroll bar to the saved controls scale. Dragging previews the scale on the mock,
 * releasing stores it, and ResetScale restores the default.
 */
using UnityEngine;

public class ControlsScaleScrollBar : MonoBehaviour {
	
	private const float MIN_SCALE = 0.5f;
	private const float MAX_SCALE = 1.5f;
	private const float DEFAULT_SCALE = 1;
	
	public MobileControlsScale mock;
	
	private void Awake() {
		GetComponent<UIScrollBar>().onDragFinished += OnDragFinished;
		GetComponent<UIScrollBar>().onChange += OnDrag;
		GetComponent<UIScrollBar>().scrollValue = ConvertToScrollBarVal(ApplicationController.instance.ControlsScale);
	}
	
	private void Update () {
	}
	
	private void OnDestroy() {
		GetComponent<UIScrollBar>().onDragFinished -= OnDragFinished;
		GetComponent<UIScrollBar>().onChange -= OnDrag;
	}
	
	/// <summary>
	/// OnDragFinished is called directly because no drag ends here, so the default scale is also
	/// written to the saved setting.
	/// </summary>
	public void ResetScale() {
		GetComponent<UIScrollBar>().scrollValue = ConvertToScrollBarVal(DEFAULT_SCALE);
		OnDragFinished();
	}
	
	/// <summary>
	/// Maps the scroll value to a scale as 0.5 plus the value, so 0 gives 0.5, 0.5 gives 1 and 1
	/// gives 1.5.
	/// </summary>
	private float GetControlsScaleCurrent() {
		return MIN_SCALE + GetComponent<UIScrollBar>().scrollValue * DEFAULT_SCALE;
	}
	
	/// <summary>
	/// Inverse of GetControlsScaleCurrent: a scale of 1 gives a scroll value of 0.5.
	/// </summary>
	private float ConvertToScrollBarVal(float scale) {
		return (scale - MIN_SCALE) / DEFAULT_SCALE;
	}
	
	private void OnDragFinished() {
		ApplicationController.instance.ControlsScale = GetControlsScaleCurrent();
	}
	
	private void OnDrag(UIScrollBar sb) {
		mock.RecalculateScaleWithMul(GetControlsScaleCurrent());
	}
}
