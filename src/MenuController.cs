/*
 * Runs the main menu's screen changes behind a fading blind. Awake wires each button's Action to a
 * To method, which plays the blind forward and stores the matching Action method in CurrentAction.
 * OnBlindEnd then runs that method, which switches panels and buttons while the screen is covered,
 * and plays the blind back. The gallery button appears only when trophies exist, with an extra
 * effect until the gallery is visited, and Escape goes back, closes a full gallery image or quits.
 */
using UnityEngine;
using System;

public class MenuController : MonoBehaviour {
	public GameObject storyPanel;
	public GameObject survivalPanel;
	
	public GameObject downPanel;
	public GameObject menuBackPanel;
	public GameObject menuButtonsPanel;
	
	public GameObject languageChoosePanel;
	public GameObject helpPanel;
	
	public GameObject galleryPanel;
	
	public GameObject localScorePanel;
	public GameObject localAchivmentsPanel;
	public GameObject controlsScaleSetupPanel;
	
	public UILabel topLabel;
	
	public ActionButton backButton;
	public ActionButton storyButton;
	public ActionButton survivalButton;
	public ActionButton scoreButton;
	public ActionButton helpButton;
	public ActionButton languageChoose;
	
	public ActionButton chooseRussian;
	public ActionButton chooseEnglish;
	
	public ActionButton achivmentsButton;
	public ActionButton galleryButton;
	public ActionButton controlsScaleSetupButton;
	
	public GameObject adRemoveButton;
		
	public GameObject galleryButtonEffect;
	
	public UITweener blindObject;
	public UISprite darkObject;
	
	public GameObject loadingPlaceholder;
	
	public GameObject soundCheckbox;
	public GameObject musicCheckbox;
	
	/// <summary>
	/// Holds the panel switch waiting for the blind to finish; each To method sets it before the
	/// blind ends.
	/// </summary>
	private Action CurrentAction;
	
	private void Awake() {
		// These assignments must run before any click, because ActionButton calls its Action
		// without a null check.
		backButton.Action = ToMainMenu;
		storyButton.Action = ToStory;
		survivalButton.Action = ToSurvival;
		scoreButton.Action = ToScore;
		helpButton.Action = ToHelp;
		languageChoose.Action = OnLanguageChoose;
		
		// Both language buttons only return to the main menu; this class does not set the language
		// itself.
		chooseRussian.Action = ToMainMenu;
		chooseEnglish.Action = ToMainMenu;
		
		galleryButton.Action = ToGallery;
		achivmentsButton.Action = ToAchivments;
		
		controlsScaleSetupButton.Action = ToScaleSetup; 
		
		ApplicationController.GetInstance().GetMusicController().PlayMenuMusic();
		
		// Shows the gallery button at startup when at least one trophy has been gained.
		RefreshGalleryButtonState(true);
	}
	
	/// <summary>
	/// Only the blind and the pending action are set here; the panels change later, in
	/// ToMainMenuAction.
	/// </summary>
	private void ToMainMenu() {
		blindObject.Play(true);
		CurrentAction = ToMainMenuAction;
		GoogleAnalytics.instance.LogScreen("Player Go To Main Menu");
	}
	
	/// <summary>
	/// Restores the main menu layout. It hides every sub-panel and the back button, and shows the
	/// main buttons, help, scale setup, achievements and, if assigned, the ad removal button.
	/// </summary>
	private void ToMainMenuAction() {
		helpPanel.SetActive(false);
		controlsScaleSetupPanel.SetActive(false);
		darkObject.gameObject.SetActive(false);
	    EnableMainButtonsPanel(true);
		survivalPanel.gameObject.SetActive(false);
		storyPanel.gameObject.SetActive(false);
		localAchivmentsPanel.SetActive(false);
		localScorePanel.SetActive(false);
		backButton.gameObject.SetActive(false);
		helpButton.gameObject.SetActive(true);
		controlsScaleSetupButton.gameObject.SetActive(true);
		
        // adRemoveButton may be null, and every layout method checks it before use.
        if (adRemoveButton != null)
		{
            adRemoveButton.gameObject.SetActive(true);
        }
		
		languageChoosePanel.gameObject.SetActive(false);
		
		achivmentsButton.gameObject.SetActive(true);
		RefreshGalleryButtonState(true);
		galleryPanel.SetActive(false);
	}
	
	private void ToLocalScore() {
		blindObject.Play(true);
		CurrentAction = ToLocalScoreAction;
	}
	
	private void ToLocalScoreAction() {
		darkObject.gameObject.SetActive(true);
		EnableMainButtonsPanel(false);
		localScorePanel.gameObject.SetActive(true);
		backButton.gameObject.SetActive(true);
		helpButton.gameObject.SetActive(false);
		controlsScaleSetupButton.gameObject.SetActive(false);
		
		achivmentsButton.gameObject.SetActive(false);
		RefreshGalleryButtonState(false);
		
		if (adRemoveButton != null)
		{
            adRemoveButton.gameObject.SetActive(false);
        }
	}
	
	private void ToStory() {
		blindObject.Play(true);
		CurrentAction = ToStoryAction;
		GoogleAnalytics.instance.LogScreen("Player Go To Story");
	}
	
	/// <summary>
	/// This is the sub-screen layout the other Action methods share: dark overlay on, main buttons
	/// off, target panel on and back button on. Help, scale setup, achievements, gallery and ad
	/// buttons are all turned off.
	/// </summary>
	private void ToStoryAction() {
		darkObject.gameObject.SetActive(true);
		EnableMainButtonsPanel(false);
		storyPanel.gameObject.SetActive(true);
		backButton.gameObject.SetActive(true);
		helpButton.gameObject.SetActive(false);
		controlsScaleSetupButton.gameObject.SetActive(false);
		
		achivmentsButton.gameObject.SetActive(false);
		RefreshGalleryButtonState(false);
		
		if (adRemoveButton != null)
		{
            adRemoveButton.gameObject.SetActive(false);
        }
	}
	
	private void ToSurvival() {
		blindObject.Play(true);
		CurrentAction = ToSurvivalAction;
		GoogleAnalytics.instance.LogScreen("Player Go To Survival");
	}
	
	private void ToSurvivalAction() {
		darkObject.gameObject.SetActive(true);
		EnableMainButtonsPanel(false);
		survivalPanel.gameObject.SetActive(true);
		backButton.gameObject.SetActive(true);
		helpButton.gameObject.SetActive(false);
		controlsScaleSetupButton.gameObject.SetActive(false);
		
		achivmentsButton.gameObject.SetActive(false);
		RefreshGalleryButtonState(false);
		
		if (adRemoveButton != null)
		{
            adRemoveButton.gameObject.SetActive(false);
        }
	}
	
	private void ToHelp() {
		blindObject.Play(true);
		CurrentAction = ToHelpAction;
		GoogleAnalytics.instance.LogScreen("Player Go To Help");
	}
	
	private void ToHelpAction() {
		helpPanel.SetActive(true);
		backButton.gameObject.SetActive(true);
		helpButton.gameObject.SetActive(false);
		controlsScaleSetupButton.gameObject.SetActive(false);
		EnableMainButtonsPanel(false);
		darkObject.gameObject.SetActive(true);
		
		achivmentsButton.gameObject.SetActive(false);
		RefreshGalleryButtonState(false);
		
		if (adRemoveButton != null)
		{
            adRemoveButton.gameObject.SetActive(false);
        }
	}
	
	/// <summary>
	/// Opens the leaderboard screen directly, without the blind, so CurrentAction is left
	/// unchanged.
	/// </summary>
	private void ToScore() {
		GoogleAnalytics.instance.LogScreen("Player Go To Scores");
		ApplicationController.GetInstance().getSocialController().OpenLeaderboardScreen();
	}
	
	private void ToAchivments() {
		// Shows the platform's achievement UI through Unity's Social API, also without the blind.
		UnityEngine.Social.ShowAchievementsUI();
	}
	
	private void ToLocalAchivments() {
		blindObject.Play(true);
		CurrentAction = ToLocalAchivmentsAction;
	}
	
	private void ToLocalAchivmentsAction() {
		darkObject.gameObject.SetActive(true);
		EnableMainButtonsPanel(false);
		localAchivmentsPanel.gameObject.SetActive(true);
		backButton.gameObject.SetActive(true);
		helpButton.gameObject.SetActive(false);
		controlsScaleSetupButton.gameObject.SetActive(false);
		
		achivmentsButton.gameObject.SetActive(false);
		RefreshGalleryButtonState(false);
		
		if (adRemoveButton != null)
		{
            adRemoveButton.gameObject.SetActive(false);
        }
	}
	
	private void ToGallery() {
		blindObject.Play(true);
		CurrentAction = ToGalleryAction;
	}
	
	private void ToGalleryAction() {
		galleryPanel.SetActive(true);
		backButton.gameObject.SetActive(true);
		helpButton.gameObject.SetActive(false);
		controlsScaleSetupButton.gameObject.SetActive(false);
		EnableMainButtonsPanel(false);
		darkObject.gameObject.SetActive(true);
		
		achivmentsButton.gameObject.SetActive(false);
		
		if (adRemoveButton != null)
		{
            adRemoveButton.gameObject.SetActive(false);
        }
		// Marks the gallery as visited, so the gallery button's effect stays off after returning
		// to the main menu.
		if (!ApplicationController.GetInstance().IsGalleryVisited) {
			ApplicationController.GetInstance().IsGalleryVisited= true;
		}
		RefreshGalleryButtonState(false);
		GoogleAnalytics.instance.LogScreen("Player Go To Gallery");
	}
	
	private void ToScaleSetup() {
		blindObject.Play(true);
		CurrentAction = ToScaleSetupAction;
		GoogleAnalytics.instance.LogScreen("Player Go To Controls Scale");
	}
	
	private void ToScaleSetupAction() {
		controlsScaleSetupPanel.SetActive(true);
		backButton.gameObject.SetActive(true);
		helpButton.gameObject.SetActive(false);
		controlsScaleSetupButton.gameObject.SetActive(false);
		EnableMainButtonsPanel(false);
		darkObject.gameObject.SetActive(true);
		
		achivmentsButton.gameObject.SetActive(false);
		RefreshGalleryButtonState(false);
		
		if (adRemoveButton != null)
		{
            adRemoveButton.gameObject.SetActive(false);
        }
	}
	
	/// <summary>
	/// The menu buttons, bottom panel and back panel are always switched together.
	/// </summary>
	private void EnableMainButtonsPanel(bool enable) {
		menuButtonsPanel.SetActive(enable);
		downPanel.SetActive(enable);
		menuBackPanel.SetActive(enable);
	}
	
	/// <summary>
	/// Not called from this class; it runs CurrentAction and then reverses the blind. If it runs
	/// before any To method, CurrentAction is null and the call throws NullReferenceException.
	/// </summary>
	private void OnBlindEnd() {
		CurrentAction();
		blindObject.Play(false);
	}
	
	private void OnLanguageChoose() {
		blindObject.Play(true);
		CurrentAction = ToLanguageMenuAction;
		GoogleAnalytics.instance.LogScreen("Player Go To Language Choose");
	}
	
	private void ToLanguageMenuAction() {
		darkObject.gameObject.SetActive(true);
		EnableMainButtonsPanel(false);
		languageChoosePanel.gameObject.SetActive(true);
		
		controlsScaleSetupButton.gameObject.SetActive(false);
		
		backButton.gameObject.SetActive(true);
		helpButton.gameObject.SetActive(false);
		
		achivmentsButton.gameObject.SetActive(false);
		RefreshGalleryButtonState(false);
		
		if (adRemoveButton != null) {
            adRemoveButton.gameObject.SetActive(false);
        }
	}
	
	/// <summary>
	/// Shows the gallery button only when preferableState is true and at least one trophy exists.
	/// Example: with two trophies and the gallery not yet visited, passing true shows the button
	/// and its effect, while passing false hides the button whatever the trophies.
	/// </summary>
	private void RefreshGalleryButtonState(bool preferableState) {
		System.Collections.Generic.List<string> result = ApplicationController.GetInstance().GetGainedTrophyList();
		if (result.Count > 0 && preferableState) {
			galleryButton.gameObject.SetActive(true);
			if (ApplicationController.GetInstance().IsGalleryVisited) {
				galleryButtonEffect.SetActive(false);
			} else {
				galleryButtonEffect.SetActive(true);
			}
		} else {
			galleryButton.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Shows the loading placeholder first, so it is visible while Application.LoadLevel loads the
	/// scene by build index.
	/// </summary>
	public void LoadLevel(int level) {
    	loadingPlaceholder.SetActive(true);
		Application.LoadLevel(level);
	}
	
	/// <summary>
	/// Escape checks these cases in order. An active back button runs its Action, which is
	/// ToMainMenu; otherwise an open full gallery image is hidden; otherwise the application quits.
	/// </summary>
	private void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if (backButton.gameObject.activeSelf) {
				backButton.Action();
			} else if(galleryPanel.GetComponent<Gallery>().fullImage.gameObject.activeSelf) {
				galleryPanel.GetComponent<Gallery>().fullImage.HideImage();
			} else {
				Application.Quit();
			}
		} 
	}
}
