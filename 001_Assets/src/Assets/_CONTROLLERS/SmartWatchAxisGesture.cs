/*
 * Turns one axis of a connected watch's accelerometer into the gesture value, reading it through
 * the SmartWatchInput's Java bridge each time the gesture is evaluated.
 */
using UnityEngine;

internal class SmartWatchAxisGesture : MotionGesture {
    public GameCore.GestureAxis axis;

    protected SmartWatchInput WatchInput = null;

    /// <summary>
    /// Looks the input up in DeviceMgr.Inputs on first use; if that entry is not a SmartWatchInput
    /// the cast gives null, so the lookup is repeated on the next call.
    /// </summary>
    protected SmartWatchInput CachedWatchInput {
        get {
            if (WatchInput == null) {
                WatchInput = GameCore.ServiceLocator<GameCore.GameContext>.Instance.DeviceMgr.Inputs[GameCore.DeviceFeature.SmartWatch] as SmartWatchInput;
            }
            return WatchInput;
        }
    }

    protected override float EvaluateGesture() {
        

        float value = 0;
        // An axis other than X, Y or Z leaves the value at 0.
        switch (axis) {
            case GameCore.GestureAxis.X:
                value = this.GetXAxis();
                break;
            case GameCore.GestureAxis.Y:
                value = this.GetYAxis();
                break;
            case GameCore.GestureAxis.Z:
                value = this.GetZAxis();
                break;

        }
        return value;
    }
    
    protected float GetXAxis() {
        float axisvalue = 0;
        // Each getter returns 0 when there is no watch input or its bridge failed to load.
        if (CachedWatchInput != null) {
            if (CachedWatchInput.WatchBridge != null) {
                axisvalue = CachedWatchInput.WatchBridge.CallStatic<float>("GetAccelerometerX");
            }
        }
        return axisvalue;
    }
    protected float GetYAxis() {
        float axisvalue = 0;
        if (CachedWatchInput != null) {
            if (CachedWatchInput.WatchBridge != null) {
                axisvalue = CachedWatchInput.WatchBridge.CallStatic<float>("GetAccelerometerY");
            }
        }
        return axisvalue;
    }
    protected float GetZAxis() {
        float axisvalue = 0;
        if (CachedWatchInput != null) {
            if (CachedWatchInput.WatchBridge != null) {
                axisvalue = CachedWatchInput.WatchBridge.CallStatic<float>("GetAccelerometerZ");
            }
        }
        return axisvalue;
    }
}
