/*
 * Never idles: every arrival, finished wait or attack sends the enemy to a new random point unless
 * the target state calls for a follow, jump or attack. It stores states in lastState rather than
 * the base oldState and replays that state on landing, so each jump is followed by a fresh
 * decision from the state seen before take-off.
 */
using UnityEngine;

public class RestlessJumperBrain : CommonBrain
{
    private const float MAX_STAND_TIME = 10f;
    private TargetState lastState;

    public override void OnEnemyInit()
    {
        GoToNewPoint();
    }

    public override void OnTargetStateChange(TargetState state)
    {
        switch (state)
        {
            case TargetState.Inaccessable:
                {
                    GoToNewPoint();
                    break;
                }
            case TargetState.Visible:
                {
                    GoToNewPoint();
                    break;
                }
            case TargetState.Accessable:
            case TargetState.FirstRadius:
                {
                    Enemy.PlanFollowTarget();
                    break;
                }
            case TargetState.SecondRadius:
                {
                    JumpToTarget();
                    break;
                }
            case TargetState.Near:
                {
                    Enemy.Attack();
                    break;
                }
        }
        lastState = state;
    }

    public override void OnAttacked()
    {
        GoToNewPoint();
    }

    public override void OnPointReached()
    {
        GoToNewPoint();
    }

    public override void OnWaitingEnded()
    {
        GoToNewPoint();
    }

    public override void OnStuck()
    {
        GoToNewPoint(true);
    }

    public override void OnLand() 
    {
        OnTargetStateChange(lastState);
    }

    void JumpToTarget()
    {
        // Jumps toward the target's side; when the x positions are equal it jumps left.
        if (Enemy.TargetPosition.x - Enemy.Position.x > 0)
        {
            Enemy.PlanJumpRight();
        }
        else
        {
            Enemy.PlanJumpLeft();
        }
    }
}
