/*
 * On Start, scrolls the level panel so the cell of the highest unlocked story level is in view.
 */
using UnityEngine;

/// <summary>
/// Move position on game start
/// </summary>
class StoryLevelDraggablePanel : MonoBehaviour {
    
    public UIGrid grid;

    void Start() {
        NavigateToPosition(ApplicationController.instance.GetMaxUnlockedStoryLevel()-1);
    }

    private void NavigateToPosition(int position) {
        UIDraggablePanel panel = GetComponent<UIDraggablePanel>();
        // Subtracting the current x makes the move land at -position*cellWidth; e.g. position 2,
        // cellWidth 200, x -100 gives a move of -300.
        panel.MoveRelative(new Vector3(position * -grid.cellWidth - transform.localPosition.x, 0.0f, 0.0f));
        grid.SendMessage("OnDragFinished");
    }

}
