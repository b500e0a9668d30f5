using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pause panel management class.
/// </summary>
public class PausePanel : HUDPanel
{
#region public members
	/// <summary>
	/// Items to deactive when panel is displayed.
	/// </summary>
	public List<Camera> camerasToDeactive;
	
	/// <summary>
	/// The name of the layer to deactive when panel is displayed.
	/// </summary>
	public string layerToDeactive;
	
	/// <summary>
	/// The HUD camera.
	/// </summary>
	public Camera HUDCamera;
#endregion
	
#region internal members
	/// <summary>
	/// If true, preserve the disabling of the layer and the cameras registered in the PanelPanel.
	/// </summary>
	internal bool SuppressCameraCulling;
#endregion
	
#region Behaviour methods
	/// <summary>
	/// Called on object awake.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
	}
	
	/// <summary>
	/// Called when the object is enabled.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		
		// The layer is switched with XOR, so each OnEnable needs one OnDisable run with the same
		// SuppressCameraCulling value. An unpaired toggle leaves the layer in the wrong state.
		if(!SuppressCameraCulling)
		{
			// Pause camera management
			// Stop rendering layer
			HUDCamera.cullingMask ^= (1 << LayerMask.NameToLayer(layerToDeactive)); // set culling mask
			
			// Stop cameras
			foreach(Camera camera in camerasToDeactive)
			{
				camera.gameObject.SetActive(false);
			}
		}

		DebugMgr.Log("PausePanel : OnEnable");
	}
	
	void OnDisable()
	{
		// Undoes OnEnable's toggle and camera switch-off. It is skipped while
		// SuppressCameraCulling keeps them off for the buy panels.
		if(!SuppressCameraCulling)
		{
			HUDCamera.cullingMask ^= (1 << LayerMask.NameToLayer(layerToDeactive)); // set culling mask
			// Resume cameras
			foreach(Camera camera in camerasToDeactive)
			{
				camera.gameObject.SetActive(true);
			}
		}

		DebugMgr.Log("PausePanel : OnDisable");
	}
	
#endregion
}
