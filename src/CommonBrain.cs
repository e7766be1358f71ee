/*
 * Shared base for enemy brains. It holds the controlled enemy, remembers the last reported target
 * state, and provides random waits and random patrol targets within the enemy's horizontal limits.
 */
using UnityEngine;

public abstract class CommonBrain : IBrain
{
    float lastTarX;

    protected TargetState oldState;
    
    public abstract void OnEnemyInit();

    public virtual void OnTargetStateChange(TargetState state)
    {
        oldState = state;
    }

    public abstract void OnPointReached();

    public abstract void OnWaitingEnded();

    public abstract void OnStuck();

    public abstract void OnAttacked();

    public void WaitForSomeTime(float maxWaitTime)
    {
        // Waits a uniform random time from 0 up to maxWaitTime.
        float waitTime = maxWaitTime * Random.value;
        Enemy.PlanWait(waitTime);
    }

    protected void GoToNewPoint()
    {
        GoToNewPoint(false);
    }

    /// <summary>
    /// With oppositeCurrent set, picks a point on the side away from the previous destination.
    /// Example: with limits 0 to 10, position 4 and last target 7, the new x is between 0 and 4.
    /// The y is always the bottom limit.
    /// </summary>
    protected void GoToNewPoint(bool oppositeCurrent)
    {
        
        float newTargetX = 0;
        if (oppositeCurrent)
        {
            if (lastTarX > Enemy.Position.x)
            {
                newTargetX = Enemy.LeftUpLimit.x + (Enemy.Position.x - Enemy.LeftUpLimit.x) * Random.value;
            }
            else
            {
                newTargetX = Enemy.Position.x + (Enemy.RightBottomLimit.x - Enemy.Position.x) * Random.value;
            }
        }
        else
        {
            newTargetX = Enemy.LeftUpLimit.x + (Enemy.RightBottomLimit.x - Enemy.LeftUpLimit.x) * Random.value;
        }

        Enemy.PlanMoveToPoint(new Vector2(newTargetX, Enemy.RightBottomLimit.y));
        lastTarX = newTargetX;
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

    public virtual void OnLand() { }
}
