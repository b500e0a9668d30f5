using UnityEngine;

/// <summary>
/// Base class of the HUD panels, describing which shared HUD elements they need.
/// </summary>
public class HUDPanel : InputFreezer
{
	/// <summary>
	/// Each flag says whether this panel needs a shared HUD element; all default to true.
	/// </summary>
	public bool needMenuButton = true;
	public bool needMuteButton = true;
	public bool needCameraPreview = true;
	public bool needOverlayFeedbacks = true;
	public bool needCommonPanel = true;

	/// <summary>
	/// Sound played when the panel is displayed.
	/// </summary>
	public string onEnableSound = string.Empty;
}
