/*
 * Sets the current language to this button's language string on click.
 */
using UnityEngine;

public class LanguageSwitchButton : MonoBehaviour {
	
	public string language;

	private void OnClick () {
		ApplicationController.GetInstance().CurrentLanguage = language;
	}
}
