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
		/// <summary>At the end of the frame: builds the scene beside the existing objects.</summary>
		public static void LoadLevelAdditive(string name) { Host.QueueLevel(name, true); }
		public static string loadedLevelName { get { return Host.s_loadedLevelName; } }
		public static bool isLoadingLevel { get { return Host.s_pendingLevels.Count > 0; } }
		public static string persistentDataPath { get { return Host.PersistentDataPath; } }
		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static NetworkReachability internetReachability { get { return Host.InternetReachability; } }
		/// <summary>Sets Host.QuitRequested (the host decides what to do).</summary>
		public static void Quit() { Host.QuitRequested = true; Debug.Log("Application.Quit"); }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Host.Write("Warning: " + message); }
		public static void LogError(object message) { Host.Write("Error: " + message); }
	}
}
