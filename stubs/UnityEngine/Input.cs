// Stand-in for the Unity engine (UnityEngine.dll): Input (keys, mouse, touches and device orientation as the host
// sets them with Host.SetKey/SetMouse/SetTouches; "Down"/"Up" hold for the first frame after the change) and Touch.
namespace UnityEngine
{
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Host.s_keysDown.Contains(key); }
		public static Touch[] touches { get { return (Touch[])Host.s_touches.Clone(); } }
		public static int touchCount { get { return Host.s_touches.Length; } }
		public static Touch GetTouch(int index) { return Host.s_touches[index]; }
		public static DeviceOrientation deviceOrientation { get { return Host.DeviceOrientation; } }
	}

	/// <summary>One finger on the screen (pixels, origin bottom-left); built by the host.</summary>
	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId; this.position = position; this.phase = phase;
			deltaPosition = Vector2.zero; deltaTime = 0f; tapCount = 1;
		}
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}
}
