/*
 * Number label that rises at a constant speed and, once its lifetime runs out, is pooled or
 * destroyed.
 */
using UnityEngine;

public class RisingNumber : BaseEntityBehaviour {

  private float lifetime;

  public void InitNumber (int num) {
    GetComponent<TextMesh>().text = num.ToString();
  }

  public override void Init () {
    ResetLifetime();
  }

  private void ResetLifetime(){
    lifetime = GameConstants.RISING_NUM_LIFETIME;
  }

  public override void Progress () {
    lifetime -= Time.deltaTime;
    transform.position = transform.position + (new Vector3(0.0f, GameConstants.RISING_NUM_SPEED * Time.deltaTime, 0.0f));
    if(lifetime <= 0){
      DestroyOrMoveToPool();
    }
  }
  
  private void DestroyOrMoveToPool(){
    var poolItem = GetComponent<PrefabControllerPoolItem>();
    if(poolItem != null){
      // The lifetime is refilled before pooling, so a reused label starts a full countdown.
      ResetLifetime();
      poolItem.MoveToPool();
    } else {
      Destroy(gameObject);
    }
  }
}
