/*
 * Base class for moving, damageable characters driven by a CharacterController. Each frame it
 * applies a velocity stored in currentMoveVector, moves the controller, lets subclasses act
 * through MakeActions and ApplyMove, and then pins Z so motion stays on one plane. DoHarm
 * subtracts from a float health value. The hit that takes health to zero calls Kill, which may
 * destroy the object and reports the death to the game controller. Init must run before Progress,
 * because Progress uses the controller that Init fetches.
 */
using UnityEngine;

public class ActorBehaviour : BaseEntityBehaviour, IPhysObject
{
    public float gravity = 0.6f;    
    protected bool gravityEffected = false;

    /// <summary>
    /// Starts at 1, so with the &lt;= 0 test in IsDead a single point of harm is enough to kill.
    /// </summary>
    public float healthPoints = 1;
    
    protected Animator _animator;
    protected CharacterController _characterController;

    protected bool actionsEnabled = true;

    protected Vector3 resultMoveVector;
    private Vector3 gravityForce;

    /// <summary>
    /// Downward acceleration in units per second squared, scaled by gravityMultiplier in
    /// MoveCharacter.
    /// </summary>
    private const float GRAVITY = 30f;
    private const float GROUND_FRICTION_COEF = 0.6f;
    private const float AIR_FRICTION_COEF_HORZ = 0.7f;
    private const float AIR_FRICTION_COEF = 0.95f;

    public float gravityMultiplier = 1f;

    protected float _characterInitialPositionZ = 0f; 

    protected float _characterOldJumpPositionY = float.MaxValue;

    protected bool _isInAir = false;

    protected Vector3 currentMoveVector;

    private bool vanishWhenDie = false;

    public const float NOT_MOVING_SPEED = 0.05f;

    public override void Init()
    {
        base.Init();
        _characterController = GetComponent<CharacterController>();
        // Captured once here; FreezPositionZ restores this value every frame.
        _characterInitialPositionZ = transform.position.z;
        _animator = GetComponent<Animator>();
        gravityForce = new Vector3(0f, -GRAVITY, 0f);
        currentMoveVector = Vector3.zero;
    }

    /// <summary>
    /// Damage is applied before the effect, so on a lethal shot Kill (and possibly Vanish) has
    /// already run when the blood effect plays.
    /// </summary>
    private void ApplyShot(ShotDTO dto)
    {
        DoHarm(new HarmDTO(dto.Damage, dto.DeathType));
        ApplyShotEffect(dto);
    }

    public virtual void ApplyShotEffect(ShotDTO dto)
    {
        EffectDispatcher.PlayBloodMeat(dto.Point, dto.Normal);
    }

    public virtual void DoHarm(HarmDTO harmDto)
    {
        if(Debug.isDebugBuild)
        {
            Debug.Log(name + " harmed, harm:" + harmDto.Harm);
        }
        bool wasAlive = !IsDead();
        healthPoints -= harmDto.Harm;
        // Only the hit that takes health to zero or below kills; later hits on the dead actor do not.
        if (wasAlive && healthPoints <= 0)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log(name + " death, hp:" + healthPoints);
            }
            Kill(harmDto.DeathType);
        }
    }
    
    public virtual void OnVanish()
    {
    }

    public virtual void Kill(DeathType deathType)
    {
        // Unity defers Destroy to the end of the frame, so the controller call below still
        // receives a live gameObject after Vanish.
        if (vanishWhenDie)
        {
            Vanish();
        }
        GameController.getInstance().OnActorKilled(gameObject, deathType);
    }

    public bool IsDead()
    {
        return healthPoints <= 0;
    }
    
    public void Vanish()
    {
        OnVanish();   
        Destroy(gameObject);
    }
    
    public void SetVanishWhenDie()
    {
        vanishWhenDie = true;
    }

    /// <summary>
    /// Order matters: the grounded state is sampled, the stored velocity is applied, and then
    /// subclass actions set the velocity used on the next frame. While actionsEnabled is false the
    /// actions are skipped but gravity movement continues.
    /// </summary>
    public override void Progress()
    {
        if (gravityEffected)
        {
            ApplyGravity();
        }
        MoveCharacter();
        if (actionsEnabled)
        {
            MakeActions();
            ApplyMove();
        }
        FreezPositionZ();
    }

    protected virtual void ApplyMove()
    {
    }

    protected virtual void MakeActions()
    {
    }

    private void FreezPositionZ()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y,  _characterInitialPositionZ);
    }

    /// <summary>
    /// Adds gravity to the vertical speed, moves by velocity times deltaTime, then clears
    /// horizontal speed, so subclasses must set it again every frame. Example at 60 fps with
    /// multiplier 1: vertical speed drops by 30/60 = 0.5 per frame. A ceiling hit cancels upward
    /// speed, and landing cancels all vertical speed.
    /// </summary>
    private void MoveCharacter()
    {
        if (gravityEffected)
        {
            currentMoveVector.y -= GRAVITY * gravityMultiplier * Time.deltaTime;
        }
        _characterController.Move(currentMoveVector * Time.deltaTime);
        currentMoveVector.Set(0f, currentMoveVector.y,0f);
        if ((_characterController.collisionFlags & CollisionFlags.Above) != 0 && currentMoveVector.y > 0)
        {
            currentMoveVector.y = 0;
        }
        if (_characterController.isGrounded)
        {
            currentMoveVector.y = 0;
        }
    }

    /// <summary>
    /// Only refreshes _isInAir from the controller; the pull itself is added in MoveCharacter.
    /// </summary>
    private void ApplyGravity()
    {
        _isInAir = !_characterController.isGrounded;
    }

    protected void ApplyForce(Vector3 vec)
    {
        resultMoveVector += vec;
    }

    /// <summary>
    /// Both stairs messages pass this gameObject, so receivers under the stairs container know
    /// which actor the change concerns.
    /// </summary>
    protected void SendDisableStairsCollisionMessage()
    {
        GameSingletons.GetStairsContainer().BroadcastMessage("StairsCollisionDisabled", gameObject);
    }

    protected void SendEnableStairsCollisionMessage()
    {
        GameSingletons.GetStairsContainer().BroadcastMessage("StairsCollisionEnabled", gameObject);
    }


    public bool IsInAir()
    {
        return !_characterController.isGrounded;
    }


    public Vector3 Position
    {
        get
        {
            return transform.position;
        }
    }


    public Vector3 Direction
    {
        get
        {
            return transform.forward;
        }
    }
}
