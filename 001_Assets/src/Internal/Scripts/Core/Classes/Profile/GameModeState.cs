using System;
using System.Collections.Generic;
using GameCore;

/// <summary>
/// The player's profile: language, bought products, cooldowns of the modes played without buying them,
/// and per game mode the character and the best score.
/// </summary>
internal class GameModeState : LanguageService
{
	/// <summary>
	/// One record per game mode name.
	/// </summary>
	internal Dictionary<string, ProfileRecord> byGameMode = new Dictionary<string, ProfileRecord>();

	/// <summary>
	/// Keeps the order of first purchase; SetBought keeps every id once.
	/// </summary>
	private List<string> m_purchases = new List<string>();

	// End of the cooldown of each mode (UTC)
	private Dictionary<string, DateTime> m_cooldownEnds = new Dictionary<string, DateTime>();

	/// <summary>
	/// A fresh record for each given mode; Load adds records for saved modes missing from this
	/// list.
	/// </summary>
	internal GameModeState(string[] modeNames)
	{
		foreach (string name in modeNames)
		{
			byGameMode[name] = new ProfileRecord();
		}
	}

	#region purchases
	/// <summary>
	/// Records a product the store reported bought.
	/// </summary>
	internal void SetBought(string productId)
	{
		if (!m_purchases.Contains(productId))
		{
			m_purchases.Add(productId);
		}
	}

	/// <summary>
	/// Whether every package of the store has been bought.
	/// </summary>
	internal bool IsBought()
	{
		Dictionary<string, StorePackage> packages = ServiceLocator<StoreServices>.Instance.Packages;
		// With no package, the whole game counts as not bought.
		if (packages.Count == 0)
		{
			return false;
		}
		foreach (KeyValuePair<string, StorePackage> package in packages)
		{
			if (!m_purchases.Contains(package.Value.StoreProductID))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Whether the product (or mode) is owned: bought alone or with everything.
	/// </summary>
	internal bool IsBought(string name)
	{
		// name is compared with the recorded product ids, so it is owned alone only when it
		// matches one exactly.
		return IsBought() || m_purchases.Contains(name);
	}
	#endregion

	#region cooldown
	/// <summary>
	/// Locks the mode for the given time from now.
	/// </summary>
	internal void SaveCooldown(string modeName, double days, double hours, double minutes, double seconds)
	{
		// E.g. (0, 1, 30, 0) locks for 1 h 30 min. A span beyond TimeSpan's range throws.
		TimeSpan span = TimeSpan.FromDays(days) + TimeSpan.FromHours(hours) + TimeSpan.FromMinutes(minutes) + TimeSpan.FromSeconds(seconds);
		// Kept in UTC, so a change of time zone does not move the end.
		m_cooldownEnds[modeName] = DateTime.UtcNow + span;
	}

	/// <summary>
	/// Time before the mode can be played again (zero when it is not locked).
	/// </summary>
	internal TimeSpan GetCooldownLeft(string modeName)
	{
		DateTime end;
		// A mode never locked and one whose end has passed both give zero; passed ends stay in the
		// dictionary and are still saved.
		if (!m_cooldownEnds.TryGetValue(modeName, out end) || end <= DateTime.UtcNow)
		{
			return TimeSpan.Zero;
		}
		return end - DateTime.UtcNow;
	}

	/// <summary>
	/// Whether playing the mode starts a cooldown: it is not bought and not already locked.
	/// </summary>
	internal bool IsCooldownAvailable(string modeName)
	{
		// A bought mode never starts a cooldown.
		return !IsBought(modeName) && GetCooldownLeft(modeName) == TimeSpan.Zero;
	}

	/// <summary>
	/// Whether some mode is locked by its cooldown.
	/// </summary>
	internal bool IsCooldownActive()
	{
		foreach (string modeName in m_cooldownEnds.Keys)
		{
			if (GetCooldownLeft(modeName) > TimeSpan.Zero)
			{
				return true;
			}
		}
		return false;
	}
	#endregion

	#region serialization methods
	/// <summary>
	/// Reads the tags in the exact order Save writes them; the reader only moves forward, so both
	/// sides must change together.
	/// </summary>
	internal void Load(TinyXmlReader reader)
	{
		reader.ExpectOpenTag("Profile");
		reader.ReadStringTag("Language", out language);

		int count;
		// If the count tag does not match, count is 0 and the section's loop is skipped.
		reader.ReadIntTag("Purchases", out count);
		for (int i = 0; i < count; i++)
		{
			string productId;
			// A Product tag that does not match is not recorded.
			if (reader.ReadStringTag("Product", out productId))
			{
				SetBought(productId);
			}
		}

		reader.ReadIntTag("Cooldowns", out count);
		for (int i = 0; i < count; i++)
		{
			string modeName;
			reader.ReadStringTag("Mode", out modeName);
			SerializableDateTime end = new SerializableDateTime();
			end.Load(reader);
			// A mode saved twice keeps the later end.
			m_cooldownEnds[modeName] = SerializableDateTime.ToDateTime(end);
		}

		reader.ReadIntTag("Records", out count);
		for (int i = 0; i < count; i++)
		{
			string modeName;
			reader.ReadStringTag("Mode", out modeName);
			ProfileRecord record = new ProfileRecord();
			int value;
			reader.ReadIntTag("Gender", out value);
			// The int is cast as it is, with no range check.
			record.gender = (EGender)value;
			string score;
			reader.ReadStringTag("Score", out score);
			reader.ReadIntTag("Medal", out value);
			// The score stays text; ScoreEntry parses it only for display.
			record.bestScore = new ScoreEntry(score, value);
			LoadLook(reader, "Male", record.maleLook);
			LoadLook(reader, "Female", record.femaleLook);
			// Replaces the constructor's record; ProfileManager attaches the face masks after
			// this.
			byGameMode[modeName] = record;
		}
		reader.ExpectCloseTag("Profile");
	}

	internal void Save(TinyXmlWriter writer)
	{
		writer.WriteOpenTag("Profile");
		writer.WriteStringElement("Language", language);

		// Each count precedes its items, so Load knows how many to read.
		writer.WriteIntElement("Purchases", m_purchases.Count);
		foreach (string productId in m_purchases)
		{
			writer.WriteStringElement("Product", productId);
		}

		writer.WriteIntElement("Cooldowns", m_cooldownEnds.Count);
		foreach (KeyValuePair<string, DateTime> cooldown in m_cooldownEnds)
		{
			writer.WriteStringElement("Mode", cooldown.Key);
			new SerializableDateTime(cooldown.Value).Save(writer);
		}

		writer.WriteIntElement("Records", byGameMode.Count);
		foreach (KeyValuePair<string, ProfileRecord> record in byGameMode)
		{
			writer.WriteStringElement("Mode", record.Key);
			writer.WriteIntElement("Gender", (int)record.Value.gender);
			writer.WriteStringElement("Score", record.Value.bestScore.m_scoreStr);
			writer.WriteIntElement("Medal", record.Value.bestScore.medal);
			SaveLook(writer, "Male", record.Value.maleLook);
			SaveLook(writer, "Female", record.Value.femaleLook);
		}
		writer.WriteCloseTag("Profile");
	}

	private static void LoadLook(TinyXmlReader reader, string prefix, CharacterLook look)
	{
		// Tag names are prefix + field, e.g. "MaleSkin".
		reader.ReadFloatTag(prefix + "Skin", out look.skin);
		reader.ReadFloatTag(prefix + "Top", out look.top);
		reader.ReadBoolTag(prefix + "Store", out look.m_storeOption);
	}

	private static void SaveLook(TinyXmlWriter writer, string prefix, CharacterLook look)
	{
		writer.WriteFloatElement(prefix + "Skin", look.skin);
		writer.WriteFloatElement(prefix + "Top", look.top);
		writer.WriteBoolElement(prefix + "Store", look.m_storeOption);
	}
	#endregion
}
