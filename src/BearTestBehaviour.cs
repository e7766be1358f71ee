/*
 * Test player variant that reuses the player logic but aims both look queries at the same head
 * bone, maps the follow transition to running, skips attack and harm transitions, and on death
 * removes only this component.
 */
using UnityEngine;
using System.Collections.Generic;

public class BearTestBehaviour : PlayerBehaviour {

  protected override GameObject getHead(){
    return transform.Find("body/bones/spine_root/head_container/head").gameObject;
  }

  protected override GameObject getLookRollingPart(){
    return transform.Find("body/bones/spine_root/head_container/head").gameObject;
  }
  
  protected override Dictionary<string, string> GetAnimationTransitionMap () {
    var dict = base.GetAnimationTransitionMap();

    dict["toFollow"] = "base.run";

    return dict;
  }

  public override void Kill (DeathType deathType) {
    Destroy(this);
  }

  protected override void SwitchAnimationState (string animationTransition) {
    // Returning early leaves the animator parameters and actor state unchanged for these two
    // transitions.
    if(animationTransition == "toAttack"){
      return;
    }
    if(animationTransition == "toHarm"){
      return;
    }
    
    base.SwitchAnimationState(animationTransition);
  }
}
