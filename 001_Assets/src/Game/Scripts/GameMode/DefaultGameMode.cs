/*
 * A game mode with id 1. When it leaves, it asks the device manager to detect cameras if the
 * camera feature is enabled.
 */
using UnityEngine;
using GameCore;

public class DefaultGameMode
	: GameMode
{
	#region abstract

	internal override int ModeId
	{
		get { return 1; }
	}

	#endregion

	internal override void LeaveMode()
	{
		base.LeaveMode();

        if (ServiceLocator<GameContext>.Instance.DeviceMgr.IsFeatureEnabled(DeviceFeature.Camera))
        {
            ServiceLocator<GameContext>.Instance.DeviceMgr.DetectCameras();
        }
	}
}
