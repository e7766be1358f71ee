/*
 * Fireball-casting enemy driven by ShooterBrain. Attack starts the cast effect at castSpawn, and
 * OnAttackDone later spawns the fireball 1 unit ahead and 0.35 below the body, facing the same
 * way, with a cast sound.
 */
using UnityEngine;

public class FiendBehaviour : WalkerEnemyBehaviour
{
    private const float FIREBALL_CREATOR_DISTANCE = 1f;
    private const float FIREBALL_CAST_Y_OFFSET = -0.35f;

    public GameObject castSpawn; 
    Vector3 offsetVector = new Vector3(0f, FIREBALL_CAST_Y_OFFSET, 0f);

    public AudioClip fireballCastSound;

    public FiendBehaviour()
    {
        Brain = new ShooterBrain();
    }

    public override void Kill(DeathType deathType)
    {
        base.Kill(deathType);
        // Deactivates castSpawn and everything under it on death.
        castSpawn.SetActive(false);
    }

    private void CastFireball()
    {
        GameObject fireBallGameObject = GameSingletons.GetPrefabController().InstantiateFireball();
        fireBallGameObject.transform.position = (Position + offsetVector) + (Direction * FIREBALL_CREATOR_DISTANCE);
        fireBallGameObject.transform.forward = Direction;
        audio.PlayOneShot(fireballCastSound);
    }

    public override void Attack()
    {
        base.Attack();
        EffectDispatcher.PlayFireBallCast(castSpawn.transform);
    }

    public override void OnAttackDone()
    {
        base.OnAttackDone();
        CastFireball();
    }
}
