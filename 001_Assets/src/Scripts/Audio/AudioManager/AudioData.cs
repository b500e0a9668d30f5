using UnityEngine;
using System.Collections.Generic;

namespace GameCore
{
	/// <summary>
	/// An entry of the audio library: the clips of one sound and its category
	/// </summary>
	internal class AudioData
	{
		/// <summary>
		/// Category of the sound (volume setting used for it)
		/// </summary>
		internal AudioCategory clipCategory;

		private List<AudioClip> m_clips = new List<AudioClip>();

		internal AudioData(AudioCategory category, List<AudioClip> clips)
		{
			clipCategory = category;
			m_clips = clips;
		}

		/// <summary>
		/// Number of clips of the sound
		/// </summary>
		internal int GetClipCount()
		{
			return m_clips.Count;
		}

		/// <summary>
		/// A clip of the sound, picked at random when there are several
		/// </summary>
		internal AudioClip GetClip()
		{
			if (m_clips.Count == 0)
				return null;
			return m_clips[Random.Range(0, m_clips.Count)];
		}
	}
}
