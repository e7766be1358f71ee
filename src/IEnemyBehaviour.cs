using UnityEngine;

/// <summary>
/// What a brain can ask of the enemy it drives; the enemy carries the plans out and reports back to
/// its Brain.
/// </summary>
public interface IEnemyBehaviour : IPhysObject {
    IBrain Brain { get; set; }

    void PlanJumpLeft();
    void PlanJumpRight();
    void PlanFollowTarget();
    void PlanMoveToPoint(Vector2 point);
    void PlanWait(float time);
    void PlanMoveRight();
    void PlanMoveLeft();
    void TurnToTarget();
    void Attack();

    /// <summary>
    /// Limits of the enemy's walk area; only X is always meaningful.
    /// </summary>
    Vector2 LeftUpLimit { get; }
    Vector2 RightBottomLimit { get; }

    Vector3 TargetPosition { get; }
}
