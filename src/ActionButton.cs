/*
 * Runs the delegate stored in Action when the button is clicked.
 */
using UnityEngine;
using System;

public class ActionButton : MonoBehaviour {
	
	public Action Action;
	
	private void OnClick() {
		Action();
	}
}
