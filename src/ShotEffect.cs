/*
 * Plays a shot's visuals: a muzzle sprite animation, smoke, an ejected shell and a tracer line
 * shown for a single frame.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (LineRenderer))]
public class ShotEffect : MonoBehaviour {
	
	private const float NO_TARGET_SHOT_DISTANCE = 50;
	private const float SHOT_EFFECT_OFFSET = 1;

	public Transform shellSpawnPoint;
	private SpriteAnimation spriteShotAnimation;
	
	public float shotDistance = 2;
	private float ps_fastforward_time = 0.005f;
	
	private Ray shotRay;
	private RaycastHit hitInfo;
	private LineRenderer shotLine;

	void Start ()
	{
		spriteShotAnimation = GetComponentInChildren<SpriteAnimation>();
		shotLine = GetComponent<LineRenderer>();
	}
	
	/// <summary>
	/// Start must have run first, so that the animation and line references are set.
	/// </summary>
	public void PlayAnimation(Vector3 startPoint, Vector3 dir, RaycastHit rayCast) {
		PlayEffect();
		StartCoroutine(DrawShotLineRoutine(startPoint, dir, rayCast));
	}
	
	private IEnumerator DrawShotLineRoutine(Vector3 startPoint, Vector3 dir, RaycastHit rayCast) {
		Vector3 lineEndPoint;
		// A hit point of exactly zero is read as no hit, and the line then runs 50 units along
		// dir; from the origin along (1,0,0) it ends at (50,0,0). A real hit at the world origin
		// is treated the same way.
		if (rayCast.point != Vector3.zero) {
			lineEndPoint = rayCast.point;
		} else {
			lineEndPoint = startPoint + dir * NO_TARGET_SHOT_DISTANCE;
		}
		shotLine.enabled = true;
		// The line starts one unit along dir from startPoint, so it begins just ahead of the
		// shot's origin.
		shotLine.SetPosition(0, startPoint + dir * SHOT_EFFECT_OFFSET);
		shotLine.SetPosition(1, lineEndPoint);
		
		// The line is disabled again at the end of the frame it was drawn in.
		yield return new WaitForEndOfFrame();
		shotLine.enabled = false;
	}
	
	private void PlayEffect() {
		spriteShotAnimation.resetAnimation();
		spriteShotAnimation.PlayAnimation();
		EffectDispatcher.PlayShotSmoke(transform);
		EffectDispatcher.PlayShotShell(shellSpawnPoint);

	}
}
