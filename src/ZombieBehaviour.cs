/*
 * A walker enemy with a FollowerBrain. It plays a reaction sound each time it starts following,
 * and hurts the player when an attack finishes within 2 units.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ZombieBehaviour : WalkerEnemyBehaviour {
    private const float TARGET_HARM_DISTANCE = 2f;
    public AudioClip targetAccessableReactionSound;

    public ZombieBehaviour() {
        Brain = new FollowerBrain();
    }

    /// <summary>
    /// "new" hides the base method rather than overriding it. Calls made through a
    /// WalkerEnemyBehaviour reference run the base version, which notifies the brain instead.
    /// </summary>
    public new void OnAttackDone() {
        if (DistanceToTarget() <= TARGET_HARM_DISTANCE) {
            target.SendMessage("DoHarm", new HarmDTO(GameConstants.ZOMBIE_HARM, DeathType.ZombieMelee));
        }
    }

    public override void PlanFollowTarget() {
        base.PlanFollowTarget();
        audio.PlayOneShot(targetAccessableReactionSound);
    }
}
