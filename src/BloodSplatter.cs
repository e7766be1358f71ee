/*
 * Shows a blood decal that grows and then shrinks before removing itself. On Start it keeps the
 * Projector of one randomly chosen splatter child and destroys the other children. Update then
 * runs a state machine: the far clip plane grows from 0 to farClip at appearingSpeed per second,
 * then shrinks back to 0 at disappearingSpeed. At that point the object goes back to its pool if
 * it has a PrefabControllerPoolItem, and is destroyed otherwise.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BloodSplatter : MonoBehaviour {
	private const float POSITION_Z = 9.821409f;
	private IList<Projector> projectors = new List<Projector>();

	/// <summary>
	/// Состояния движка разбрызгивания
	/// </summary>
	private enum BloodSplatterState {
		OnStart,
		Appearing,
		Disappearing,
		Death
	}
	
	public float size = 1f;
	public float farClip = 1f;
	public float appearingSpeed = 1f;
	public float disappearingSpeed = 1f;
	private float currentFarClip = 0f;
	
	public GameObject[] splatters;
	private BloodSplatterState _bstate = BloodSplatterState.OnStart;

	// Use this for initialization
	void Start () {
		transform.position = new Vector3(transform.position.x, transform.position.y, POSITION_Z);
		// The integer overload of Random.Range excludes its upper bound, so i is always a valid
		// index when splatters is non-empty.
		int i = UnityEngine.Random.Range(0, splatters.Length);
		for (int j = 0; j < splatters.Length; j++) {
            if( j == i ) {
				projectors.Add(splatters[j].GetComponent<Projector>());
			} else {
				Destroy(splatters[j]);
			}
		}
        // The kept projector starts at a far clip of 0 and is grown from there by the appearing
        // phase.
        SetFarClip(0);
        _bstate = BloodSplatterState.Appearing;
	}
	
	private void PlayApperingAnimation() {
		currentFarClip += appearingSpeed * Time.deltaTime;
		// The value is clamped to farClip so any overshoot from the last frame does not carry into
		// the shrink phase. For example, with farClip 1 and appearingSpeed 2, this phase takes
		// about half a second.
		if( currentFarClip >= farClip ) {
			currentFarClip = farClip;
			_bstate = BloodSplatterState.Disappearing;
		}
		SetFarClip(currentFarClip);
	}

	private void PlayDisapperingAnimation() {
		currentFarClip -= disappearingSpeed * Time.deltaTime;
		if( currentFarClip <= 0 ) {
			currentFarClip = 0;
			_bstate = BloodSplatterState.Death;
		}
		SetFarClip(currentFarClip);
	}
	
	private void SetFarClip(float fc) {
		for (int i = 0; i < projectors.Count; ++i) {
			projectors[i].farClipPlane = fc;	
		}
	}	
	
	// Update is called once per frame
	void Update () {
		// OnStart has no case, so nothing runs until Start switches the state to Appearing.
		switch( _bstate ) {
		case BloodSplatterState.Appearing:
			PlayApperingAnimation();
			break;
		case BloodSplatterState.Disappearing:
            PlayDisapperingAnimation();
            break;
        case BloodSplatterState.Death:
			DestroyOrMoveToPool();
			break;
		}
	}
	
	private void DestroyOrMoveToPool() {
		var poolItem = GetComponent<PrefabControllerPoolItem>();
		if (poolItem != null) {
			poolItem.MoveToPool();
		} else {
			GameObject.Destroy(gameObject);	
		}
	}
}
