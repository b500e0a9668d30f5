// Stand-in for the Unity engine (UnityEngine.dll): MonoBehaviour (game scripts) with coroutines and Invoke run by
// the host's frame loop; Coroutine, YieldInstruction, WaitForSeconds (game time, scaled by Time.timeScale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine now up to its first yield; then the frame loop resumes it after Update
		/// (yield null: next frame; WaitForSeconds; another Coroutine: when that one ends; IEnumerator: nested).</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator e = Host.CallByName(this, methodName, value, value != null) as IEnumerator;
			if (e == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Host.StartCoroutine(this, e, methodName);
		}

		/// <summary>Calls the parameterless method `methodName` after `time` seconds of game time.</summary>
		public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1f); }
	}

	public class YieldInstruction { }

	/// <summary>Handle of a running coroutine; `yield return` it to wait for its end.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_name;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		internal double m_resumeAt;
		internal Coroutine m_waitFor;
		internal int m_lastStepFrame = -1;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
}
