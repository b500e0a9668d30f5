using System.Diagnostics;

/// <summary>
/// Categories of the debug messages.
/// </summary>
internal enum EDbgCategory
{
	GAMESTATE,
	MOTION,
	ANNOTATION,
	GUI
}

/// <summary>
/// The game's debug log. Calls are kept only in the files that define DEBUG_MGR; they write to the engine console.
/// </summary>
internal class DebugMgr : GameCore.ServiceLocator<DebugMgr>
{
	/// <summary>
	/// Conditional: each call, together with its argument expressions, is removed from files that
	/// do not define DEBUG_MGR.
	/// </summary>
	[Conditional("DEBUG_MGR")]
	internal static void Log(object message)
	{
		UnityEngine.Debug.Log(message);
	}

	[Conditional("DEBUG_MGR")]
	internal static void Log(object message, EDbgCategory category)
	{
		// For example, category GUI and message "x" print "[GUI] x".
		UnityEngine.Debug.Log("[" + category + "] " + message);
	}

	[Conditional("DEBUG_MGR")]
	internal static void LogWarning(object message)
	{
		UnityEngine.Debug.LogWarning(message);
	}

	[Conditional("DEBUG_MGR")]
	internal static void LogError(object message)
	{
		UnityEngine.Debug.LogError(message);
	}
}
