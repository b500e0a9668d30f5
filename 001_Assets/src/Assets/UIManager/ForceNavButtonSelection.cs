using UnityEngine;

//! Gives its button the navigation focus (TV remote / pad selection).
public class ForceNavButtonSelection : MonoBehaviour {
	//! Makes this button the selected one.
	public void ForceTVSelection()
	{
		// Replaces any current selection. Only one object is selected at a time.
		UICamera.selectedObject = gameObject;
	}
}
