/*
 * Sends SetJumpMul with its multiplicator to whatever touches it. When the contact ends, it sends
 * the normal jump multiplier to restore the usual jump.
 */
using UnityEngine;

public class Jumper : BaseEntityBehaviour {
    public float multiplicator = GameConstants.ACTOR_JUMP_MUL_JUMPER;

    public override void OnCollision(Collider collider, Collision collision = null) {
        base.OnCollision(collider);
        collider.gameObject.SendMessage("SetJumpMul", multiplicator);
    }

    public override void OnCollisionEnded(Collider collider) {
        base.OnCollisionEnded(collider);
        collider.gameObject.SendMessage("SetJumpMul", GameConstants.ACTOR_JUMP_MUL_NORMAL);
    }
}
