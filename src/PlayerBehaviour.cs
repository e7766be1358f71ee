/*
 * Drives the player each tick from CustomInput axes: moving, looking, jumping, interacting, firing
 * and dropping through stairs. It also reloads automatically while the player stands still with
 * less than full ammo. A shot is a raycast that sends ApplyShot to what it hits. Ammo is kept in
 * bulletCount and mirrored to the GUI controller by message. Init must run before MakeActions,
 * because it sets full ammo and fills the GUI, effect and info panel references. MakeActions
 * counts down the reload, shell and idle-speech timers, and OnPostProgress keeps the info panel on
 * the player.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Поведение игрока.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class PlayerBehaviour : WalkerBehaviour {
  /// <summary> Урон от того, что в игрока стреляют. </summary>
  private const float SHOT_HARM = 1.0f;
  private const float SHOT_DISTANCE = 20.0f;
  /// <summary>
  /// Seconds the player must stand still with missing ammo before reloading starts.
  /// </summary>
  private const float MAX_WAIT_TIMER = 0.5f;
  /// <summary>
  /// Seconds between single shells while reloading, so each shell takes about 0.8 seconds once the
  /// wait is over.
  /// </summary>
  private const float SHELL_RELOAD_TIME = 0.8f;

  private static int _shotState = Animator.StringToHash("base.shot");

  /// <summary>
  /// Таймаут до выполнения действия "стоять в обычном состоянии".
  /// </summary>
  public float timeToIdleSpeech = 8.0f;
  /// <summary>
  /// Minimum seconds between shots, compared against Time.time in PlayerShot.
  /// </summary>
  public float shotTimeout = 10.0f;
  
  private PlayerSpeechController speech;
  private PlayerDeathController death;
  private CharacterInfoPanel infoPanel;
  
  public AudioClip shootingSound;
  public AudioClip reloadingSound;
  public string[] idleSpeeches;

  private ShotEffect _shotEffect;
  /// <summary>
  /// Offset added to the player position to get the origin of the shot ray.
  /// </summary>
  private Vector3 _shotgunPosY;



  private float shotLastTime;

  private GameObject guiController;
  private int bulletCount;
  private float reloadWaitTimer;
  private float shellReloadTimer;

  private bool stairsCollisionDisabled;

  private bool dead;

  /// <summary>
  /// Objects tagged interactive that the player currently touches; Interact sends OnInterraction to
  /// each of them.
  /// </summary>
  IList<GameObject> EnteredInteractiveObjects {
    get;
    set;
  }

  /// <summary>
  /// When true, MakeActions ignores input, cancels reloading and restores stairs collision; rope
  /// transport sets it.
  /// </summary>
  public bool ControlsDisabled {
    get;
    set;
  }


  private float idleTimer;

  public string ActorStateVisualizer;

  public PlayerBehaviour () {
    EnteredInteractiveObjects = new List<GameObject>();
    ControlsDisabled = false;
  }

  protected override Dictionary<string, string> GetAnimationTransitionMap () {
    var dict = base.GetAnimationTransitionMap();
    // Dictionary.Add throws on a duplicate key, so the base map must not already contain these
    // transitions.
    dict.Add("toReloading", "base.reloading");
    dict.Add("toRopeSlide", "base.slide");
    return dict;
  }
  
  protected override Dictionary<string, ActorState> GetAnimationStateMap () {
    var dict = base.GetAnimationStateMap();    
    // Reloading counts as Idle, so the reload condition in MakeActions keeps holding while the
    // reload animation plays.
    dict.Add("base.reloading", ActorState.Idle);
    dict.Add("base.slide", ActorState.Action);

    return dict;
  }

  public override void Init () {
    base.Init();
    _shotEffect = GetComponentInChildren<ShotEffect>();
    _shotgunPosY = new Vector3(0.0f, -0.2f, 0.0f);

    guiController = GameSingletons.GetGUIController().gameObject;

    bulletCount = GameConstants.MAX_AMMO;
    reloadWaitTimer = MAX_WAIT_TIMER;

    ResetIdle();

    infoPanel = GameSingletons.GetPrefabController().InstantiateInfoPanel();
    speech = infoPanel.speechController;
    death = infoPanel.deathController;
  }
  
  public override void Kill (DeathType type) {
    // The dead flag makes the death handling and the death panel run only on the first call.
    if(!dead){
      base.Kill(type);
      dead = true;
      death.OnDeath(type);
    }
  }

  public void GetPoints(int points){
    if(Debug.isDebugBuild){
      Debug.Log(string.Format("Player got {0} points", points));
    }
  }

  private void MakeShot(Vector3 pt, Vector3 dir){
    const int LAYER_MASK = 1312000;
    RaycastHit hit;
    if (Physics.Raycast(pt, dir, out hit, SHOT_DISTANCE, LAYER_MASK)) {
      // Hits under a root named EnemyContainer get the message on the hit collider and require a
      // receiver. Anything else gets it on its root object, which may ignore it.
      if(hit.collider.transform.root.name == "EnemyContainer") {
        hit.collider.SendMessage("ApplyShot", new ShotDTO(
          hit.point,
          hit.normal,
          SHOT_HARM,
          DeathType.RifleShot
        ));
      } else {
        hit.collider.transform.root .SendMessage("ApplyShot", new ShotDTO(
          hit.point,
          hit.normal,
          SHOT_HARM,
          DeathType.RifleShot
        ), SendMessageOptions.DontRequireReceiver);
      }
    }

    // The effect is played even when nothing was hit, with the empty hit value.
    _shotEffect.PlayAnimation(pt, dir, hit);
  }



  public void PlayerShot(){
    // An empty magazine cancels the shot.
    if(bulletCount == 0){
      return;
    }

    // Shooting is allowed only in Move, where horizontal motion is stopped, or in Idle.
    switch(CurrentActorState){
    case ActorState.Move:
      currentMoveVector.x = 0;
      break;
    case ActorState.Idle:
      break;
    default:
      return;
    }

    // For example, with shotTimeout 10 and a shot at time 5, the next shot fires only after time
    // 15.
    if(Time.time - shotLastTime > shotTimeout){
      StopReloading();
      MakeShot(transform.position + _shotgunPosY, GetLookDirection());
      shotLastTime = Time.time;
      bulletCount--;
      guiController.SendMessage("UpdateCurrentAmmo", bulletCount);
      // Recoil pushes against the look direction: looking right (x = 1) gives a horizontal force
      // of -10.
      externalHorizontalForce = GetLookDirection().x * -10.0f;

      audio.PlayOneShot(shootingSound);
    } 
  }

  private void PlayerInteract(){
    foreach (GameObject enteredObject in EnteredInteractiveObjects) {
      enteredObject.SendMessage("OnInterraction", gameObject);
    }
  }
  
  private void Reloading(){
    // The reload trigger and state switch are sent only when the idle transition is not already
    // toReloading, so once per reload.
    if(CurrentIdleAnimationTransition != "toReloading"){
      DoAnimationAction("toReload");
      SwitchAnimationState("toReloading");
    }
    
    // A shell is added each time the timer drops below zero, then the timer restarts at
    // SHELL_RELOAD_TIME. MakeActions stops calling this once bulletCount equals MAX_AMMO.
    if(shellReloadTimer < 0.0f){
      audio.PlayOneShot(reloadingSound);
      bulletCount++;
      guiController.SendMessage("UpdateCurrentAmmo", bulletCount);
      shellReloadTimer = SHELL_RELOAD_TIME;
    } else {
      shellReloadTimer -= Time.deltaTime;
    }
  }

  private void StopReloading(){
    // Resetting both timers means the next reload again waits MAX_WAIT_TIMER and then a full shell
    // interval.
    CurrentIdleAnimationTransition = "toIdle";
    shellReloadTimer = SHELL_RELOAD_TIME;
    reloadWaitTimer = MAX_WAIT_TIMER;
  }

  protected override void MakeActions () {
    ActorStateVisualizer = string.Format("Actor state: {0}", CurrentActorState.ToString());
    base.MakeActions();

    if(!ControlsDisabled){
      var hor = CustomInput.GetAxis("Horizontal");

      // Holding Fire while not falling cancels horizontal input, so the player stands still to
      // shoot.
      if(CustomInput.GetAxis("Fire") > 0 && CurrentActorState != ActorState.Fall){
        hor = 0;
      }

      if(hor > 0) {
        ResetIdle();
        MoveRight();
      } else if(hor < 0) {
        ResetIdle();
        MoveLeft();
      }

      var vert = CustomInput.GetAxis("Vertical");
      if(vert > 0) {
        ResetIdle();
        LookUp();
      } else if(vert < 0) {
        ResetIdle();
        LookDown();
      }

      bool isNotMoving = (vert == 0 && hor == 0);
      bool isNotLoaded = bulletCount != GameConstants.MAX_AMMO;

      // Reloading goes on while the player stands still with missing ammo and is either Idle or in
      // the Action started by toReload. Any movement, a full magazine or another state resets the
      // timers.
      if(isNotMoving && isNotLoaded && 
        (CurrentActorState == ActorState.Idle || 
        CurrentActorState == ActorState.Action && lastActionTransition == "toReload")
      ){
        reloadWaitTimer -= Time.deltaTime;
        // The timer is clamped at zero, so each later frame goes straight to Reloading.
        if(reloadWaitTimer <= 0){
          Reloading();
          reloadWaitTimer = 0;
        }else{
          // While waiting, the idle animation is kept.
          SwitchAnimationState("toIdle");
        }
      } else {
        StopReloading();
      }

      bool isPlayerJump = (CustomInput.GetAxis("Jump") > 0.0f);
      if(isPlayerJump) {
        StopReloading();
        ResetIdle();
        Jump();
      }
    
      if(CustomInput.GetAxis("Interact") > 0.0f){
        ResetIdle();
        PlayerInteract();
      }

      // Fire is ignored on a frame that jumps.
      if(CustomInput.GetAxis("Fire") > 0.0f && !isPlayerJump) {
        ResetIdle();
        PlayerShot();
      }


      var playerFall = CustomInput.GetAxis("Fall");
      // Stairs collision is disabled once while Fall is held and re-enabled once on release, so
      // messages are sent only when the state changes.
      if(playerFall > 0) {
        ResetIdle();
        if(!stairsCollisionDisabled){
          SendDisableStairsCollisionMessage();
          stairsCollisionDisabled = true;
        }
      } else if(stairsCollisionDisabled){
        SendEnableStairsCollisionMessage();
        stairsCollisionDisabled = false;
      }
      
    } else {
      // With controls off, a pending reload is cancelled and stairs collision is turned back on.
      StopReloading();
      if(stairsCollisionDisabled){
        SendEnableStairsCollisionMessage();
        stairsCollisionDisabled = false;
      }
    }

    // Any input calls ResetIdle; when the countdown runs out, an idle speech is shown and the
    // countdown restarts at timeToIdleSpeech.
    idleTimer -= Time.deltaTime; 
    if(idleTimer <= 0){
      OnIdle();
      ResetIdle();
    }
  }

  
  public override void OnCollision (Collider collider, Collision collision=null) {
    base.OnCollision(collider, null);
    if (collider.tag == "interactive"){
      EnteredInteractiveObjects.Add(collider.gameObject);
    }
  }
  
  public override void OnCollisionEnded (Collider collider) {
    base.OnCollision(collider, null);
    if (collider.tag == "interactive"){
      EnteredInteractiveObjects.Remove(collider.gameObject);
    }
  }

  public void Say(string phrase){
    speech.ShowSpeech(phrase);
  }

  void ResetIdle(){
    idleTimer = timeToIdleSpeech;
  }

  void OnIdle(){
    // Random.Range with ints excludes the upper bound, so any index of idleSpeeches can be picked;
    // the chosen key is shown localized.
    speech.ShowSpeech(Localization.instance.Get(idleSpeeches[Random.Range(0, idleSpeeches.Length)]));
  }

  public override void OnPostProgress () {
    base.OnPostProgress();

    // Keeps the separately created info panel on the player after movement has been applied.
    infoPanel.transform.position = transform.position;
  }
  
  public void OnRopeTransportStart () {
    // Rope transport turns off input and gravity until OnRopeTransportEnd restores both and
    // returns to idle.
    SwitchAnimationState("toRopeSlide");
    ControlsDisabled = true;
    gravityEffected = false;
  }
  
  public void OnRopeTransportEnd () {
    SwitchAnimationState("toIdle");
    ControlsDisabled = false;
    gravityEffected = true;
  }

}
