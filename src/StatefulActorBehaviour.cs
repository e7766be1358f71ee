/*
 * Keeps an actor's logical state (Idle, Move, Fall, Action) in step with its Mecanim animator.
 * Subclasses supply maps from transition parameter names to animator state names, and from state
 * names to actor states; Init reads them once. SwitchAnimationState sets one bool parameter and
 * derives the actor state through both maps. DoAnimationAction fires a trigger and forces Action.
 * Each fixed tick compares the animator's current and next state hashes with the previous tick to
 * raise OnActionEnded and OnActionStarted for registered action animations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Предок всех ходячих NPC&Enemies. В него вынесена общая функциональность, связанная с физикой.
/// </summary>
public class StatefulActorBehaviour : ActorBehaviour {
  protected enum ActorState { Idle, Move, Fall, Action }
  
  private int currentActorAnimationStateHash;
  /// <summary>
  /// Action animation names keyed by their Animator hash, used to recognize state changes.
  /// </summary>
  private Dictionary<int, string> Events;
  private int lastEvent;
  private int nextEvent;
  protected ActorState currentActorState = ActorState.Idle;
  private bool animationUpdatedManually = false;



  /// <summary>
  /// Trigger name of the action in progress; cleared when OnActionEnded finds the animator in a
  /// mapped state.
  /// </summary>
  protected string lastActionTransition;
  private int nextActorAnimationStateHash;
  protected Dictionary<string, string> animationTransMap;
  protected Dictionary<string, ActorState> animationStateMap;

  protected virtual Dictionary<string, string> GetAnimationTransitionMap(){
    return null;
  }

  protected virtual Dictionary<string, ActorState> GetAnimationStateMap(){
    return null;
  }

  protected virtual IList<string> GetActionAnimations(){
    return null;
  }

  public override void Init () {
    base.Init();

    nextActorAnimationStateHash = 0;
    animationTransMap = GetAnimationTransitionMap();
    animationStateMap = GetAnimationStateMap();
    lastActionTransition = string.Empty;

    InitMecanimEvents();
  }
  
  public override void FixedProgress () {
    base.FixedProgress();
    MecanimEventsFixedUpdateProgress();
  }

  protected ActorState CurrentActorState {
    get {
      return currentActorState;
    }
    set {
      currentActorState = value;
    }
  }
  
  protected virtual void DoAnimationAction(string animationTransition) {
    _animator.SetTrigger(animationTransition);
    CurrentActorState = ActorState.Action;
    lastActionTransition = animationTransition;
  }

  protected virtual void SwitchAnimationState(string animationTransition){
    // Every bool in the transition map is cleared before the requested one is set. If it is
    // already on, the parameters are left alone.
    if(!_animator.GetBool(animationTransition)){
      foreach (var anim in animationTransMap.Keys) {
        _animator.SetBool(anim, false);
      }
      _animator.SetBool(animationTransition, true);
    }
    // For example, in the slimer maps toRun leads to base.run and then to Move. A transition
    // missing from either map throws KeyNotFoundException.
    CurrentActorState = animationStateMap[animationTransMap[animationTransition]];
  }
  
  public virtual void OnActionEnded(string eventName) {
    foreach (var anim in animationStateMap.Keys) {
      // The first mapped state that layer 0 currently reports decides the actor state; if none
      // matches, the state and action name stay as they are.
      if(_animator.GetCurrentAnimatorStateInfo(0).IsName(anim)){
        CurrentActorState = animationStateMap[anim];
        lastActionTransition = string.Empty;
        break;
      }
    }
  }
  
  public virtual void OnActionStarted() {
  }













  private void InitMecanimEvents() {
    // Starting hashes, so the first fixed tick does not report a change.
    lastEvent = _animator.GetCurrentAnimatorStateInfo(0).nameHash;
    nextEvent = _animator.GetNextAnimatorStateInfo(0).nameHash;

    Events = new Dictionary<int, string>();

    // Регистрируем Events и их фильтрацию
    // _animator.GetCurrentAnimatorStateInfo(0).IsName("Base.jump") возвращает true только когда анимация jump устанавливается,
    // поэтому нужно хранить некоторые состояния аниматора между кадрами (fixedUpdate или update) и смотреть на изменения

    if(GetActionAnimations() != null){
      foreach (var anim in GetActionAnimations()) {
        int animHash = Animator.StringToHash(anim);
        Events[animHash] = anim;
      }
    }
  }
  
  private void MecanimEventsFixedUpdateProgress() {
    var currentAnimState = _animator.GetCurrentAnimatorStateInfo(0);
	  // A change of current state means the previous state has finished; if it was a registered
	  // action, OnActionEnded gets its name.
	  if(currentAnimState.nameHash != lastEvent) {
	    if(Events.ContainsKey(lastEvent)) {
		    OnActionEnded(Events[lastEvent]);
	    } 
    }
    
    var nextAnimState = _animator.GetNextAnimatorStateInfo(0);
    // A new next state that is a registered action means a transition into it has begun.
    if(nextAnimState.nameHash != nextEvent) {
	    if(Events.ContainsKey(nextAnimState.nameHash)){
		    OnActionStarted();
	    } 
    }

    // Фиксируем последнее состояние аниматора для сравнения
    lastEvent = currentAnimState.nameHash;
    nextEvent = nextAnimState.nameHash;
  }
}
