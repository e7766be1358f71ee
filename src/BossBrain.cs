/*
 * Patrols the boss back and forth between points 3 units inside its left and right limits,
 * switching sides on arrival or when stuck. A coroutine started on init calls Attack every 10
 * seconds. Only an accessable target makes the boss follow; the other handled states resume the
 * current patrol point.
 */
using UnityEngine;
using System.Collections;

public class BossBrain : CommonBrain
{
    private const float SIDE_OFFSET = 3f;

    private const float LIGHTNING_INTERVAL = 10f;

    private bool followingLeft;

    private Vector2 notFollowDestinationPoint;

    public override void OnEnemyInit()
    {
        ((MonoBehaviour)Enemy).StartCoroutine(TryToCreateLightning());
        ChooseNewFollowPoint();
    }

    private IEnumerator TryToCreateLightning()
    {
        // The first attack fires immediately, then one follows every 10 seconds until Enemy is
        // cleared.
        while (true)
        {
            if (Enemy != null)
            {
                Enemy.Attack();
                yield return new WaitForSeconds(LIGHTNING_INTERVAL);
            }
            else
            {
                yield break;
            }
        }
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
                    ContinueGoingToDestination();
                    break;
                }
            case TargetState.Inaccessable:
                {
                    ContinueGoingToDestination();
                    break;
                }
            case TargetState.Near:
                {
                    ContinueGoingToDestination();
                    break;
                }
        }
    }

    public void ChooseNewFollowPoint()
    {
        // followingLeft starts false, so the first call heads left. Example: a LeftUpLimit of (0,
        // 5) gives the point (3, 5).
        followingLeft = !followingLeft;
        if (followingLeft)
        {
            notFollowDestinationPoint = Enemy.LeftUpLimit + (Vector2.right * SIDE_OFFSET);
        }
        else
        {
            notFollowDestinationPoint = Enemy.RightBottomLimit - (Vector2.right * SIDE_OFFSET);
        }
        Enemy.PlanMoveToPoint(notFollowDestinationPoint);
        
    }

    private void ContinueGoingToDestination()
    {
        Enemy.PlanMoveToPoint(notFollowDestinationPoint);
    }

    public override void OnAttacked()
    {
    }

    public override void OnPointReached()
    {
        ChooseNewFollowPoint();
    }

    public override void OnWaitingEnded()
    {
    }

    public override void OnStuck()
    {
        ChooseNewFollowPoint();
    }
}
