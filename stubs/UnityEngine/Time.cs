// Stand-in for the Unity engine (UnityEngine.dll): Time (advanced by Host.Frame: game time scaled by timeScale,
// unscaled "real" time without a wall clock), Screen and SystemInfo (values the host sets).
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_time, s_realtime;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get { return (float)s_time; } }
		public static float realtimeSinceStartup { get { return (float)s_realtime; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
		public static int renderedFrameCount { get { return frameCount; } }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return Host.DeviceModel; } }
	}
}
