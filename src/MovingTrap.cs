/*
 * Moves by moveVector per second in its own local space. Anything it touches is sent Kill with its
 * deathType, and objects without a Kill handler are ignored.
 */
using UnityEngine;

public class MovingTrap : BaseEntityBehaviour {
    public Vector3 moveVector;
    public DeathType deathType = DeathType.Lava;

    public override void Progress() {
        base.Progress();
        transform.Translate(moveVector * Time.deltaTime);
    }

    public override void OnCollision(Collider collider, Collision collision = null) {
        base.OnCollision(collider);
        collider.gameObject.SendMessage("Kill", deathType, SendMessageOptions.DontRequireReceiver);
    }
}
