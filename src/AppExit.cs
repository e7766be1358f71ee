/*
 * Quits the application when the object receives a click.
 */
using UnityEngine;

public class AppExit : MonoBehaviour {
	
	private void OnClick () {
		Application.Quit();
	}
}
