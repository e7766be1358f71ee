/*
 * Bear enemy driven by RestlessJumperBrain. It sorts the distance to its target into bands that
 * make the brain run, jump or attack. Its attack animation kills the target outright, and it plays
 * a reaction sound whenever it starts following or jumping.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BearBehaviour : WalkerEnemyBehaviour
{    
    private const float JUMP_TO_DISTANCE = 8f;
    private const float RUN_TO_DISTANCE = 4.5f;
    private const float DEATH_DISTANCE = 3f;
    private const float PIRATE_VERSION_HEALTH = 5f;

    public AudioClip targetAccessableReactionSound;

    protected override GameObject getHead()
    {
        return transform.Find("body/bones/spine_root/head_container/head").gameObject;
    }

    protected override GameObject getLookRollingPart()
    {
        return transform.Find("body/bones/spine_root/head_container/head").gameObject;
    }

    protected override Dictionary<string, string> GetAnimationTransitionMap()
    {
        Dictionary<string, string> res = base.GetAnimationTransitionMap();
        res["toFollow"] = "base.run";
        return res;
    }

    public BearBehaviour()
    {
        Brain = new RestlessJumperBrain();
    }

    /// <summary>
    /// Treats the two colliders as touching when the gap between their centers, less 0.1, fits
    /// within the summed extents on both X and Y. Example: centers 1.0 apart in X with extents 0.5
    /// and 0.45 gives 0.9 &lt;= 0.95, which passes.
    /// </summary>
    private bool BoundCheck()
    {
        return (Mathf.Abs(target.collider.bounds.center.x - gameObject.collider.bounds.center.x) - 0.1f <=
            target.collider.bounds.extents.x + gameObject.collider.bounds.extents.x) &&
            ((Mathf.Abs(target.collider.bounds.center.y - gameObject.collider.bounds.center.y) - 0.1f) <=
                target.collider.bounds.extents.y + gameObject.collider.bounds.extents.y);
    }

    protected override TargetState GetTargetState()
    {        
        float dist = Vector3.Distance(target.transform.position, gameObject.transform.position);
        // Near is checked before the airborne test, so the bear can reach Near mid-jump; while in
        // the air every other band keeps the previous state. Example on the ground: a distance of
        // 6 is past 4.5 but within 8, giving SecondRadius, which RestlessJumperBrain answers with
        // a jump.
        if (dist <= DEATH_DISTANCE && BoundCheck())
        {
            return TargetState.Near;
        }
        if (IsInAir())
        {
            return oldTargetState;
        }

        if (dist <= RUN_TO_DISTANCE)
        {
            return TargetState.FirstRadius;
        }
        if (dist <= JUMP_TO_DISTANCE)
        {
            return TargetState.SecondRadius;
        }
        return base.GetTargetState();
    }

    public override void Kill(DeathType deathType)
    {
        base.Kill(deathType);
        // The component stays enabled with actions off, so Progress still applies gravity to the
        // body while MakeActions is skipped.
        enabled = true;
        actionsEnabled = false;
        SetLayerRecursively(16);
    }

    protected override void DoAnimationAction(string animationTransition)
    {
        if (animationTransition == "toAttack")
        {
            target.SendMessage("Kill", DeathType.BearMelee, SendMessageOptions.DontRequireReceiver);
        }
        else if (animationTransition == "toHarm")
        {

        }
        else
        {
            base.DoAnimationAction(animationTransition);
        }
    }

    public override void PlanFollowTarget()
    {
        base.PlanFollowTarget();
        audio.PlayOneShot(targetAccessableReactionSound);
    }

    public override void Jump()
    {
        base.Jump();
        audio.PlayOneShot(targetAccessableReactionSound);
    }
}
