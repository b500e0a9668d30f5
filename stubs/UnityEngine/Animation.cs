// Stand-in for the Unity engine (UnityEngine.dll): Animator keeping its parameters and the state last
// Played/triggered (a trigger moves to the state named like the trigger), whose normalizedTime advances with
// Time.time * speed over a state length (1 s unless the host sets one: SetStateLength); AnimatorStateInfo;
// Animation that "plays" for clipLength seconds. No skeletal animation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int m_hash;
		internal float m_norm, m_length, m_speed;

		public int nameHash { get { return m_hash; } }
		public float normalizedTime { get { return m_norm; } }
	}

	public class Animator : Behaviour
	{
		Dictionary<string, object> m_params = new Dictionary<string, object>();
		Dictionary<int, float> m_lengths = new Dictionary<int, float>();
		int m_owner;   // a clone (Object.Instantiate copies fields) gets its own dictionaries on first use
		int m_state;
		string m_stateName = "";
		float m_norm, m_mark = float.NaN, m_speed = 1f;

		public float speed { get { return m_speed; } set { Sync(); m_speed = value; } }
		/// <summary>Stand-in: name of the state last Played or triggered (empty before any; null after Play by hash).</summary>
		public string currentStateName { get { return m_stateName; } }

		/// <summary>Unity's hash of a state or parameter name (CRC-32 of the string).</summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (char ch in name ?? "")
			{
				crc ^= (byte)ch;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			return (int)~crc;
		}

		public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); m_stateName = stateName; }
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			Sync();
			bool same = stateNameHash == m_state;
			m_state = stateNameHash; m_stateName = null;
			if (!float.IsInfinity(normalizedTime)) m_norm = normalizedTime;
			else if (!same) m_norm = 0f;
		}

		public void SetTrigger(string name) { Own(); m_params[name] = true; Play(name, -1, 0f); }
		public void SetFloat(string name, float value) { Own(); m_params[name] = value; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Sync();
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_hash = m_state; info.m_norm = m_norm; info.m_length = StateLength; info.m_speed = m_speed;
			return info;
		}

		void Own()
		{
			if (m_owner == GetInstanceID()) return;
			m_params = new Dictionary<string, object>(m_params); m_lengths = new Dictionary<int, float>(m_lengths); m_owner = GetInstanceID();
		}

		float StateLength { get { Own(); float l; return m_lengths.TryGetValue(m_state, out l) && l > 0f ? l : 1f; } }

		/// <summary>Advances normalizedTime by the scaled time passed while enabled and active.</summary>
		void Sync()
		{
			float now = Time.time;
			if (!float.IsNaN(m_mark) && isActiveAndEnabled)
				m_norm += (now - m_mark) * m_speed / StateLength;
			m_mark = now;
		}
	}

	public sealed class Animation : Behaviour
	{
		bool m_playing;
		float m_start;

		/// <summary>Host: seconds an animation plays (default 1).</summary>
		public float clipLength { get; set; } = 1f;

		public bool isPlaying { get { return m_playing && isActiveAndEnabled && Time.time - m_start < clipLength; } }
	}
}
