/*
 * Returns the mean y of all touches as a fraction of screen height, or GestureValue unchanged when
 * nothing touches.
 */
using UnityEngine;

internal class TouchVerticalGesture : MotionGesture {

	protected override float EvaluateGesture()
	{
		float pointSum = GestureValue;
		if(Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				pointSum += Input.GetTouch(i).position.y;
			}
			
			pointSum = (pointSum - GestureValue) / Input.touchCount / Screen.height;
		}
		return pointSum;
	}
}
