/*
 * Answers an ApplyShot message by playing a solid-spray effect at the shot's point and normal.
 */
using UnityEngine;

public class StaticObjectBehaviour : MonoBehaviour {
    private void Start() {
    }

    private void Update() {
    }

    private void ApplyShot(ShotDTO dto) {
        EffectDispatcher.PlaySolidSpray(dto.Point, dto.Normal);
    }
}
