/*
 * Draws a jittering lightning line from this object to a target while visible, with sparks, an
 * impact sound and a delayed second sound. Hiding stops all its coroutines, which ends the
 * animation and any delayed sound still pending.
 */
using UnityEngine;
using System.Collections;

public class LightningBolt : MonoBehaviour {
	
	private const int SEGMENTS = 10;
	private const float LONG_SOUND_DELAY = 0.5f;
	
	public GameObject targetObject;
	[SerializeField] private LineRenderer lineRenderer;
	
	public float segmentDeviation = 0.4f;
	
	public AudioClip[] impactSounds;
	
	public void SetVisible(bool visible) {
		 lineRenderer.enabled = visible;
		if (visible) {
			StartCoroutine(LineAnimationRoutine());
			if (targetObject != null) {
				EffectDispatcher.PlayElectricSparcles(targetObject.transform.position);
			}
			
			// Picks a random clip; Random.Range with integer bounds excludes the upper bound, so
			// each index is valid when at least one clip exists.
			audio.PlayOneShot(impactSounds[Random.Range(0, impactSounds.Length)]);
			StartCoroutine(PlayLongSoundRoutine(LONG_SOUND_DELAY));
		} else {
			StopAllCoroutines();
		}
	}
	
	private IEnumerator PlayLongSoundRoutine(float delay) {
		yield return new WaitForSeconds(delay);
		audio.Play();
	}
	
	/// <summary>
	/// Redraws every frame. The two ends stay fixed, and nine inner points sit at tenths along the
	/// line, each shifted by up to segmentDeviation in x and y. The renderer needs at least eleven
	/// positions for index SEGMENTS.
	/// </summary>
	private IEnumerator LineAnimationRoutine() {
		while(true) {
			lineRenderer.SetPosition(0, transform.position);
			for (int i = 1; i < SEGMENTS; i++) {
				Vector3 pos = Vector3.Lerp(transform.position, targetObject.transform.position, i / (float)SEGMENTS);
				pos += new Vector3(Random.Range(-1, 1f) * segmentDeviation, Random.Range(-1, 1f) * segmentDeviation, 0);
				lineRenderer.SetPosition(i, pos);
			}
			lineRenderer.SetPosition(SEGMENTS, targetObject.transform.position);
			yield return null;
		}
	}
}
