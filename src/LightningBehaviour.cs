/*
 * Projectile that flies along its forward axis, bounces off surfaces a limited number of times,
 * and explodes when it hits a player, runs out of bounces or is shot itself. A player hit sends an
 * ApplyShot message with lightning damage. Any other hit reflects the direction off the first
 * contact normal while bounces remain.
 */
using UnityEngine;

public class LightningBehaviour : BaseEntityBehaviour {
  
  private const float LIGHTNING_HARM = 3.0f;
  private const float LIGHTNING_SPEED = 7.0f;
  private const int MAX_COLLISIONS = 3;

  private int collisionCounter;

  /// <summary>
  /// Restores the bounce budget to MAX_COLLISIONS.
  /// </summary>
  private void PoolObjectInit() {
    this.collisionCounter = MAX_COLLISIONS;
  }

  public override void Progress () {
    rigidbody.MovePosition(rigidbody.position + transform.forward * LIGHTNING_SPEED * Time.deltaTime);
  }

  /// <summary> При взаимодействии с кем-либо наносит урон </summary>
  public override void OnCollision(Collider collider, Collision collision = null) {
    if(collider.tag == "Player") {
      collider.SendMessage("ApplyShot", new ShotDTO(
        collider.transform.position,
        collider.transform.forward,
        LIGHTNING_HARM,
        DeathType.Lightning
      ));
        
      Kill();
      return;
    }
    
    if(collisionCounter > 0){
      ReflectSpeed(collision.contacts[0].normal);
      collisionCounter--;
    } else {
      Kill();
    }
  }

  public void Kill(){
    EffectDispatcher.PlayLightningballExplosion(transform.position);
    DestroyOrMoveToPool();
  }

  private void ReflectSpeed(Vector3 normal){
    //Костыли
    normal.z = 0.0f;

    // Reflection r = d - 2(d·n)n. For example, forward (1,0,0) against a normal of (-1,0,0) gives
    // d·n = -1 and turns into (-1,0,0).
    transform.forward = transform.forward - 2 * Vector3.Dot(transform.forward, normal) * normal; // Отражение
  }

  private void DestroyOrMoveToPool(){
    var poolItem = GetComponent<PrefabControllerPoolItem>();
    if(poolItem != null){
      poolItem.MoveToPool();
    } else {
      Destroy(gameObject);
    }
  }
  
  /// <summary>
  /// Another shot hitting the lightning makes it explode.
  /// </summary>
  private void ApplyShot(ShotDTO dto){
    Kill();
  }
}
