// Stand-in for the Unity engine (UnityEngine.dll): Application (levels are scene builders registered with
// Host.RegisterScene, loaded at the end of the frame; platform/paths/reachability from Host) and Debug
// (writes to the console and keeps every line in Host.Log).
using System;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>At the end of the frame: destroys every root object not marked DontDestroyOnLoad, then builds the scene.</summary>
		public static void LoadLevel(string name) { Host.QueueLevel(name, false); }
		public static void LoadLevel(int index) { Host.QueueLevel(Host.SceneName(index), false); }
		/// <summary>At the end of the frame: builds the scene beside the existing objects.</summary>
		public static void LoadLevelAdditive(string name) { Host.QueueLevel(name, true); }
		public static void LoadLevelAdditive(int index) { Host.QueueLevel(Host.SceneName(index), true); }
		public static string loadedLevelName { get { return Host.s_loadedLevelName; } }
		public static int loadedLevel { get { return Host.s_sceneOrder.IndexOf(Host.s_loadedLevelName); } }
		public static int levelCount { get { return Host.s_sceneOrder.Count; } }
		public static bool isLoadingLevel { get { return Host.s_pendingLevels.Count > 0; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static string persistentDataPath { get { return Host.PersistentDataPath; } }
		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static NetworkReachability internetReachability { get { return Host.InternetReachability; } }
		/// <summary>Sets Host.QuitRequested (the host decides what to do).</summary>
		public static void Quit() { Host.QuitRequested = true; Debug.Log("Application.Quit"); }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Write(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Host.Write("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Host.Write("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Host.Write("Exception: " + exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
	}
}
