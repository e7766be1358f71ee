using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Поведение игрового объекта, который должен уметь ходить влево-вправо
/// </summary>
public class WalkerBehaviour : StatefulActorBehaviour {
	
	/// <summary>
	/// Horizontal movement of at most this much between two move frames counts as standing still
	/// for stuck detection.
	/// </summary>
	private const float MIN_DISTANCE_DELTA = 0.01f;
	protected const float _CHARACTER_FRONT_DIRECTION = 1;
	protected const float _CHARACTER_BACK_DIRECTION = -1;
	
	public float groundSpeed = 4f;
	public float airSpeed = 4f;
	
	private Vector3 moveLeftVector;
	private Vector3 moveRightVector;
	private Vector3 moveAirLeftVector;
	private Vector3 moveAirRightVector;
	
	protected GameObject _backBone;
	protected float _ARMS_NORMAL_ANGLE;
	protected float _ARMS_UP_ANGLE = -20f;
	protected float _ARMS_DOWN_ANGLE = 25f;
	
	protected float _CHARACTER_FRONT_DIRECTION_ANGLE = 90f;
	protected float _CHARACTER_BACK_DIRECTION_ANGLE = 270f;
	
	/// <summary>
	/// Static, so every walker shares one head yaw; changing it affects all characters at once.
	/// </summary>
	private static float _headHorizontalAngle = 30f;
	private float _lastJumpTime;
	
	protected GameObject lookRollingPart;
	private GameObject _head;
	/// <summary>
	/// Sign is picked once in Init, so a dead character's head always falls to the same side.
	/// </summary>
	private float deadHeadRotation = 30f;
	private float _lastHeadHorizontalAngle;
	
	#region "ANIMATION_PROPS"
	protected string CurrentMoveAnimationTransition {
		get;
		set;
	}

	protected string CurrentIdleAnimationTransition {
		get;
		set;
	}
	#endregion
	private float lastX;
	private int stuckCount = 0;

	protected float externalHorizontalForce = 0f;
	
	private bool wasInAir;
	
	#region StatefulActorBehaviour implementation

	protected override Dictionary<string, string> GetAnimationTransitionMap () {
		return new Dictionary<string, string>() {
			{ "toIdle",     "base.idle" },
			{ "toRun",      "base.run"  },
			{ "toJump",     "base.jump" }
		};
	}
	
	protected override Dictionary<string, StatefulActorBehaviour.ActorState> GetAnimationStateMap () {
		Dictionary<string, ActorState> dict = new Dictionary<string, ActorState>();
		dict.Add("base.idle", ActorState.Idle);
		dict.Add("base.run",  ActorState.Move);
		dict.Add("base.jump", ActorState.Fall);
		return dict;
	}
	
	protected override IList<string> GetActionAnimations() {
		return new List<string>() {
			"base.reload", "base.harm", "base.attack"
		};
	}
	
	#endregion
	
	protected virtual void OnStuck() {
	}
	
	/// <summary>
	/// Найти объект типа <c>GameObject</c>, соответствующий голове персонажа
	/// </summary>
	/// <returns>
	/// объект типа <c>GameObject</c>. Вся верхняя часть персонажа будет
	/// делать след. разворот - при поворотах кпаинуть налево/направо
	/// </returns>
	protected virtual GameObject getHead(){
		return transform.Find("body/root/head").gameObject;
	}
	/// <summary>
	/// Найти объект типа <c>GameObject</c>, соответвствующий той части тела,
	/// которая отвечает за поворот оружия и др. при смене угла обзора.
	/// </summary>
	/// <returns>
	/// объект типа <c>GameObject</c>
	/// </returns>
	protected virtual GameObject getLookRollingPart(){
		return transform.Find("body/root/hands").gameObject;
	}
	
	public override void Init () {
		base.Init ();
		//Расчет векторов полета игрока
		moveLeftVector = new Vector3(-groundSpeed, 0f, 0f);
		moveRightVector = new Vector3(groundSpeed, 0f, 0f);
		moveAirLeftVector = new Vector3(-airSpeed, 0f, 0f);
		moveAirRightVector = new Vector3(airSpeed, 0f, 0f);
		
		_head = getHead();
		lookRollingPart = getLookRollingPart();
		
		// _head must be found before this line; Init throws if the "body/root/head" path is
		// missing.
		this._lastHeadHorizontalAngle = _head.transform.localEulerAngles.y;
		//запись из базового класса ссылки на CharacterController
		_characterController = GetComponent<CharacterController>();
		_characterInitialPositionZ = transform.position.z;
		//без инициации CurrentMoveAnimation мы не сможем запустить анимацию,
		//когда игрок не бежит, поэтому указываем в качестве анимации бега анимацию ожидания
		SwitchAnimationState("toIdle");
		
		// Set after the idle switch so that SwitchAnimationState does not overwrite them with
		// "toIdle".
		CurrentMoveAnimationTransition = "toRun";
		CurrentIdleAnimationTransition = "toIdle";
		gravityEffected = true;
		// Random.Range with int bounds excludes the upper bound, so this is an even choice between
		// 0 and 1.
		deadHeadRotation = UnityEngine.Random.Range(0,2) == 0 ? 30f : -30f;
	}

	public override void Kill(DeathType deathType) {
		base.Kill (deathType);
	}
	
	protected override void MakeActions() {
		base.MakeActions();
		// Arms are reset to the normal angle on every action pass, so LookUp and LookDown last
		// only until the next MakeActions call.
		this.LookAngle(this._ARMS_NORMAL_ANGLE);
	}
	
	
	#region Move_functions
	
	/// <summary>
	/// Проверяет какие анимации нужно включить
	/// в течение кадра, в зависимости от статуса персонажа и делает эти анимации
	/// переключение анимаций происходит здесь для того, чтобы избежать глитчей анимаций
	/// </summary>
	protected override void ApplyMove() {
		ApplyMoveWalker();
		// Runs after ApplyMoveWalker so the stuck check sees the state chosen for this frame.
		CheckStuck();
	}
	
	private void CheckStuck() {
		if (CurrentActorState == ActorState.Move) {
			// Counts consecutive Move frames with almost no X change; any real movement or any
			// other state resets the count.
			if (Math.Abs (lastX - transform.position.x) <= MIN_DISTANCE_DELTA) {
				stuckCount++;		
			} else {
				stuckCount = 0;	
			}
			
			// OnStuck fires after 8 still frames in a row, then the count restarts, so a character
			// stuck for longer gets OnStuck again every 8 frames.
			if (stuckCount >= 8) {
				OnStuck();
				stuckCount = 0;
			}
		} else {
			stuckCount = 0;	
		}
		lastX = transform.position.x;
	}
	
	private void ApplyMoveWalker() {
		if (_characterController.isGrounded) {
			if (CurrentActorState != ActorState.Action) {
				if (!IsNotMoving()) {
					this.SwitchAnimationState(CurrentMoveAnimationTransition);
				} else {
					this.SwitchAnimationState(CurrentIdleAnimationTransition);
				}
				// A zero X speed turns toward -1, but RotateCharacterToMoveDirection keeps the
				// current yaw while IsNotMoving, so idle characters do not flip.
				RotateCharacterToMoveDirection(currentMoveVector.x > 0 ? 1 : -1);
			}
			
			// OnLand runs once, on the first grounded frame after any airborne frame.
			if (wasInAir) {
				wasInAir = false;
				OnLand();
			}
		} else {
			this.wasInAir = true;
			
			if (CurrentActorState != ActorState.Action) {
				SwitchAnimationState("toJump");
			}
		}
		
		RotateHeadHorizontalToMoveDirection();
		
		// Dividing by deltaTime makes the push frame-rate independent when the move vector is
		// later scaled by deltaTime; with 0.5 force at 60 fps it adds 0.5*0.015*60 = 0.45 to X
		// speed.
		if (Time.deltaTime != 0) {
			currentMoveVector.x += this.externalHorizontalForce*0.015f/Time.deltaTime;
		}
		// The external force is consumed once per frame, so callers must reapply it every frame to
		// keep pushing.
		externalHorizontalForce = 0;
	}

	/// <summary>
	/// Поворачивает персонажа в сторону движения,
	/// если персонаж не стоит на месте.
	/// </summary>
	/// <param name='moveDirection'>
	/// Move direction.
	/// </param>
	public void RotateCharacterToMoveDirection( float moveDirection ) {
		float angle = this.IsNotMoving() ?
				transform.localEulerAngles.y :
					moveDirection > 0 ? _CHARACTER_FRONT_DIRECTION_ANGLE : _CHARACTER_BACK_DIRECTION_ANGLE;
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, angle, transform.localEulerAngles.z);
	}
	
	public void RotateCharacterToDirection(float direction){
		float angle = direction > 0 ? _CHARACTER_FRONT_DIRECTION_ANGLE : _CHARACTER_BACK_DIRECTION_ANGLE;
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, angle, transform.localEulerAngles.z);
	}

	/// <summary>
	/// Координаты по вращению: направление на лицо персонажа - всегда синяя ось z (обзерер при этом
	/// видит только красное и зелёное - изоморфная сетка)
	/// </summary>
	public void RotateHeadHorizontalToMoveDirection( ) {
		if (!IsDead()) {
			// Compared with a 1 degree tolerance because Euler angles read back as floats; any yaw
			// other than the back angle counts as facing front.
			if( Mathf.Abs(transform.localEulerAngles.y - _CHARACTER_BACK_DIRECTION_ANGLE) < 1.0 ) {
				// движение в "сторону игрока, назад"
				_head.transform.localEulerAngles =
					new Vector3(transform.localEulerAngles.x, -_headHorizontalAngle, transform.localEulerAngles.z);
			} else {
				// движение "от игрока, вперёд"
				_head.transform.localEulerAngles =
					new Vector3(transform.localEulerAngles.x, _headHorizontalAngle, transform.localEulerAngles.z);
			}
		}
		else{
			_head.transform.localEulerAngles =
					new Vector3(transform.localEulerAngles.x, deadHeadRotation, transform.localEulerAngles.z);	
		}
	}
	#endregion
	#region MoveActions
	public void MoveLeft () {
		if (CurrentActorState != ActorState.Action) {
			currentMoveVector.x = IsInAir() ? moveAirLeftVector.x : moveLeftVector.x;	
		}
	}
	
	public void MoveRight () {
		if (CurrentActorState != ActorState.Action) {
			currentMoveVector.x = IsInAir() ? moveAirRightVector.x : moveRightVector.x;
		}
	}
	
	public void LookUp(){
		LookAngle(_ARMS_UP_ANGLE);
	}
	public void LookDown(){
		LookAngle(_ARMS_DOWN_ANGLE);
	}
	public void LookNormal() {
		this.LookAngle(_ARMS_NORMAL_ANGLE);
	}
	
	private float jumpTimeout = 0.1f;
	public float jumpMul = GameConstants.ACTOR_JUMP_MUL_NORMAL;
	
	public void SetJumpMul (float mul) {
		this.jumpMul = mul;
	}
	
	public virtual void Jump()
	{
		// isGrounded alone can be true for a frame after jumping, so jumps closer than jumpTimeout
		// (0.1 s) are rejected.
		if (_characterController.isGrounded && (jumpTimeout + _lastJumpTime) < Time.time) {
			_lastJumpTime = Time.time;
			// With jumpMul 1 the vertical start speed is 10; SetJumpMul scales it linearly.
			currentMoveVector.y = 10f*jumpMul;
		}
	}
	#endregion
	
	public bool IsNotMoving() {
		// A character in the air never counts as not moving, even with zero X speed.
		return _characterController.isGrounded && Math.Abs(currentMoveVector.x) < NOT_MOVING_SPEED;
	}
	
	public void LookAngle( float verticalAngle ) {
		lookRollingPart.transform.localEulerAngles =
			new Vector3(verticalAngle, lookRollingPart.transform.localEulerAngles.y, lookRollingPart.transform.localEulerAngles.z);
	}
	
	public float GetLookAngle() {		
		return lookRollingPart.transform.localEulerAngles.x;
	}
	
	public Vector3 GetLookDirection() {
		return lookRollingPart.transform.forward;
	}
	
	/// <summary>
	/// The transition is remembered only after the base switch, so it is stored under the state it
	/// actually led to.
	/// </summary>
	protected override void SwitchAnimationState(string animationTransition) {
		base.SwitchAnimationState(animationTransition);
		if( CurrentActorState == ActorState.Move ) {
			CurrentMoveAnimationTransition = animationTransition;
		}
		else if( CurrentActorState == ActorState.Idle ) {
			CurrentIdleAnimationTransition = animationTransition;
		}
	}
	
	protected virtual void OnLand() {
	}
}
