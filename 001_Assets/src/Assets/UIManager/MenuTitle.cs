using UnityEngine;

/// <summary>
/// The menu's title: shows the localised title of the page shown (the "SetTitle" message).
/// </summary>
public class MenuTitle : MonoBehaviour
{
	/// <summary>
	/// Shows the title of the localisation key given (through the UILocalize beside it).
	/// </summary>
	void SetTitle(string a_titleLocKey)
	{
		GetComponent<UILocalize>().key = a_titleLocKey;
	}
}
