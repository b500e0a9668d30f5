// Stand-in for the Unity engine (UnityEngine.dll): AndroidJavaObject/AndroidJavaClass answered by small C#
// stand-ins of the Java classes the game names: com.selmelix.bfnetworkstatus.NetworkUtils (CanReachInternet
// from Host.InternetReachability) and the two smart-watch bridges com.selmelix.smartwatch2.SW2Control and
// com.selmelix.androidwearsensors.HandHeld (IsWatchConnected, GetAccelerometerX/Y/Z from AndroidJavaHost).
// Any other class name throws AndroidJavaException, as on a device without that class.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	/// <summary>Host side of the Java stand-ins: watch state and which Java classes the device has.</summary>
	public static class AndroidJavaHost
	{
		public const string NetworkUtils = "com.selmelix.bfnetworkstatus.NetworkUtils";
		public const string SW2Control = "com.selmelix.smartwatch2.SW2Control";
		public const string HandHeld = "com.selmelix.androidwearsensors.HandHeld";

		static readonly HashSet<string> s_missing = new HashSet<string>();

		/// <summary>What the watch bridges answer to IsWatchConnected (default false).</summary>
		public static bool WatchConnected { get; set; }
		public static float WatchX { get; private set; }
		public static float WatchY { get; private set; }
		public static float WatchZ { get; private set; }
		/// <summary>Name of the last watch bridge class the game opened (null when none yet).</summary>
		public static string ActiveWatchBridge { get; internal set; }

		/// <summary>Accelerometer values the watch bridges answer to GetAccelerometerX/Y/Z.</summary>
		public static void SetWatchAxes(float x, float y, float z) { WatchX = x; WatchY = y; WatchZ = z; }
		/// <summary>Present (default) or absent Java class: an absent one throws in new AndroidJavaClass(name).</summary>
		public static void SetClassPresent(string className, bool present) { if (present) s_missing.Remove(className); else s_missing.Add(className); }

		internal static bool IsKnown(string className)
		{
			return !s_missing.Contains(className) && (className == NetworkUtils || className == SW2Control || className == HandHeld);
		}

		internal static object CallStatic(string className, string method)
		{
			if (className == NetworkUtils)
			{
				if (method == "CanReachInternet") return Host.InternetReachability != NetworkReachability.NotReachable;
			}
			else
			{
				switch (method)
				{
					case "IsWatchConnected": return WatchConnected;
					case "GetAccelerometerX": return WatchX;
					case "GetAccelerometerY": return WatchY;
					case "GetAccelerometerZ": return WatchZ;
				}
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: no static method " + method + " in class " + className);
		}

		/// <summary>Back to defaults: every class present, watch not connected, axes 0.</summary>
		public static void Reset()
		{
			s_missing.Clear(); WatchConnected = false; SetWatchAxes(0f, 0f, 0f); ActiveWatchBridge = null;
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		protected readonly string m_className;

		public AndroidJavaObject(string className, params object[] args)
		{
			if (!AndroidJavaHost.IsKnown(className))
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			m_className = className;
			if (className != AndroidJavaHost.NetworkUtils) AndroidJavaHost.ActiveWatchBridge = className;
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			object r = AndroidJavaHost.CallStatic(m_className, methodName);
			return r is ReturnType ? (ReturnType)r : (ReturnType)Convert.ChangeType(r, typeof(ReturnType));
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
