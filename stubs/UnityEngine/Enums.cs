// Stand-in for the Unity engine (UnityEngine.dll): the small enums and constant classes the game uses (Unity's values).
namespace UnityEngine
{
	public enum KeyCode
	{
		Return = 13, Escape = 27, Space = 32,
		KeypadEnter = 271
	}

	public enum TouchPhase { Began, Stationary = 2 }

	public enum RuntimePlatform
	{
		OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11
	}

	public enum DeviceOrientation { LandscapeLeft = 3, LandscapeRight }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	/// <summary>Values for Screen.sleepTimeout.</summary>
	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
