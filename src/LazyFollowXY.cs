using UnityEngine;

/// <summary>
/// Camera that lazily follows its target in x and y, keeping its own z; in the global view it
/// goes to the far view position instead. RequestShake shakes it by ShakeFactor units.
/// </summary>
public class LazyFollowXY : MonoBehaviour {

    public Transform target;
    public float speed = 5f;
    public Vector3 farViewPosition;

    private float followZ;
    private float shakeTime;

    public bool GlobalView { get; set; }

    public float ShakeFactor { get; set; }

    public LazyFollowXY() {
        ShakeFactor = 0.2f;
    }

    void Awake() {
        followZ = transform.position.z;
    }

    public void RequestShake(float seconds) {
        shakeTime = Mathf.Max(shakeTime, seconds);
    }

    void LateUpdate() {
        Vector3 destination = GlobalView
            ? farViewPosition
            : new Vector3(target.position.x, target.position.y, followZ);
        Vector3 position = Vector3.Lerp(transform.position, destination, speed * Time.deltaTime);
        if (shakeTime > 0) {
            shakeTime -= Time.deltaTime;
            position += new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * ShakeFactor;
        }
        transform.position = position;
    }
}
