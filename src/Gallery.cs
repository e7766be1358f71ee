/*
 * Builds a thumbnail grid for the gallery images, locking each image until its matching level
 * trophy is gained, and shows unlocked images full size. Thumbnail clicks reach ShowFullImage by
 * message name. ShowFullImage records the current image, so SaveAndOpenCurrentImage can copy that
 * image's PNG to the temporary cache and open it.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class Gallery : MonoBehaviour {

	public Texture2D[] images;
	
	public GalleryImageButton galleryImagePrefab;
	public GalleryFullImage fullImage;
	
	private int currentId;
	
	/// <summary>
	/// Invoked by name through SendMessageUpwards from the thumbnail buttons, so renaming it breaks
	/// thumbnail clicks.
	/// </summary>
	private void ShowFullImage(int id) {
		fullImage.ShowImage(images[id]);
		currentId = id;
	}
	
	public void Init() {
		UIGrid grid = gameObject.GetComponentInChildren<UIGrid>();
		for (int i = 0; i < images.Length; i++) {
			GalleryImageButton button = (GalleryImageButton)Instantiate(galleryImagePrefab);
			button.transform.parent = grid.transform;
			button.transform.localScale = galleryImagePrefab.transform.localScale;
			button.gameObject.name += i;
			// Unlocked thumbnails look up a sprite keyed by the texture's name, while locked ones
			// use a fixed lock sprite.
			bool locked = IsStoryLevelLocked(i);
			if (!locked) {
				button.SetImage(i, GameTechConstants.GALLERY_TEXTURE_MINI_SPRITE_MAP[images[i].name], locked);
			} else {
				button.SetImage(i, "lock_image", locked);
			}
		}
		grid.repositionNow = true;
	}
	
	private bool IsStoryLevelLocked(int storyLevelIndex) {
		// Image i is tied to trophy entry i + 1, so image 0 needs LEVEL_TROPHIES[1].
		return !ApplicationController.GetInstance().GetGainedTrophyList().Contains(GameSocialConstants.LEVEL_TROPHIES[1 + storyLevelIndex]);
	}
	
	private void Awake() {
		Init();
	}
		
	public void SaveAndOpenCurrentImage() {
		Texture2D tex = images[currentId];
		GoogleAnalytics.instance.LogEvent("Social", "Saved \"" + tex.name + "\" texture");
		// Builds a jar URL into the application package's assets folder, where the PNG is expected
		// under the texture's name.
		string url = "jar:file://" + Application.dataPath+ "!/assets/" + tex.name + ".png";
		StartCoroutine(SaveWWWToTemp(url, Application.temporaryCachePath + "/" + tex.name + ".png"));
	}
	
	private IEnumerator SaveWWWToTemp(string url, string path) {
         WWW www = new WWW(url);
         // Waits until the download finishes before its bytes are read.
         yield return www;
		
		File.WriteAllBytes(path, www.bytes);
		Application.OpenURL(path);
    }
}
