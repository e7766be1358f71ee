using UnityEngine;

/// <summary>
/// On the level grid: scrolls the parent's UIDraggablePanel so a level button sits at the centre.
/// </summary>
public class UICenterOnLevelButton : MonoBehaviour {

    public void Recenter(GameObject button) {
        Transform panel = transform.parent;
        panel.GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(-OffsetFromCentre(button.transform), 0.0f, 0.0f));
    }

    /// <summary>
    /// Sent by StoryLevelDraggablePanel: centres the active button nearest the centre.
    /// </summary>
    void OnDragFinished() {
        Transform nearest = null;
        foreach (Transform button in transform) {
            if (button.gameObject.activeSelf
                && (nearest == null || Mathf.Abs(OffsetFromCentre(button)) < Mathf.Abs(OffsetFromCentre(nearest)))) {
                nearest = button;
            }
        }
        if (nearest != null) {
            Recenter(nearest.gameObject);
        }
    }

    private float OffsetFromCentre(Transform button) {
        return transform.parent.localPosition.x + transform.localPosition.x + button.localPosition.x;
    }
}
