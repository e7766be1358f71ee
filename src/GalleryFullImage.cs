/*
 * Shows a texture full screen while toggling a set of other objects off, and toggles them back
 * when the image is hidden.
 */
using UnityEngine;

public class GalleryFullImage : MonoBehaviour {
	public GameObject[] hideObjects;
	public UITexture imageComponent;
		
	/// <summary>
	/// Flips each object's state instead of setting it. ShowImage and HideImage must therefore
	/// alternate, or the objects end up inverted.
	/// </summary>
	private void SwitchBackObjects() {
		for (int i = 0; i < hideObjects.Length; i++) {
			hideObjects[i].SetActive(!hideObjects[i].activeSelf);
		}
	}
	
	public void ShowImage(Texture image) {
		GoogleAnalytics.instance.LogScreen("Player Opened Image \"" + image.name + "\"");
		imageComponent.mainTexture = image;
		SwitchBackObjects();
		gameObject.SetActive(true);
	}
	
	public void HideImage() {
		OnHide();
	}
	
	public void OnHide() {
		gameObject.SetActive(false);
		SwitchBackObjects();
	}
}
