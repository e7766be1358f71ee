using UnityEngine;

/// <summary>
/// Ловушка, которая реагирует на какие-то коллизии.
/// </summary>
public class Trap : BaseEntityBehaviour  {

  public DeathType deathType = DeathType.Spikes;

  public override void OnCollision(Collider collider, Collision collision = null){
    base.OnCollision(collider);
    // Every collider that touches the trap is told to die; objects without a Kill receiver are
    // ignored rather than raising an error.
    collider.gameObject.SendMessage("Kill", deathType, SendMessageOptions.DontRequireReceiver);
  }
}
