/*
 * Boss enemy driven by BossBrain. The brain's periodic Attack leads to OnAttackDone, which spawns
 * a lightning prefab in front of the boss, aimed at the player or down ahead of it. Footstep
 * callbacks spawn dust and shake the camera, and touching the player kills it. On death the head
 * is hidden and replaced by an explosion.
 */
using UnityEngine;

public class BossBehaviour : WalkerEnemyBehaviour
{
    private const float LIGHTNING_CREATOR_DISTANCE = 2f;
    private const float LIGHTNING_CAST_Y_OFFSET = -0.35f;
    private const float MAX_LIGHTNING_DIRECTION_DEVIATION_DEG = 3f;
    private const float CAMERA_SHAKE_TIME = 0.3f;
    
    public GameObject leftFootDustCastSpawn;
    public GameObject rightFootDustCastSpawn;

    public GameObject head;

    Vector3 offsetVector = new Vector3(0f, LIGHTNING_CAST_Y_OFFSET, 0f);

    public LazyFollowXY shakeCamera;

    public BossBehaviour()
    {
        Brain = new BossBrain();
    }

    public override void Kill(DeathType deathType)
    {
        base.Kill(deathType);
        // Clearing the brain's enemy makes BossBrain's lightning coroutine exit at its next check.
        Brain.Enemy = null;
        PlayDeathEffect();
    }

    private void PlayDeathEffect()
    {
        head.SetActive(false);
        GameObject headParticles = GameSingletons.GetPrefabController().InstantiateBossHeadExplosion();
        headParticles.transform.position = head.transform.position;
    }

    protected override GameObject getHead()
    {
        return transform.Find("root/head").gameObject;
    }

    protected override GameObject getLookRollingPart()
    {
        return transform.Find("root/head").gameObject;
    }

    public override void OnAttackDone()
    {
        base.OnAttackDone();
        CreateLightning();
    }

    public override void OnCollision(Collider collider, Collision collision)
    {
        base.OnCollision(collider, collision);
        if (collider.tag == "Player")
        {
            collider.SendMessage("Kill", DeathType.BossMelee);
        }
    }

    public void CallOnAttackDone()
    {
        OnAttackDone();
    }

    public void OnLeftStep() 
    {
        EffectDispatcher.PlayBigStepDust(leftFootDustCastSpawn.transform);
        shakeCamera.RequestShake(CAMERA_SHAKE_TIME);
    }

    public void OnRightStep() 
    {
        EffectDispatcher.PlayBigStepDust(rightFootDustCastSpawn.transform);
        shakeCamera.RequestShake(CAMERA_SHAKE_TIME);
    }

    private void CreateLightning()
    {
        Vector3 castDirection;
        // When the target is inaccessable the bolt goes diagonally forward and down; otherwise it
        // is aimed at the target and the boss turns to face it.
        if (GetTargetState().Equals(TargetState.Inaccessable))
        {
            castDirection = (transform.forward + Vector3.down).normalized;
        }
        else
        {
            castDirection = (target.transform.position - transform.position).normalized;
            TurnToTarget();
        }
        GameObject lightningObject = GameSingletons.GetPrefabController().InstantiateLightning();
        // The spawn point is 2 units ahead along the facing direction and 0.35 below the boss
        // position.
        lightningObject.transform.position = (Position + offsetVector) + (Direction * LIGHTNING_CREATOR_DISTANCE);
        lightningObject.transform.forward = AddVectorAngleFault(castDirection, MAX_LIGHTNING_DIRECTION_DEVIATION_DEG);
    }

    private Vector3 AddVectorAngleFault(Vector3 vec, float maxFaultAngleDeg)
    {
        // Rotates around Z by up to 3 degrees either way; a random factor of 0.5 gives a 1.5
        // degree tilt.
        return (Quaternion.Euler(0, 0, Random.Range(-1f, 1f) * maxFaultAngleDeg) * vec);
    }
}
