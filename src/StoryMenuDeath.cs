/*
 * Story death menu: shows the time spent and, through the OnDeath message, an image for the cause
 * of death. OnTweenFinish makes its buttons clickable by enabling their colliders.
 */
using UnityEngine;
using System;

public class StoryMenuDeath : MonoBehaviour {

    public UILabel time;
    public UISprite deathImage;
    public GameObject[] buttons;

    public StoryMenuDeath SetTime(float seconds) {
        time.text = StringUtils.FormatTimeSpan(TimeSpan.FromSeconds(seconds));
        return this;
    }
         
    private void OnTweenFinish() {
        for (int i = 0; i < buttons.Length; i++) {
            buttons[i].collider.enabled = true;
        }
    }

    private void OnDeath(DeathType type) {
        deathImage.spriteName = GameTechConstants.DEATH_DICTIONARY[type];
        deathImage.MakePixelPerfect();
        // Enlarged by half over the pixel-perfect size.
        deathImage.transform.localScale *= 1.5f;
    }
}
