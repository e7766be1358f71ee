/*
 * Holds English and Chinese title objects; Start does nothing with them.
 */
using UnityEngine;

public class MenuTitle : MonoBehaviour {
	public GameObject[] englishTitle;
	public GameObject chineseTitle;
	
	
	private void Start () {
		
	}
	
}
