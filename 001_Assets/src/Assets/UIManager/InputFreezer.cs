using UnityEngine;

//! A panel whose widgets (IInputFreezerWidget) stop taking clicks once an exclusive one was clicked,
//! until the panel is shown again.
public class InputFreezer : MonoBehaviour {
	//! True once an exclusive MenuButton started clearing the panel.
	public bool IsClearing { get; private set; }

	//! True once an exclusive BKButton or BackButton froze the panel.
	public bool IsPlayingTV { get; private set; }

	protected virtual void Awake()
	{
	}

	//! Shown again: takes input again and tells its widgets about itself.
	protected virtual void OnEnable()
	{
		// Reset each time the panel is shown, so a freeze lasts until the panel is disabled and
		// enabled again.
		IsClearing = false;
		IsPlayingTV = false;
		// Widgets are told again on each show, so ones added while the panel was hidden join it.
		RegisterWidgets(transform);
	}

	//! Exclusive BKButton/BackButton clicked: the panel's widgets ignore clicks until it is shown again.
	public void Freeze()
	{
		IsPlayingTV = true;
	}

	//! The next page finished appearing: a frozen panel that stayed shown (the menu's root) takes clicks again.
	public void Unfreeze()
	{
		IsPlayingTV = false;
	}

	//! Exclusive MenuButton clicked: the panel's widgets ignore clicks until it is shown again.
	public void ClearPanel()
	{
		IsClearing = true;
	}

	//! Tells every widget below a_parent (but not below another InputFreezer) that it belongs to this panel.
	private void RegisterWidgets(Transform a_parent)
	{
		foreach (MonoBehaviour behaviour in a_parent.GetComponents<MonoBehaviour>())
		{
			if (behaviour is IInputFreezerWidget)
				((IInputFreezerWidget)behaviour).SetPanel(this);
		}

		for (int i = 0; i < a_parent.childCount; i++)
		{
			Transform child = a_parent.GetChild(i);
			// A nested InputFreezer keeps its own widgets and registers them itself when it is
			// enabled.
			if (child.GetComponent<InputFreezer>() == null)
				RegisterWidgets(child);
		}
	}
}
