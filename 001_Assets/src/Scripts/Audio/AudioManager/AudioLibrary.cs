#define DEBUG_MGR
using UnityEngine;
using System.Collections.Generic;

namespace GameCore
{
	/// <summary>
	/// The game's sounds by name, read from Resources/Audio/AudioLibrary.txt.
	/// One sound a line: name;Category;clip:seconds[,clip:seconds...] ('#' starts a comment line).
	/// Clips are blank placeholders of the given length.
	/// </summary>
	internal class AudioLibrary
	{
		private const int SampleRate = 44100;

		private Dictionary<string, AudioData> m_fxs = new Dictionary<string, AudioData>();

		public AudioLibrary()
		{
			TextAsset library = (TextAsset)Resources.Load("Audio/AudioLibrary");
			if (library == null)
			{
				DebugMgr.LogError("Audio library not found: Resources/Audio/AudioLibrary.txt");
				return;
			}

			foreach (string line in library.text.Split('\n'))
			{
				// Trim also strips a trailing '\r'. Lines with fewer than three fields, blank
				// lines included, are skipped.
				string[] fields = line.Trim().Split(';');
				if (fields.Length < 3 || fields[0].StartsWith("#"))
					continue;

				List<AudioClip> clips = new List<AudioClip>();
				foreach (string clipDesc in fields[2].Split(','))
				{
					string[] clip = clipDesc.Split(':');
					// Invariant culture makes "0.5" read the same on any locale; 0.5 s gives 22050
					// mono samples. A clip without ':' or with a bad number throws and stops the
					// load.
					float seconds = float.Parse(clip[1], System.Globalization.CultureInfo.InvariantCulture);
					clips.Add(AudioClip.Create(clip[0].Trim(), (int)(seconds * SampleRate), 1, SampleRate, false));
				}
				// Enum.Parse is case-sensitive and throws on an unknown category name.
				AudioCategory category = (AudioCategory)System.Enum.Parse(typeof(AudioCategory), fields[1].Trim());
				// A repeated name replaces the earlier entry.
				m_fxs[fields[0].Trim()] = new AudioData(category, clips);
			}
		}

		/// <summary>
		/// Find a sound by name
		/// </summary>
		/// <param name="fxname">Name of the sound</param>
		/// <returns>Its data, or null when the library has no such sound</returns>
		internal AudioData GetFxs(string fxname)
		{
			AudioData data;
			if (fxname != null && m_fxs.TryGetValue(fxname, out data))
				return data;
			return null;
		}
	}
}
