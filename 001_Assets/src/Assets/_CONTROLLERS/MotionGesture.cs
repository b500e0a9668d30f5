using UnityEngine;

/// <summary>
/// A gesture of a device (camera, touch screen, watch) read as a value, mostly 0..1.
/// The input manager evaluates it once a frame with Update().
/// </summary>
internal class MotionGesture {
	/// <summary>
	/// The value of the last evaluation
	/// </summary>
	protected float GestureValue;

	/// <summary>
	/// Evaluates the gesture for this frame
	/// </summary>
	internal void Update() {
		GestureValue = EvaluateGesture();
	}

	/// <summary>
	/// The value of the last evaluation
	/// </summary>
	internal float GetValue() {
		return GestureValue;
	}

	/// <summary>
	/// How far the gesture is done (1 = done)
	/// </summary>
	internal float IsGestureDone() {
		return GestureValue;
	}

	internal void Reset() {
		GestureValue = 0;
	}

	/// <summary>
	/// The value of the gesture now; a gesture without a device keeps its value
	/// </summary>
	protected virtual float EvaluateGesture() {
		return GestureValue;
	}
}
