using UnityEngine;

/// <summary> Сокровище. Собирается игроком, дает очки в расход. </summary>
public class Treasure : BaseEntityBehaviour  {
  public int points;   // очки
  public GameObject effectsObject; // объект, на котором находятся эффекты 
  private UITweener[] effects;
  
  public override void Init () {
    // Every UITweener on the effects object is collected once here, so tweeners added later are
    // not played.
    effects = effectsObject.GetComponents<UITweener>();
  }

  public override void OnCollision(Collider collider, Collision collision = null){
    // Only the player collects; other colliders leave the treasure untouched.
    if(collider.gameObject.tag == "Player"){ // если нас касается игрок
      PlayEffects();
      GameController.getInstance().BonusTaken(gameObject);
    }
  }

  private void PlayEffects(){
    gameObject.GetComponent<SpriteRenderer>().enabled = false; // больше не рисуем себя
    gameObject.audio.Play();
    foreach (UITweener effect in effects){ // для каждого эффекта
      // Skips tweeners already running so a second touch does not restart them.
      if(!effect.enabled){ // если еще не запущен
        effect.Play(true); // запускаем
      }
    }
  }

  //Вызвается, когда все анимации на объекте проиграли. Убиваем объект в самом конце.
  void OnEffectFinish(){
    Destroy(gameObject);
  }
}
