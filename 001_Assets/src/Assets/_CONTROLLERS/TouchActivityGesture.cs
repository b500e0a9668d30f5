/*
 * Measures how busily the screen is tapped: each new touch is timestamped, touches older than
 * lifetime are dropped, and the remaining count is scaled against target.
 */
using UnityEngine;
using System.Collections.Generic;


internal class TouchActivityGesture : MotionGesture {
	[Tooltip("How long will a touch last. Higher is easier.")]
	public float lifetime = 0.3f;
	
	[Tooltip("The maximum simmultaneous touches that will be processed. Lower is harder.")]
	public int maxFingers = 2;
	
	[Tooltip("The touches count required to return 1 as value. Higher is harder.")]
	public int target = 6;
	
	LinkedList<float> touches = new LinkedList<float>();
	
	protected override float EvaluateGesture()
	{

		ExpireOldTouches();

		if(Input.touchCount > 0)
		{
			// Only the first maxFingers touches are checked, so with the default of 2 a third
			// simultaneous finger is ignored.
			for (int i = 0; i < Mathf.Min(Input.touchCount, maxFingers); i++)
			{
				if(Input.GetTouch(i).phase == TouchPhase.Began)
				{
					OnClick();
				}
			}
		}
		// With target 6 and three live touches the value is 0.5; six or more clamp to 1.
		return Mathf.Clamp01((float)touches.Count / (float)target);
		
	}
	
	internal void OnClick()
	{
		touches.AddLast(Time.time);
	}
	
	internal void ExpireOldTouches()
	{

		LinkedListNode<float> node = touches.First;
		
		float age = 0;
		if(node != null)
		{
			age = Time.time - node.Value;
		}
		
		// Timestamps are appended in time order, so removal from the front stops at the first
		// touch young enough to keep.
		while(node != null && age > lifetime)
		{
			touches.RemoveFirst();
			node = touches.First;
			if(node != null)
			{
				age = Time.time - node.Value;
			}
		}

	}

}
