/*
 * Stands for a random time, then follows an accessable target, attacks when near, and otherwise
 * wanders to random points. After an attack or a wait it replays the last stored state, so the
 * same decision is taken again. When stuck it picks a point away from its last destination.
 */
using UnityEngine;

public class FollowerBrain : CommonBrain
{
    private const float MAX_STAND_TIME = 6f;

    public override void OnEnemyInit()
    {
        WaitForSomeTime(MAX_STAND_TIME);
    }

    public override void OnTargetStateChange(TargetState state)
    {
        base.OnTargetStateChange(state);
        switch (state)
        {
            case TargetState.Accessable:
            {
                Enemy.PlanFollowTarget();
                break;
            }
            case TargetState.Visible:
            {
                GoToNewPoint();
                    break;
            }
            case TargetState.Inaccessable:
            {
                GoToNewPoint();
                    break;
            }
            case TargetState.Near:
            {
                    Enemy.Attack();
                    break;
            }
        }
    }

    public override void OnAttacked()
    {
        OnTargetStateChange(oldState);
    }

    public override void OnPointReached()
    {
        WaitForSomeTime(MAX_STAND_TIME);
    }

    public override void OnWaitingEnded() 
    {
        OnTargetStateChange(oldState);
    }

    public override void OnStuck()
    {
        GoToNewPoint(true);
    }
}
