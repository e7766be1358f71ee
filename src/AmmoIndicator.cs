/*
 * Shows one sprite per round of ammo in a grid, colouring the first sprites as loaded and the rest
 * as spent. Init must run before UpdateAmmo, which recolours the copies Init created.
 */
using UnityEngine;

public class AmmoIndicator : MonoBehaviour {
	public UIGrid patronsGrid;
	public UISprite patronPrefab;
	
	public Color normalAmmoColor;
	public Color emtyAmmoColor;
	
	private UISprite[] patrons;

	public void Init(int maxAmmoCount) {
		patrons = new UISprite[maxAmmoCount];
		for (int i = 0; i < maxAmmoCount; i++) {
			patrons[i] = Object.Instantiate(patronPrefab) as UISprite;
			patrons[i].transform.parent = patronsGrid.transform;
			patrons[i].transform.localScale = patronPrefab.transform.localScale;
			patronsGrid.repositionNow = true;
		}
		patronPrefab.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Example: with six sprites and ammoCount 4, indices 0 to 3 get the normal colour and 4 to 5
	/// the empty one. A negative count empties all six, and a count above six fills all.
	/// </summary>
	public void UpdateAmmo(int ammoCount) {
		for (int i = 0; i < patrons.Length; i++) {
			if (i < ammoCount) {
				patrons[i].color = normalAmmoColor;
			} else {
				patrons[i].color = emtyAmmoColor;
			}
		}
	}
}
