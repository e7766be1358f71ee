/*
 * Waits four seconds, then casts a fan of count lightning bolts every four seconds for as long as
 * the object lives. The fan spans 30 degrees either side of direction, rotated about the z axis.
 * Each bolt is a prefab instance placed CAST_DISTANCE out along its own direction and turned to
 * face along it.
 */
using System.Collections;
using UnityEngine;

public class LightningEmitter : MonoBehaviour {
    private const float LIGHTNING_INTERVAL = 4f;
    private const float START_WAIT_TIME = 4f;
    private const float CAST_DISTANCE = 3f;
    private const float SHOOT_SECTOR_DEG = 30f;
    public Vector3 direction;
    public int count = 3;

    private void Start() {
        StartCoroutine(LightningCastCycle());
    }

    private IEnumerator LightningCastCycle() {
        yield return new WaitForSeconds(START_WAIT_TIME);
        while(true) {
            CastLightnings();
            yield return new WaitForSeconds(LIGHTNING_INTERVAL);
        }
    }

    private void CastLightnings() {
        // The rotations are about z, so only the x-y part of direction turns. The two edge vectors
        // are normalised to unit length.
        Vector3 left = (Quaternion.Euler(0, 0, -SHOOT_SECTOR_DEG) * direction).normalized;
        Vector3 right = (Quaternion.Euler(0, 0, SHOOT_SECTOR_DEG) * direction).normalized;
        // Draws the two sector edges in the Scene view for 100 seconds.
        Debug.DrawLine(transform.position, transform.position + left * 20f, Color.red, 100f);
        Debug.DrawLine(transform.position, transform.position + right * 20f, Color.red, 100f);
        for (int i = 0; i < count; i++) {
            // Spreads count bolts evenly from left to right; example count 3 gives t = 0, 0.5, 1.
            // A single bolt goes straight along direction.
            CreateLightning(Vector3.Lerp(left, right, count > 1 ? (float)i / (count - 1) : 0.5f));
        }
    }

    private void CreateLightning(Vector3 dir) {
        GameObject lightning = GameSingletons.GetPrefabController().InstantiateLightning();
        // Directions lerped between the edges are shorter than one unit. For example, the middle
        // of a 60-degree fan has length cos 30° ≈ 0.87, so that bolt sits about 2.6 units out
        // rather than 3.
        lightning.transform.position = transform.position + dir * CAST_DISTANCE;
        lightning.transform.forward = dir;
    }
}
