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
		public int fullPathHash { get { return m_hash; } }
		public int shortNameHash { get { return m_hash; } }
		public float normalizedTime { get { return m_norm; } }
		public float length { get { return m_length; } }
		public float speed { get { return m_speed; } }
		public bool IsName(string name) { return Animator.StringToHash(name) == m_hash; }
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

		/// <summary>Host: length in seconds of a state (default 1).</summary>
		public void SetStateLength(string stateName, float seconds) { Sync(); Own(); m_lengths[StringToHash(stateName)] = seconds; }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); m_stateName = stateName; }
		public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			Sync();
			bool same = stateNameHash == m_state;
			m_state = stateNameHash; m_stateName = null;
			if (!float.IsInfinity(normalizedTime)) m_norm = normalizedTime;
			else if (!same) m_norm = 0f;
		}
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName, -1, 0f); }

		public void SetTrigger(string name) { Own(); m_params[name] = true; Play(name, -1, 0f); }
		public void ResetTrigger(string name) { Own(); m_params[name] = false; }
		public void SetBool(string name, bool value) { Own(); m_params[name] = value; }
		public bool GetBool(string name) { Own(); object v; return m_params.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetFloat(string name, float value) { Own(); m_params[name] = value; }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { Own(); m_params[name] = value; }
		public float GetFloat(string name) { Own(); object v; return m_params.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public void SetInteger(string name, int value) { Own(); m_params[name] = value; }
		public int GetInteger(string name) { Own(); object v; return m_params.TryGetValue(name, out v) && v is int ? (int)v : 0; }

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
		string m_clip;

		/// <summary>Host: seconds an animation plays (default 1).</summary>
		public float clipLength { get; set; } = 1f;
		public bool playAutomatically { get; set; } = true;

		public bool isPlaying { get { return m_playing && isActiveAndEnabled && Time.time - m_start < clipLength; } }
		public bool IsPlaying(string name) { return isPlaying && m_clip == name; }

		public bool Play() { return Play(null); }
		public bool Play(string animation) { m_playing = true; m_start = Time.time; m_clip = animation; return true; }
		public void Stop() { m_playing = false; }
	}
}
