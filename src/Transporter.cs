/*
 * Carries an object tagged Player from where it touched the transporter to destination over time
 * seconds, easing the position through animationCurve. The object is sent startMessage at pickup
 * and endMessage on arrival, and both messages require a receiver.
 */
using UnityEngine;

public class Transporter : BaseEntityBehaviour {
    public Vector3 destination;
    public string startMessage;
    public string endMessage;
    public AnimationCurve animationCurve;
    public float time = 2f;

    private GameObject transportingObject;
    private Vector3 startPoint;
    private float progress;

    public override void Progress() {
        base.Progress();
        if (transportingObject != null) {
            // Progress advances before the position is set, so the last frame applies the curve's
            // end value.
            progress += Time.deltaTime / time;
            transportingObject.transform.position = Vector3.Lerp(startPoint, destination, animationCurve.Evaluate(progress));
            // Example: with time 2 and half-second frames, progress reaches 1 on the fourth tick.
            // Progress may overshoot 1 slightly, so the curve is evaluated just past its end once.
            if (progress >= 1f) {
                transportingObject.SendMessage(endMessage);
                transportingObject = null;
            }
        }
    }

    public override void OnCollision(Collider collider, Collision collision = null) {
        base.OnCollision(collider);
        if (collider.tag == "Player") {
            // A new Player contact restarts the trip from that object's current position,
            // replacing any object already in transit.
            transportingObject = collider.gameObject;
            startPoint = collider.transform.position;
            progress = 0f;
            collider.SendMessage(startMessage);
        }
    }
}
