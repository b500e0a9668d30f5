// Stand-in for the Unity engine (UnityEngine.dll): AudioClip (silent clip with a length), AudioSource that
// "plays" its clip for the clip's length (divided by |pitch|) on a clock made of Time.time minus the time
// AudioListener.pause was on (so Time.timeScale and the listener pause stop it), loop keeps playing;
// PlayOneShot overlaps; disabled/inactive sources do not play. AudioListener keeps volume and pause.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		AudioClip() { }

		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		/// <summary>Seconds: samples / frequency.</summary>
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		/// <summary>A blank clip of lengthSamples samples at frequency Hz (like Unity's AudioClip.Create).</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			if (lengthSamples < 0 || channels <= 0 || frequency <= 0) throw new ArgumentException("AudioClip.Create: bad length, channels or frequency");
			AudioClip c = new AudioClip();
			c.name = name; c.samples = lengthSamples; c.channels = channels; c.frequency = frequency;
			return c;
		}
	}

	public sealed class AudioListener : Behaviour
	{
		static bool s_pause;
		static float s_pauseStart, s_pausedTotal;

		public static float volume { get; set; } = 1f;

		/// <summary>While true every AudioSource stops advancing (and stays "playing").</summary>
		public static bool pause
		{
			get { return s_pause; }
			set
			{
				if (value == s_pause) return;
				if (value) s_pauseStart = Time.time; else s_pausedTotal += Time.time - s_pauseStart;
				s_pause = value;
			}
		}

		/// <summary>Audio clock: Time.time minus the time spent with the listener paused.</summary>
		internal static float Clock { get { return Time.time - s_pausedTotal - (s_pause ? Time.time - s_pauseStart : 0f); } }

		internal static void ResetState() { s_pause = false; s_pauseStart = 0f; s_pausedTotal = 0f; volume = 1f; }
	}

	public sealed class AudioSource : Behaviour
	{
		AudioClip m_clip;
		bool m_playing, m_paused;
		float m_pos, m_mark, m_volume = 1f, m_pitch = 1f;
		readonly List<float> m_oneShotsLeft = new List<float>();

		public AudioClip clip { get { return m_clip; } set { Sync(); m_clip = value; } }
		/// <summary>0..1 (clamped like Unity).</summary>
		public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_pitch; } set { Sync(); m_pitch = value; } }
		public bool loop { get; set; }

		public bool isPlaying
		{
			get
			{
				Sync();
				return (m_playing && !m_paused) || m_oneShotsLeft.Count > 0;
			}
		}

		bool CanPlay { get { return isActiveAndEnabled; } }

		public void Play()
		{
			if (!CanPlay) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			Sync();
			m_pos = 0f; m_mark = AudioListener.Clock; m_paused = false;
			m_playing = m_clip != null;
			Sync();
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			if (!CanPlay) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			Sync();
			if (clip.length > 0f) m_oneShotsLeft.Add(clip.length);
		}

		public void Stop() { Sync(); m_playing = false; m_paused = false; m_pos = 0f; m_oneShotsLeft.Clear(); }
		public void Pause() { Sync(); m_paused = true; }

		/// <summary>Advances the play position to the audio clock; ends (or loops) at the clip's end.</summary>
		void Sync()
		{
			float now = AudioListener.Clock;
			float dt = Math.Max(0f, now - m_mark) * Math.Abs(m_pitch);
			m_mark = now;
			if (!CanPlay) { m_playing = false; m_paused = false; m_pos = 0f; m_oneShotsLeft.Clear(); return; }
			for (int i = m_oneShotsLeft.Count - 1; i >= 0; i--)
			{
				m_oneShotsLeft[i] -= dt;
				if (m_oneShotsLeft[i] <= 0f) m_oneShotsLeft.RemoveAt(i);
			}
			if (!m_playing || m_paused) return;
			if (m_clip == null) { m_playing = false; m_pos = 0f; return; }
			m_pos += dt;
			float len = m_clip.length;
			if (m_pos >= len)
			{
				if (loop && len > 0f) m_pos %= len;
				else { m_playing = false; m_pos = 0f; }
			}
		}
	}
}
