/*
 * Shows a level button as locked or open, and hides a locked level's title behind a placeholder
 * key. On click it either loads the level or asks its parent to recentre on it.
 */
using UnityEngine;

public class LoadLevelButton : MonoBehaviour {
	private const string UNKNOWN_TITLE_ID = "level_unknown";
	
	public int levelIndex;
	public bool clickable;
	public GameObject lockIcon;
	public GameObject levelImage;
	public UILabel levelTitle;
	
	public MenuController menuController;
	
	private string realTitleId = UNKNOWN_TITLE_ID;

	void Start() {
		RefreshButtonState();
	}
	
	/// <summary>
	/// Runs only from Start, so the lock state is read once per button instance.
	/// </summary>
	private void RefreshButtonState() {
		if (ApplicationController.GetInstance().IsLevelOpen(levelIndex)) {
		    lockIcon.SetActive(false);
		    levelImage.SetActive(true);
		    if (IsLevelAvailable()) {
				ShowLevelTitle();
			} else {
				HideLevelTitle();
			}
		} else {
			lockIcon.SetActive(true);
		    levelImage.SetActive(false);
			HideLevelTitle();
		}
	}
	
	/// <summary>
	/// Saves the real localization key only the first time, because afterwards the key already
	/// equals the placeholder; this keeps a second call from overwriting realTitleId.
	/// </summary>
	private void HideLevelTitle() {
		UILocalize localize = levelTitle.GetComponent<UILocalize>();
		if (localize.key != UNKNOWN_TITLE_ID) {
			realTitleId = localize.key;
			localize.key = UNKNOWN_TITLE_ID;
			localize.Localize();
		}
	}
	
	private void ShowLevelTitle() {
		UILocalize localize = levelTitle.GetComponent<UILocalize>();
		// If the title was never hidden, realTitleId still holds the placeholder and the label is
		// left as it is.
		if (realTitleId != UNKNOWN_TITLE_ID) {
			localize.key = realTitleId;
			localize.Localize();
		}
	}
	
	/// <summary>
	/// A non-clickable button loads nothing; the click recentres the parent on this button instead.
	/// </summary>
	private void OnClick() {
		if (clickable) {
			if (ApplicationController.GetInstance().IsLevelOpen(levelIndex)) {
				GoogleAnalytics.instance.LogScreen("Player Go To Level Index " + levelIndex);
				LoadLevelIfAvailable();
			}
		} else {
			CenterButton();
		}
	}
	
	private void CenterButton() {
		transform.parent.gameObject.GetComponent<UICenterOnLevelButton>().Recenter(gameObject);
	}
	
	private void LoadLevelIfAvailable() {
		if (IsLevelAvailable()) {
			menuController.LoadLevel(levelIndex);
		}
	}
	
	private bool IsLevelAvailable() {
		// Returns true for every level, so the open check alone decides loading and title display.
		return true;
	}
}
