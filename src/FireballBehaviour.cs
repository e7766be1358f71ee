/*
 * Projectile that flies straight along its forward axis at a fixed speed, and on its first
 * collision damages what it hit, explodes and is pooled or destroyed.
 */
using UnityEngine;

public class FireballBehaviour : BaseEntityBehaviour {

  private const float FIREBALL_HARM = 3.0f;
  private const float FIREBALL_SPEED = 7.0f;

  public override void Progress () {
    rigidbody.MovePosition(rigidbody.position + transform.forward * FIREBALL_SPEED * Time.deltaTime);
  }
  
  public override void OnCollision(Collider collider, Collision collision = null) {
    // DontRequireReceiver lets it hit walls and props that have no ApplyShot handler without an
    // error.
    collider.SendMessage("ApplyShot", new ShotDTO(
      collider.transform.position,
      collider.transform.forward,
      FIREBALL_HARM,
      DeathType.Fireball
    ), SendMessageOptions.DontRequireReceiver);
    
    EffectDispatcher.PlayFireballExplode(gameObject.transform.position);
    DestroyOrMoveToPool();
  }
  
  private void DestroyOrMoveToPool(){
    var poolItem = GetComponent<PrefabControllerPoolItem>();
    if(poolItem != null){
      poolItem.MoveToPool();
    } else {
      Destroy(gameObject);
    }
  }
}
