#define DEBUG_MGR
using UnityEngine;

/// <summary>
/// One play of a game mode: which mode and since when.
/// </summary>
internal class ModeSession
{
	private string m_modeName;
	private float m_startTime;

	internal ModeSession(string name)
	{
		m_modeName = name;
	}

	/// <summary>
	/// Starts the session now.
	/// </summary>
	internal void Initialize()
	{
		m_startTime = Time.time;
		DebugMgr.Log("Mode session " + m_modeName + " started at " + m_startTime);
	}
}
