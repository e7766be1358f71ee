/*
 * Stores a thumbnail's image id and lock state, and on click asks a parent to show that image
 * unless it is locked.
 */
using UnityEngine;

public class GalleryImageButton : MonoBehaviour {
	
	private bool isLocked;
	private int imageId;
	
	public void SetImage(int id, string spriteName, bool locked) {
		isLocked = locked;
		GetComponent<UISprite>().spriteName = spriteName;
		imageId = id;
	}
	
	private void OnClick() {
		if (!isLocked) {
			SendMessageUpwards("ShowFullImage", imageId);
		}
	}
}
