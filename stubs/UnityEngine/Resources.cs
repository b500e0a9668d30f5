// Stand-in for the Unity engine (UnityEngine.dll): Resources, the assets that a build packs from the game's
// Resources folders (here the folder copied beside the build); a text file loads as a TextAsset.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>The asset at the path under Resources/, without its extension: a .txt file as a TextAsset; null when missing.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			// Other asset types give null, unlike Unity.
			return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
		}
	}

	public class TextAsset : Object
	{
		readonly string m_text;

		internal TextAsset(string text) { m_text = text; }

		public string text { get { return m_text; } }
	}
}
