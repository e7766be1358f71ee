/*
 * Drives a slimer enemy through an IBrain. The brain's Plan calls set a state, and MakeActions
 * carries that state out each tick. The brain is called back with OnPointReached or OnWaitingEnded
 * when a move or a wait finishes. Independently of the state, the slimer harms the Player when it
 * is within 1 unit horizontally and 1.5 vertically, and it harms anything it collides with.
 * Landing, taking off and getting stuck change the state or notify the brain.
 */
using System;
using UnityEngine;

public class SlimerEnemyBehaviour : SlimerBehaviour, IEnemyBehaviour, IPhysObject {
    private const float ATTACK_DISTANCE_Y = 1.5f;
    private const float ATTACK_DISTANCE_X = 1.0f;
    protected GameObject target;
    protected SlimerEnemyState state;
    private float oldX;
    private float standTime;
    private IBrain brain;
    private float movePlan;

    public SlimerEnemyBehaviour() {
        // Assigning through the Brain setter gives the new SlimerBrain this enemy as its Enemy.
        Brain = new SlimerBrain();
    }

    public override void Init() {
        base.Init();
        // MakeActions and TargetPosition use target directly, so an object tagged Player must be
        // found here.
        target = GameObject.FindGameObjectWithTag("Player");
    }

    public override void OnCollision(Collider collider, Collision collision = null) {
        base.OnCollision(collider);
        // DontRequireReceiver lets the slimer touch objects that have no DoHarm handler.
        collider.gameObject.SendMessage("DoHarm", new HarmDTO(GameConstants.SLIMER_HARM, DeathType.Slimer), SendMessageOptions.DontRequireReceiver);
    }

    protected override void MakeActions() {
        base.MakeActions();
        if (Math.Abs(target.transform.position.y - gameObject.transform.position.y) <= ATTACK_DISTANCE_Y) {
            if (Math.Abs(target.transform.position.x - gameObject.transform.position.x) <= ATTACK_DISTANCE_X) {
                // This check runs on every MakeActions call, so the player is sent SLIMER_HARM on
                // each call while inside the 1 by 1.5 box.
                target.SendMessage("DoHarm", new HarmDTO(GameConstants.SLIMER_HARM, DeathType.Slimer));
            }
        }
        // Fly has no case, so while airborne only the proximity attack runs.
        switch (state)
        {
            case SlimerEnemyState.MoveToPoint:
                MoveFree();
                break;
            case SlimerEnemyState.Stand:
                // The countdown only runs while standTime is positive. A wait reaching zero fires
                // OnWaitingEnded once, and a wait of zero never fires it.
                if (standTime > 0f) {
                    standTime -= Time.deltaTime;
                    if (standTime <= 0f) {
                        standTime = 0f;
                        Brain.OnWaitingEnded();
                    }
                }
                break;
        }
    }

    private void MoveFree() {
        if (movePlan > 0f) {
            // movePlan is the remaining signed distance, reduced by how far x actually moved since
            // the last tick. Example: a plan of 2 after a step of 0.3 leaves 1.7.
            movePlan -= gameObject.transform.position.x - oldX;
            oldX = gameObject.transform.position.x;
            MoveRight();
            // The move also ends at the MaxX edge, so a point beyond the reachable range is still
            // reported as reached.
            if (movePlan <= 0f || MaxX <= transform.position.x) {
                Brain.OnPointReached();
            }
        } else if (movePlan < 0f) {
            movePlan += oldX - gameObject.transform.position.x;
            oldX = gameObject.transform.position.x;
            MoveLeft();
            // This mirrors the rightward branch, and the move also ends at the MinX edge.
            if (movePlan >= 0f || MinX >= transform.position.x)
            {
                Brain.OnPointReached();
            }
        }
    }

    protected override  void OnLand() {
        base.OnLand();
        // Landing resets the state to Stand and notifies the brain, which can then plan the next
        // move.
        state = SlimerEnemyState.Stand;
        Brain.OnPointReached();
    }

    protected override void OnFly() {
        base.OnFly();
        state = SlimerEnemyState.Fly;
    }

    protected override void OnStuck() {
        base.OnStuck();
        Brain.OnStuck();
    }

    //Implementation of IEnemyBehaviour

    public void PlanJumpLeft() {
        JumpLeft();
    }

    public void PlanJumpRight() {
        JumpRight();
    }

    public void PlanFollowTarget() {
    }

    public void PlanMoveToPoint(Vector2 point) {
        state = SlimerEnemyState.MoveToPoint;
        // Only the x offset is stored; the point's y is ignored.
        movePlan = point.x - gameObject.transform.position.x;
        oldX = gameObject.transform.position.x;
    }

    public void PlanWait(float time) {
        state = SlimerEnemyState.Stand;
        standTime = time;
    }

    public void PlanMoveRight() {
        MoveRight();
    }

    public void PlanMoveLeft() {
        MoveLeft();
    }

    public void TurnToTarget() {
    }

    public void Attack() {
    }

    public IBrain Brain {
        get {
            return brain;
        }
        set {
            brain = value;
            if (brain != null) {
                brain.Enemy = this;
            }
        }
    }

    public Vector2 LeftUpLimit {
        get {
            // Both limits use the slimer's current y, so in effect they bound only x.
            return new Vector2(MinX, Position.y);
        }
    }

    public Vector2 RightBottomLimit {
        get {
            return new Vector2(MaxX, Position.y);
        }
    }

    public Vector3 TargetPosition {
        get {
            return target.transform.position;
        }
    }

    protected enum SlimerEnemyState {
        Stand,
        Fly,
        MoveToPoint
    }
}
