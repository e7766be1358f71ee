/*
 * Ignores the target entirely. On init it waits up to 1 second, and after every arrival, wait,
 * attack or stuck event it picks one of four actions with equal chance: jump left, jump right,
 * walk to a random point, or wait.
 */
using UnityEngine;

public class SlimerBrain : CommonBrain
{

    private const float MAX_STAND_TIME = 1f;

    private void DoSomething()
    {
        // The integer overload excludes its upper bound, so the values are 0 to 3.
        switch (Random.Range(0, 4))
        {
            case 0: Enemy.PlanJumpLeft(); break;
            case 1: Enemy.PlanJumpRight(); break;
            case 2: GoToNewPoint(); break;
            case 3: WaitForSomeTime(MAX_STAND_TIME); break;
        }
    }

    public override void OnEnemyInit()
    {
        WaitForSomeTime(MAX_STAND_TIME);
    }

    public override void OnTargetStateChange(TargetState state)
    {
    }

    public override void OnAttacked()
    {
        DoSomething();
    }

    public override void OnPointReached()
    {
        DoSomething();
    }

    public override void OnWaitingEnded()
    {
        DoSomething();
    }

    public override void OnStuck()
    {
        DoSomething();
    }
}
