/*
 * Survival death menu: GameRulesScore fills time, score and kills through chained setters, the
 * OnDeath message picks the death image, and OnTweenFinish enables the button colliders so they
 * respond to clicks.
 */
using UnityEngine;
using System;

public class SurvivalMenuDeath : MonoBehaviour {

    public UILabel time;
    public UILabel scores;
    public UILabel kills;
    public GameObject[] buttons;
    public UISprite deathImage;

    private void OnTweenFinish() {
        for (int i = 0; i < buttons.Length; i++) {
            buttons[i].collider.enabled = true;
        }
    }

    public SurvivalMenuDeath SetTime(float seconds) {
        // Seconds are converted to a TimeSpan and formatted by StringUtils.
        time.text = StringUtils.FormatTimeSpan(TimeSpan.FromSeconds(seconds));
        return this;
    }

    public SurvivalMenuDeath SetKills(int killed) {
        kills.text = killed.ToString();
        return this;
    }

    public SurvivalMenuDeath SetScores(int points) {
        scores.text = points.ToString();
        return this;
    }

    private void OnDeath(DeathType type) {
        deathImage.spriteName = GameTechConstants.DEATH_DICTIONARY[type];
        deathImage.MakePixelPerfect();
        // Enlarged by half over the pixel-perfect size.
        deathImage.transform.localScale *= 1.5f;
    }
}
