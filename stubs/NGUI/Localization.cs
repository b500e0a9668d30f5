// Stand-in for the NGUI UI kit (Tasharen): Localization (static key -> text per language) and UILocalize.
// Reads the game's own files Resources/Localization/<Language>.txt beside the running assembly:
// one "KEY = value" a line, blank lines and lines starting with // ignored, "\n" in a value is a new line.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Localization
{
	static string mLanguage;
	static string[] mKnown;
	static Dictionary<string, string> mDict = new Dictionary<string, string>();
	internal static readonly List<UILocalize> Active = new List<UILocalize>();

	static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources", "Localization"); } }

	/// <summary>Languages that have a file (file names without extension, sorted).</summary>
	public static string[] knownLanguages
	{
		get
		{
			if (mKnown == null)
			{
				var names = new List<string>();
				if (Directory.Exists(Folder))
					foreach (string f in Directory.GetFiles(Folder, "*.txt")) names.Add(Path.GetFileNameWithoutExtension(f));
				names.Sort(StringComparer.Ordinal);
				mKnown = names.ToArray();
			}
			return mKnown;
		}
	}

	/// <summary>Current language ("English" by default). Setting an unknown language keeps the current one.</summary>
	public static string language
	{
		get
		{
			if (mLanguage == null) Load("English");
			return mLanguage;
		}
		set
		{
			if (mLanguage == null) Load("English");
			if (string.IsNullOrEmpty(value) || value == mLanguage) return;
			foreach (string known in knownLanguages)
			{
				if (string.Equals(known, value, StringComparison.OrdinalIgnoreCase))
				{
					Load(known);
					for (int i = Active.Count - 1; i >= 0; --i)
					{
						if (Active[i] == null) Active.RemoveAt(i);
						else Active[i].OnLocalize();
					}
					return;
				}
			}
		}
	}

	/// <summary>Text of the key in the current language; the key itself when missing.</summary>
	public static string Get(string key)
	{
		if (mLanguage == null) Load("English");
		string val;
		if (key != null && mDict.TryGetValue(key, out val)) return val;
		return key;
	}

	static void Load(string lang)
	{
		mLanguage = lang;
		mDict = new Dictionary<string, string>();
		string path = Path.Combine(Folder, lang + ".txt");
		if (!File.Exists(path)) return;
		foreach (string raw in File.ReadAllLines(path))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			mDict[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
	}
}

/// <summary>Puts the localised text of its key on the UILabel (or the sprite name on the UISprite) of its object.</summary>
public class UILocalize : MonoBehaviour
{
	string mKey;
	bool mStarted;

	public string key
	{
		get { return mKey; }
		set { mKey = value; if (mStarted) OnLocalize(); }
	}

	protected virtual void OnEnable()
	{
		if (!Localization.Active.Contains(this)) Localization.Active.Add(this);
		if (mStarted) OnLocalize();
	}

	protected virtual void OnDisable() { Localization.Active.Remove(this); }

	protected virtual void Start()
	{
		mStarted = true;
		OnLocalize();
	}

	internal void OnLocalize()
	{
		UILabel lbl = GetComponent<UILabel>();
		if (string.IsNullOrEmpty(mKey) && lbl != null) mKey = lbl.text;
		if (string.IsNullOrEmpty(mKey)) return;
		string val = Localization.Get(mKey);
		if (lbl != null) { lbl.text = val; return; }
		UISprite sp = GetComponent<UISprite>();
		if (sp != null) sp.spriteName = val;
	}
}
