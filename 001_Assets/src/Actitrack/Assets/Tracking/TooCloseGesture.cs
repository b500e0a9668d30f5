using UnityEngine;

/// <summary>
/// Done (1) while the player stands too close to the camera: the body fills too much of the image width
/// </summary>
internal class TooCloseGesture : MotionGesture
{
	/// <summary>
	/// Body width (part of the image width) above which the player is too close
	/// </summary>
	private const float MaxBodyWidth = 0.5f;

	protected override float EvaluateGesture()
	{
		// The result is only 0 or 1, so the tracker's 0.9 test passes exactly while the width is
		// above half.
		return MotionSkeleton.getWidth() > MaxBodyWidth ? 1f : 0f;
	}
}
