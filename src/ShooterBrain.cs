/*
 * Brain for ranged enemies that alternates waiting and shooting. A visible or accessable target
 * makes it turn and wait up to 1 second, and the end of that wait triggers an attack. After each
 * attack it waits up to 5 seconds and shoots again while targetVisible holds. An inaccessable
 * target clears targetVisible and sends it to a random point, where it stands for up to 10
 * seconds.
 */
using UnityEngine;

public class ShooterBrain : IBrain
{
    private const float MAX_STAND_TIME = 10f;
    private const float MAX_PRESHOOT_TIME = 1f;
    private const float MAX_MIDSHOOT_TIME = 5f;

    private bool targetVisible = false;
    private TargetState oldState;

    public void WaitForSomeTime(float maxTime)
    {
        float waitTime = maxTime * Random.value;
        Enemy.PlanWait(waitTime);
    }

    void GoToNewPoint()
    {
        float newTargetX = Enemy.LeftUpLimit.x + (Enemy.RightBottomLimit.x - Enemy.LeftUpLimit.x) * Random.value;
        Enemy.PlanMoveToPoint(new Vector2(newTargetX, Enemy.RightBottomLimit.y));
    }

    IEnemyBehaviour mEnemy;

    public IEnemyBehaviour Enemy
    {
        get
        {
            return mEnemy;
        }
        set
        {
            mEnemy = value;
        }
    }

    public void OnEnemyInit() 
    {
        WaitForSomeTime(MAX_STAND_TIME);
    }

    public void OnTargetStateChange(TargetState state)
    {

        oldState = state;
        // Other states, such as Near, change neither targetVisible nor the current plan.
        switch (state)
        {
            case TargetState.Inaccessable:
                {
                    targetVisible = false;
                    GoToNewPoint();
                    break;
                }
            case TargetState.Visible:
                {
                    targetVisible = true;
                    Enemy.TurnToTarget();
                    WaitForSomeTime(MAX_PRESHOOT_TIME);
                    break;
                }
            case TargetState.Accessable:
                {
                    targetVisible = true;
                    Enemy.TurnToTarget();
                    WaitForSomeTime(MAX_PRESHOOT_TIME);
                    break;
                }
        }
    }

    public void OnPointReached()
    {
        WaitForSomeTime(MAX_STAND_TIME);
    }

    public void OnWaitingEnded()
    {
        // Decides from the flag set by the last handled state change.
        if (targetVisible)
        {
            Enemy.TurnToTarget();
            Enemy.Attack();
        }
        else
        {
            GoToNewPoint();
        }
    }

    public void OnAttacked()
    {
        WaitForSomeTime(MAX_MIDSHOOT_TIME);
    }

    public void OnStuck()
    {
        GoToNewPoint();
    }

    public void OnLand() { }
}
