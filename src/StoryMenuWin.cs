/*
 * Story win menu, filled by chained setters for time, score and the special-item icon. It also has
 * a rate button and, on level 8, an end-of-game pane; PlayIvanAnimation starts its tweens and
 * sound.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StoryMenuWin : MonoBehaviour {

    /// <summary>
    /// Maps level index to bonus icon sprite; entry 0 also serves as the icon shown when the item
    /// was not taken.
    /// </summary>
    private IDictionary<int, string> levelBonusIconSpritesMap;

    public UILabel scores;
    public UILabel time;
    public UISprite specialItemIcon;
    public UILabel specialItemLabel;
    public UISprite specialItemGlow;
    public UILabel specialItemQuestion;
    public UITweener[] tweenObjects;
    public ActionButton rateButton;
    public ActionButton nextLevel;
    public GameObject lastStoryLevelPane;

    public StoryMenuWin() {
        levelBonusIconSpritesMap = new Dictionary<int, string> {
            {0, "giftbox" }, {1, "bonus_vodka" }, {2, "crowbar" }, {3, "sat" },
            { 4, "dave_cap" }, {5, "toy_bear" }, { 6, "bonus_shepard" }, { 7, "bonus_umbrella" }
        };
    }

    private void Awake() {
        rateButton.Action = RateAction;
        // Level 8 shows the end pane; other levels destroy the nextLevel button component.
        if (Application.loadedLevel == 8) {
            ShowGameEnd();
        }
        else {
            Destroy(nextLevel);
        }
    }

    private void ShowGameEnd() {
        lastStoryLevelPane.SetActive(true);
        audio.enabled = false;
    }

    private void RateAction() {
        Application.OpenURL("market://details?id=com.melbetra.ivan");
    }

    public StoryMenuWin SetTime(float seconds) {
        time.text = StringUtils.FormatTimeSpan(TimeSpan.FromSeconds(seconds));
        return this;
    }

    public StoryMenuWin SetSpecialIconActive(bool state) {       
        // An untaken item shows as a still black silhouette; a taken item is white and spins.
        specialItemIcon.color = state ? Color.white : Color.black;
        specialItemIcon.GetComponent<TweenRotation>().rotation = new Quaternion();
        specialItemIcon.GetComponent<TweenRotation>().enabled = state;
        // When the item was taken, CurrentLevel must be 0 to 7, or the dictionary lookup throws
        // KeyNotFoundException.
        specialItemIcon.spriteName = levelBonusIconSpritesMap[state ? ApplicationController.GetInstance().CurrentLevel : 0];
        specialItemIcon.MakePixelPerfect();
        // Enlarged by 19 percent over the pixel-perfect size.
        specialItemIcon.transform.localScale *= 1.19f;
        specialItemLabel.gameObject.SetActive(state);
        specialItemGlow.gameObject.SetActive(state);
        specialItemQuestion.gameObject.SetActive(!state);
        return this;
    }

    public StoryMenuWin SetScores(int points) {
        scores.text = points.ToString();
        return this;
    }

    public void PlayIvanAnimation() {
        for (int i = 0; i < tweenObjects.Length; i++) {
            tweenObjects[i].enabled = true;
        }
        gameObject.audio.Play();
    }
}
