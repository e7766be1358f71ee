/*
 * Base for ground enemies driven by an IBrain. Init finds the player, measures the walkable span
 * under the enemy, and notifies the brain and the GameController. Each MakeActions call classifies
 * the player as Near, Accessable, Visible or Inaccessable and tells the brain when that changes.
 * It then carries out the current planned state. Plan methods set that state, and the brain hears
 * back through OnPointReached, OnWaitingEnded, OnStuck, OnLand and OnAttacked. The span is
 * re-measured whenever the enemy's height changes by more than 0.3.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class WalkerEnemyBehaviour : WalkerBehaviour, IEnemyBehaviour, IPhysObject {
    private const float TARGET_ACCESSABILITY_OFFSET = 1f;
    private const float WALK_EDGE_OFFSET = 0;
    private const float WALK_WALL_CHECK_GROUND_OFFSET = 0.5f;
    private const float CHARACTER_LEVEL_DIFFERENCE = 1.7f;
    private const float MIN_REACT_DISTANCE = 1f;
    private const float BOUNDS_RECALC_DIFFERENCE = 0.3f;
    private const float RAYCAST_STEP = 0.5f;
    private float oldX;
    private float oldY;
    private float movePlan;
    public float maxWalkX;
    public float minWalkX;
    protected GameObject target;
    protected TargetState oldTargetState;
    private WalkerEnemyState state;
    private float standTime;
    protected IBrain brain;

    public WalkerEnemyBehaviour() {
        // Brain is left null here. ZombieBehaviour assigns one in its constructor. Init,
        // MakeActions and the callbacks call Brain without a null check.
        Brain = null;
    }

    public IBrain Brain {
        get {
            return brain;
        }
        set {
            brain = value;
            // Linking the brain back to this enemy lets it issue the Plan calls.
            if (brain != null) {
                brain.Enemy = this;
            }
        }
    }

    protected override Dictionary<string, string> GetAnimationTransitionMap() {
        // Maps each animator trigger name to the animator state that trigger leads to.
        return new Dictionary<string, string>() {
                { "toIdle", "base.idle" },
                { "toRun", "base.run" },
                { "toJump", "base.jump" },
                { "toFollow", "base.follow" },
                { "toAttack", "base.attack" },
                { "toDeath1", "base.death1" },
                { "toDeath2", "base.death2" },
                { "toHarm", "base.harm" }
            };
    }

    protected override Dictionary<string, StatefulActorBehaviour.ActorState> GetAnimationStateMap() {
        // Translates animator state names into actor states. Follow counts as Move, and attack,
        // harm and both deaths count as Action.
        Dictionary<string, StatefulActorBehaviour.ActorState> states = new Dictionary<string, StatefulActorBehaviour.ActorState>();
        states.Add("base.idle", ActorState.Idle);
        states.Add("base.run", ActorState.Move);
        states.Add("base.jump", ActorState.Fall);
        states.Add("base.follow", ActorState.Move);
        states.Add("base.attack", ActorState.Action);
        states.Add("base.death1", ActorState.Action);
        states.Add("base.death2", ActorState.Action);
        states.Add("base.harm", ActorState.Action);
        return states;
    }

    public override void Init() {
        base.Init();
        // Starting from Inaccessable means the first MakeActions call notifies the brain only if
        // the player is already in some other state.
        oldTargetState = TargetState.Inaccessable;
        // Takes the first PlayerBehaviour found in the scene. Without one, reading gameObject
        // throws.
        target = FindObjectOfType<PlayerBehaviour>().gameObject;
        oldY = gameObject.transform.position.y;
        CalculateBounds();
        // The bounds are computed before the brain is initialised.
        Brain.OnEnemyInit();
        GameController.getInstance().FireEnemyCreated(gameObject);
    }

    /// <summary>
    /// Finds the floor straight below on layer 8 (mask 256) and starts from that collider's x
    /// extent. It then casts left and right from 0.5 above the floor hit point. A wall closer than
    /// the floor's edge clamps the span to the wall. Otherwise, or when no wall is hit,
    /// FindClosestEdge walks toward the edge. If nothing lies below, the previous bounds stay.
    /// </summary>
    private void CalculateBounds() {
        RaycastHit hit;
        int layerBitMask = 256;
        if (Physics.Raycast(gameObject.transform.position, Vector3.down, out hit, float.MaxValue, layerBitMask)) {
            maxWalkX = hit.collider.bounds.max.x;
            minWalkX = hit.collider.bounds.min.x;
            Vector3 floor = hit.point;
            if (Physics.Raycast(floor + Vector3.up * WALK_WALL_CHECK_GROUND_OFFSET, Vector3.left, out hit, float.MaxValue, layerBitMask)) {
                // Example: the floor spans x −5 to 5 and a wall is hit at −3, so minWalkX becomes
                // −3. If the wall lies beyond the floor's edge, the edge search is capped at the
                // wall's distance from the enemy.
                if (minWalkX < hit.point.x) {
                    minWalkX = hit.point.x;
                } else {
                    minWalkX = FindClosestEdge(gameObject.transform.position, true, Math.Abs(hit.point.x - gameObject.transform.position.x));
                }
            } else {
                minWalkX = FindClosestEdge(gameObject.transform.position, true, float.MaxValue);
            }
            if (Physics.Raycast(floor + Vector3.up * WALK_WALL_CHECK_GROUND_OFFSET, Vector3.right, out hit, float.MaxValue, layerBitMask)) {
                if (maxWalkX > hit.point.x) {
                    maxWalkX = hit.point.x;
                } else {
                    // As on the left, a wall past the floor's right edge limits the edge search to
                    // the wall's distance.
                    maxWalkX = FindClosestEdge(gameObject.transform.position, false, Math.Abs(hit.point.x - gameObject.transform.position.x));
                }
            } else {
                maxWalkX = FindClosestEdge(gameObject.transform.position, false, float.MaxValue);
            }
            // WALK_EDGE_OFFSET widens the span by the same amount on both sides.
            minWalkX -= WALK_EDGE_OFFSET;
            maxWalkX += WALK_EDGE_OFFSET;
        }
    }

    public override void DoHarm(HarmDTO harmDto) {
        base.DoHarm(harmDto);
        // The harm animation plays only while healthPoints is still above zero after the hit.
        if (healthPoints > 0) {
            DoAnimationAction("toHarm");
        }
    }

    public override void Kill(DeathType deathType) {
        base.Kill(deathType);
        // Picks one of the two death animations at random; the integer overload of Random.Range
        // excludes its upper bound of 2.
        string death = new string[] { "toDeath1", "toDeath2" }[UnityEngine.Random.Range(0, 2)];
        DoAnimationAction(death);
        disableObject();
    }

    public void disableObject() {
        // Moves this object and its children to layer 13, then disables this component.
        SetLayerRecursively(13);
        enabled = false;
    }

    /// <summary>
    /// Returns the first hit point on layers 8 or 9 below pos. When nothing is hit it returns the
    /// zero vector, which FindClosestEdge then takes as its start level.
    /// </summary>
    private Vector3 FindFloorUnder(Vector3 pos) {
        int layerBitMask = 768;
        RaycastHit hit;
        if (Physics.Raycast(pos, Vector3.down, out hit, float.MaxValue, layerBitMask)) {
            return hit.point;
        } else {
            return new Vector3();
        }
    }

    /// <summary>
    /// Steps from pos in 0.5-unit increments toward the chosen side, casting down each time. It
    /// returns the outer x edge of the last collider whose surface stayed level with the starting
    /// floor. The walk stops early when a ray misses or when the surface changes level. If
    /// maxDistance is covered first, it returns pos.x moved by maxDistance.
    /// </summary>
    private float FindClosestEdge(Vector3 pos, bool left, float maxDistance) {
        float dist = 0f;
        Vector3 position = pos;
        float closestX = pos.x;
        int layerBitMask = 768;
        Vector3 startLevel = FindFloorUnder(pos);
        while (dist < maxDistance) {
			RaycastHit hit;
			if (Physics.Raycast(position, Vector3.down, out hit, float.MaxValue, layerBitMask)) {
				Debug.DrawLine(position, hit.point, Color.red, 10f);
				// On layer 9, only a drop of more than 0.1 below the start ends the walk, and
				// higher surfaces are accepted. On any other layer, a difference of more than 0.1
				// in either direction ends it.
				if (hit.collider.gameObject.layer == 9){
					if (startLevel.y - hit.point.y > 0.1f){
						return closestX;
					}
				} else {
					if (Math.Abs(hit.point.y - startLevel.y) > 0.1f) {
						return closestX;
					}
				}
				closestX = left ? hit.collider.bounds.min.x : hit.collider.bounds.max.x;
			} else {
				return closestX;
			}
            dist += RAYCAST_STEP;
            position += (left ? Vector3.left : Vector3.right) * RAYCAST_STEP;
        }
        // Example: pos.x 2, searching left with maxDistance 3 over level floor, takes six steps
        // and returns −1.
        return left ? pos.x - maxDistance : pos.x + maxDistance;
    }

    protected override void MakeActions() {
        base.MakeActions();
        TargetState targetState = GetTargetState();
        // The brain is notified only when the classification changes, not on every tick.
        if (targetState != oldTargetState) {
            Brain.OnTargetStateChange(targetState);
            oldTargetState = targetState;
        }
        switch (state)
        {
            case WalkerEnemyState.Follow:
                MoveToTarget();
                break;
            case WalkerEnemyState.MoveToPoint:
                MoveFree();
                break;
            case WalkerEnemyState.MoveRight:
                MoveRight();
                break;
            case WalkerEnemyState.MoveLeft:
                MoveLeft();
                break;
            case WalkerEnemyState.Stand:
                // The countdown runs only while standTime is positive, so OnWaitingEnded fires
                // once per wait, and never for a wait of zero.
                if (standTime > 0f) {
                    standTime -= Time.deltaTime;
                    if (standTime <= 0f) {
                        standTime = 0f;
                        Brain.OnWaitingEnded();
                    }
                }
                break;
        }
        // Re-measures the span after a height change of more than 0.3, such as a drop onto another
        // floor. oldY is then reset.
        if (Math.Abs(oldY - gameObject.transform.position.y) > BOUNDS_RECALC_DIFFERENCE) {
            CalculateBounds();
            oldY = gameObject.transform.position.y;
        }
    }

    private void MoveFree() {
        if (movePlan > 0f) {
            // movePlan is the remaining signed distance, reduced by the x actually covered since
            // the last tick. Unlike the span limits, it alone decides when the point is reached.
            movePlan -= gameObject.transform.position.x - oldX;
            oldX = gameObject.transform.position.x;
            MoveRight();
            if (movePlan <= 0f) {
                Brain.OnPointReached();
            }
        } else if (movePlan < 0f) {
            movePlan += oldX - gameObject.transform.position.x;
            oldX = gameObject.transform.position.x;
            MoveLeft();
            if (movePlan >= 0f) {
                Brain.OnPointReached();
            }
        }
    }

    protected virtual TargetState GetTargetState() {
        // Example: the player 0.5 above and 0.8 away is Near. At 3 away and inside the walk span
        // widened by 1, it is Accessable, and outside that span it is Visible. More than 1.7 above
        // or below, it is Inaccessable whatever its x.
        if (Math.Abs(target.transform.position.y - gameObject.transform.position.y) <= CHARACTER_LEVEL_DIFFERENCE) {
            if(Math.Abs(target.transform.position.x - gameObject.transform.position.x) <= MIN_REACT_DISTANCE) {
                return TargetState.Near;
            } else {
                if (target.transform.position.x >= minWalkX - TARGET_ACCESSABILITY_OFFSET && target.transform.position.x <= maxWalkX + TARGET_ACCESSABILITY_OFFSET) {
                    return TargetState.Accessable;
                } else {
                    return TargetState.Visible;
                }
            }
        } else {
            return TargetState.Inaccessable;
        }
    }

    private void MoveToTarget() {
        float distance = target.transform.position.x - gameObject.transform.position.x;
        // At exactly the same x the enemy moves in neither direction.
        if (distance > 0f) {
            MoveRight();
        } else if (distance < 0f) {
            MoveLeft();
        }
    }

    public virtual void PlanFollowTarget() {
        // "toFollow" and "toRun" select different move animations for following and for free
        // movement.
        CurrentMoveAnimationTransition = "toFollow";
        state = WalkerEnemyState.Follow;
    }

    public void PlanMoveToPoint(Vector2 point) {
        CurrentMoveAnimationTransition = "toRun";
        state = WalkerEnemyState.MoveToPoint;
        // Only the x offset to the point is stored; y is ignored.
        movePlan = point.x - gameObject.transform.position.x;
        oldX = gameObject.transform.position.x;
    }

    public void PlanWait(float time) {
        state = WalkerEnemyState.Stand;
        standTime = time;
    }

    public void PlanMoveRight() {
        state = WalkerEnemyState.MoveRight;
    }

    public void PlanMoveLeft() {
        state = WalkerEnemyState.MoveLeft;
    }

    public void PlanJumpRight() {
        // Faces the jump direction first, then keeps moving that way after takeoff.
        RotateCharacterToDirection(1.0f);
        Jump();
        state = WalkerEnemyState.MoveRight;
    }


    public void PlanJumpLeft() {
        RotateCharacterToDirection(-1.0f);
        Jump();
        state = WalkerEnemyState.MoveLeft;
    }

    public void TurnToTarget() {
        // Faces right when the player's x is greater and left otherwise, including when both are
        // level.
        RotateCharacterToDirection(target.transform.position.x - gameObject.transform.position.x > 0f ? 1f : -1f);
    }

    public virtual void Attack() {
        DoAnimationAction("toAttack");
    }

    public Vector2 LeftUpLimit {
        get {
            // Both limits carry only x, with y fixed at 0.
            return new Vector2(minWalkX, 0);
        }
    }

    public Vector2 RightBottomLimit {
        get {
            return new Vector2(maxWalkX, 0);
        }
    }

    public Vector3 TargetPosition {
        get {
            return target.transform.position;
        }
    }
    protected override void OnStuck() {
        base.OnStuck();
        Brain.OnStuck();
    }

    public virtual void OnAttackDone() {
        // Reports a finished attack to the brain so it can plan its next action.
        Brain.OnAttacked();
    }

    protected float DistanceToTarget() {
        return Vector3.Distance(target.transform.position, gameObject.transform.position);
    }

    public override void OnVanish() {        
        Renderer renderer = gameObject.GetComponentInChildren<Renderer>();
        // The decay effect plays only when the first child renderer exists and is visible to some
        // camera.
        if (renderer && renderer.isVisible) {
            EffectDispatcher.PlayMeatDecay(gameObject.transform.localPosition);
        }
    }

    protected override void OnLand() {
        base.OnLand();
        Brain.OnLand();
    }

    protected enum WalkerEnemyState {
        Stand,
        MoveToPoint,
        Follow,
        MoveRight,
        MoveLeft
    }
}
