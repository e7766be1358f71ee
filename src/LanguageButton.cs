/*
 * Keeps a flag sprite in step with the current language, setting it once at Start and again on
 * each change event.
 */
using UnityEngine;

public class LanguageButton : MonoBehaviour {
	
	public UISprite languageSprite;

	private void Start () {
		ApplicationController.GetInstance().LanguageChangeEvent += OnLanguageChanged;
		OnLanguageChanged(ApplicationController.GetInstance().CurrentLanguage);
	}
	
	/// <summary>
	/// Unsubscribing here stops the event from calling into a destroyed component.
	/// </summary>
	private void OnDestroy() {
		ApplicationController.GetInstance().LanguageChangeEvent -= OnLanguageChanged;
	}
	
	private void OnLanguageChanged(string language) {
		
		// Any other language name leaves the previous sprite in place.
		if (language.Equals("Russian")) {
			languageSprite.spriteName = "rus";
		} else if (language.Equals("English")) {
			languageSprite.spriteName = "eng";
		} else if (language.Equals("Chinese")) {
			languageSprite.spriteName = "chn";
		}
	}
}
