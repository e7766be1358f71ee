/*
 * Enemy that crawls along a floor or ceiling and jumps between them in straight lines. On the
 * ground it walks within the bounds of the collider it last touched, and a planned jump starts on
 * the next ground move. In the air, gravity is off and it follows its fly vector until it touches
 * a ceiling or floor. There it lands, flips its rotation and switches to reverse or normal
 * gravity. A stuck counter calls OnStuck after repeated frames without progress.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Слаймер. Реагирует на уставы, на игрока.
/// </summary>
public class SlimerBehaviour : StatefulActorBehaviour {

  /// <summary>
  /// True while in a jump; walk input is ignored until ApplyMoveSlimer sees a landing contact.
  /// </summary>
  protected bool isFlying = true;
  private float flySpeed = 30.0f;
  private float jumpAngle = Mathf.PI / 4.0f;
  private const float MIN_DISTANCE_DELTA = 0.01f;

  /// <summary>
  /// Surface the current or next jump heads for: true for the ceiling, false for the floor. It also
  /// gives the vertical sign of planned jumps.
  /// </summary>
  private bool toUp = false;
  Vector3 lastFlyVector;

  /// <summary>
  /// Walkable x range on the current surface: the last hit collider's bounds, inset by the
  /// controller radius.
  /// </summary>
  private float minWalkX;
  private float maxWalkX;

  private Vector3 moveLeftVector;
  private Vector3 moveRightVector;

  /// <summary>
  /// Previous x position and the count of frames without progress, used by CheckStuck.
  /// </summary>
  private float lastX;
  private int stuckCount;

  private Vector3 planedDir;
  private bool planedJump;

  protected override Dictionary<string, string> GetAnimationTransitionMap () {
    return new Dictionary<string, string>{
      {"toIdle", "base.idle"},
      {"toRun", "base.run"},
      {"toJump", "base.jump"},
      {"toDeath", "base.death"}
    };
  }

  protected override Dictionary<string, ActorState> GetAnimationStateMap () {
    var dict = new Dictionary<string,ActorState>();

    dict.Add("base.idle", ActorState.Idle);
    dict.Add("base.run", ActorState.Move);
    dict.Add("base.jump", ActorState.Fall);
    dict.Add("base.death", ActorState.Action);

    return dict;
  }

  protected virtual void OnStuck (){
  }

  protected float MaxX {
    get {
      return maxWalkX;
    }
  }

  protected float MinX {
    get {
      return minWalkX;
    }
  }

  public override void Init () {
    base.Init();

    // Walking speed is 4 units along x in either direction.
    moveLeftVector = new Vector3(-4.0f, 0.0f, 0.0f);
    moveRightVector = new Vector3(4.0f, 0.0f, 0.0f);

    SwitchAnimationState("toIdle");
    gravityEffected = true;
    toUp = false;

    // Starting airborne with toUp false means it drops under normal gravity until it touches a
    // floor.
    isFlying = true;

    SwitchNormalGravity();
  }
  
  /// <summary>
  /// Выключить гравитацию
  /// </summary>
  public void SwitchOffGravity(){
    gravityMultiplier = 0.0f;

    // Не взаимодействует с миром
    SetLayerRecursively(18);
  }

  /// <summary>
  /// Включить нормальную гравитацию
  /// </summary>
  public void SwitchNormalGravity(){
    gravityMultiplier = 1.0f;
    SetLayerRecursively(10);
  }

  /// <summary>
  /// Включить обратную гравитацию
  /// </summary>
  public void SwitchReverseGravity(){
    gravityMultiplier = -1.0f;
    SetLayerRecursively(10);
  }










  public override void Kill (DeathType deathType) {
    EffectDispatcher.PlayBloodSlimer(gameObject.transform.localPosition);
    Destroy(gameObject);
    // Destroy takes effect at the end of the frame, so gameObject can still be passed to
    // OnActorKilled.
    GameController.getInstance().OnActorKilled(gameObject, deathType);
  }

  protected override void ApplyMove () {
    ApplyMoveSlimer();
    // Runs after the move, so this frame's position is compared with the previous one.
    CheckStuck();
  }

  private void CheckStuck () {
    if(CurrentActorState == ActorState.Move){
      // For example, eight Move frames in a row with x changing by at most 0.01 call OnStuck and
      // restart the count. A larger step or a non-Move state resets it.
      if(Math.Abs(lastX - transform.position.x) <= MIN_DISTANCE_DELTA){
        // Stuck
        stuckCount++;
      } else {
        stuckCount = 0;
      }
      if(stuckCount >= 8){
        OnStuck();
        stuckCount = 0;
      }
    } else {
      stuckCount = 0;
    }
  
    lastX = transform.position.x;
  }
  
  private void OnControllerColliderHit (ControllerColliderHit hit) {
    if(_characterController != null){
      // Insetting by the radius keeps the controller on the surface. For example, bounds 0..1 with
      // radius 0.6 give max 0.4 and min 0.6, which the swap turns into 0.4..0.6.
      maxWalkX = hit.collider.bounds.max.x - _characterController.radius;
      minWalkX = hit.collider.bounds.min.x + _characterController.radius;
      if(minWalkX > maxWalkX){
        var tmp = minWalkX;
        minWalkX = maxWalkX;
        maxWalkX = tmp;
      }
    }
  }

  private void SetRotation (float angle) {
    transform.eulerAngles = new Vector3(0.0f, 0.0f, angle);
  }
	
	public override void ApplyShotEffect (ShotDTO dto) {
	}

	private void ApplyMoveSlimer(){
    if(isFlying){
      // полет
      SwitchAnimationState("toJump");
      // A jump planned in the air is dropped; one the brain plans on landing runs on the next
      // ground move.
      planedJump = false;
      // In flight, the stored fly vector replaces any walk input, and the body is rotated along
      // it.
      currentMoveVector = lastFlyVector;
      SetRotation(GetZAngleByDirection(currentMoveVector));
      if(toUp){
        // Touching above ends a jump toward the ceiling: it turns upside down and takes reverse
        // gravity to stay there, and the next jump heads down.
        if((_characterController.collisionFlags & CollisionFlags.Above) != 0){
          isFlying = false;
          toUp = false;
          SetRotation(180);
          OnLand();
          SwitchReverseGravity();
        }
      } else {
        // Touching below ends a jump toward the floor: it stands upright with normal gravity, and
        // the next jump heads up.
        if((_characterController.collisionFlags & CollisionFlags.Below) != 0){
          isFlying = false;
          toUp = true;
          SetRotation(0);
          OnLand();
          SwitchNormalGravity();
        }
      }
    } else {
      //бег
      if(IsNotMoving()){
        SwitchAnimationState("toIdle");
      } else {
        SwitchAnimationState("toRun");
      }
      // A jump planned while grounded starts here, on the next ground move.
      if(planedJump){
        JumpToDir(planedDir);
        planedJump = false;
      }
    }
  }

  /// <summary>
  /// Получить угол трансформации по Z на основе вектора направления.
  /// </summary>
  private float GetZAngleByDirection(Vector3 dir){
    // A straight-down vector gives 0 instead of the -90 that Atan2 would give.
    if (dir.x == 0.0f && dir.y < 0){
      return 0.0f;
    }
    // Angles above 90 or below -90 degrees have 180 subtracted; for example, (-1, 1) has Atan2 135
    // degrees and returns -45.
    var angl = Mathf.Atan2(dir.y, dir.x);
    // Бывает выходит за пределы -90 и 90
    return Mathf.Rad2Deg * (angl > Mathf.PI / 2.0f || angl < -Mathf.PI / 2.0f ? angl - Mathf.PI : angl);
  }








  public bool IsNotMoving(){
    // Only horizontal speed counts.
    return Math.Abs(currentMoveVector.x) < NOT_MOVING_SPEED;
  }

  public void MoveLeft() {
    if(isFlying) return;
	  // Walking left is allowed only while x is above the left bound; otherwise the move vector is
	  // left unchanged.
	  if(minWalkX < transform.position.x) {
	    currentMoveVector.x = moveLeftVector.x;
	  }
	}

	public void MoveRight() {
	  if(isFlying) return;
	  if(maxWalkX > transform.position.x) {
	    currentMoveVector.x = moveRightVector.x;
	  }
	}

	public void JumpToDir(Vector3 dir){
	  transform.TransformDirection(dir);
	  // Gravity is turned off, so only the straight fly vector of speed 30 along dir moves it
	  // until landing.
	  isFlying = true;
	  lastFlyVector = dir * flySpeed;
	  SwitchOffGravity();
	  OnFly();
	}
	
  public void JumpRight(){
    planedJump = true;
    // At 45 degrees this is about (0.71, 0.71) from the floor (toUp true) and (0.71, -0.71) from
    // the ceiling.
    planedDir = new Vector3(Mathf.Cos(jumpAngle), Mathf.Sin(jumpAngle) * (toUp ? 1.0f : -1.0f), 0.0f);
  }
  
  public void JumpLeft(){
    planedJump = true;
    // Mirrored about the vertical: cos(135°) gives x of about -0.71.
    planedDir = new Vector3(Mathf.Cos(Mathf.PI - jumpAngle), Mathf.Sin(Mathf.PI - jumpAngle) * (toUp ? 1.0f : -1.0f), 0.0f);
  }
  
  /// <summary>
  /// Hooks for subclasses, called on landing and when a jump starts.
  /// </summary>
  protected virtual void OnLand(){
  }
  protected virtual void OnFly(){
  }
}
