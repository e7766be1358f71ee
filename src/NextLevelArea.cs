/*
 * Pauses the game on a win when an object tagged Player enters the area.
 */
using UnityEngine;

public class NextLevelArea : BaseEntityBehaviour {

    public override void OnCollision(Collider collider, Collision collision = null) {
        base.OnCollision(collider);
        if (collider.tag == "Player") {
            GameController.getInstance().PauseOnWin();
        }
    }
}
