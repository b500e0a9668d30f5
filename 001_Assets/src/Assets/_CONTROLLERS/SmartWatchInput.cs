/*
 * Treats the watch as an input source: activating it loads a Java bridge class and keeps the
 * screen awake, and deactivating it hands sleep back to the system.
 */
using UnityEngine;

internal class SmartWatchInput : AInputType {
    internal AndroidJavaClass WatchBridge;

    internal override GameCore.DeviceFeature InputKind {
        get {
            return GameCore.DeviceFeature.SmartWatch;
        }
    }
	
    protected override void Activate() {
		base.Activate ();
        // The two bridge classes are tried in turn; if neither loads, WatchBridge stays null and
        // IsWatchConnected returns false.
        try {
            WatchBridge = new AndroidJavaClass("com.selmelix.smartwatch2.SW2Control");
        } catch {
            try {
                WatchBridge = new AndroidJavaClass("com.selmelix.androidwearsensors.HandHeld");
            } catch {
                WatchBridge = null;
            }
        }

        //! Disable screen dimming.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    protected override void Deactivate() {
		base.Deactivate ();

        //! enable screen dimming
        if (!GameCore.ServiceLocator<GameCore.GameContext>.Instance.DeviceMgr.KeepScreenAwake) {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    internal bool IsWatchConnected() {
        if (WatchBridge != null) {
            return WatchBridge.CallStatic<bool>("IsWatchConnected");
        }
        return false;
    }
}
