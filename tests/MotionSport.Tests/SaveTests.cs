/*
 * Writes small XML-style save documents with TinyXmlWriter and reads them back tag by tag with
 * TinyXmlReader, both from an in-memory string and from a file under the persistent data path. The
 * profile test sets values across the GameModeState, saves them, restarts the GameContext and
 * checks that every value came back from the save.
 */
using System;
using GameCore;
using UnityEngine;
using Xunit;

public class SaveTests
{
	public SaveTests()
	{
		TestWorld.Reset();
	}

	/// <summary>
	/// Builds the same five-element Options document on each call and returns the writer's Output
	/// string. The reader takes that string back with the same true flag.
	/// </summary>
	static string Write(bool compressed)
	{
		TinyXmlWriter writer = new TinyXmlWriter(null, true);
		writer.WriteOpenTag("Options");
		writer.WriteStringElement("Name", "Ski");
		writer.WriteIntElement("Count", 42);
		writer.WriteFloatElement("Volume", 0.5f);
		writer.WriteBoolElement("Muted", true);
		writer.WriteCloseTag("Options");
		writer.Flush(compressed);
		return writer.Output;
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void SaveFile_ReadsBackTagByTag(bool compressed)
	{
		string output = Write(compressed);
		// Only the compressed output, once decoded, starts with the "[CPR]" marker, so the reader
		// must recognise both forms from the text itself.
		Assert.Equal(compressed, XmlTextCodec.Decode(output).StartsWith("[CPR]"));

		TinyXmlReader reader = new TinyXmlReader(output, true);
		string name; int count; float volume; bool muted;
		Assert.True(reader.ExpectOpenTag("Options"));
		Assert.True(reader.ReadStringTag("Name", out name));
		Assert.True(reader.ReadIntTag("Count", out count));
		Assert.True(reader.ReadFloatTag("Volume", out volume));
		Assert.True(reader.ReadBoolTag("Muted", out muted));
		Assert.True(reader.ExpectCloseTag("Options"));
		Assert.Equal("Ski", name);
		Assert.Equal(42, count);
		Assert.Equal(0.5f, volume);
		Assert.True(muted);
	}

	[Fact]
	public void SaveFile_MissingTagIsReportedAndReadEmptyThenTheNextTagStillReads()
	{
		TinyXmlReader reader = new TinyXmlReader(Write(false), true);
		string missing; int count;
		reader.ExpectOpenTag("Options");
		// A missing tag returns false and yields an empty string without moving the read position,
		// which is why Name still reads next.
		Assert.False(reader.ReadStringTag("Title", out missing));
		Assert.Equal(string.Empty, missing);
		Assert.True(reader.ReadStringTag("Name", out missing));
		Assert.True(reader.ReadIntTag("Count", out count));
		Assert.Equal(42, count);
	}

	// SerializableDateTime goes through the profile's cooldowns (Profile_SavedThenLoadedBack).
	[Fact]
	public void SerializableTimeSpan_RoundTrip()
	{
		string path = Application.persistentDataPath + "/Span.sav";
		TinyXmlWriter writer = new TinyXmlWriter(path, false);
		new SerializableTimeSpan(new TimeSpan(1, 5, 4, 3)).Save(writer);   // a day and more
		writer.Flush(false);

		SerializableTimeSpan span = new SerializableTimeSpan();
		span.Load(new TinyXmlReader(path, false));
		// The span has a nonzero day part, so a save that kept only hours, minutes and seconds
		// would fail this comparison.
		Assert.Equal(new TimeSpan(1, 5, 4, 3), SerializableTimeSpan.ToTimeSpan(span));
	}

	[Fact]
	public void Profile_SavedThenLoadedBack()
	{
		ProfileManager profile = ServiceLocator<GameContext>.Instance.Profile;
		GameModeState state = profile.GetGameModeState();
		state.SetLanguage("French");
		state.SetBought("com.selmelix.motionsport.fullgame");
		// Gives a cooldown that the check after reload expects to last more than 59 minutes.
		state.SaveCooldown("SkiGameMode", 0d, 1d, 0d, 0d);
		ProfileRecord ski = state.byGameMode["SkiGameMode"];
		ski.gender = EGender.Female;
		ski.bestScore = new ScoreEntry("512", 2);
		ski.femaleLook.skin = 0.25f;
		Texture2D snapshot = new Texture2D(2, 1);
		snapshot.SetPixels32(new[] { new Color32(1, 2, 3, 4), new Color32(5, 6, 7, 8) });
		// The facemask is a 2x1 texture whose second pixel has alpha 8, checked after reload. The
		// male look gets none and must stay without one.
		ski.femaleLook.ForceSave(snapshot);
		profile.Save();

		// State and record are fetched again after Start so that the checks read the loaded
		// values, not the objects edited above.
		ServiceLocator<GameContext>.Instance.Start();
		state = profile.GetGameModeState();
		ski = state.byGameMode["SkiGameMode"];
		Assert.Equal("French", Localization.language);
		Assert.True(state.IsBought());
		Assert.True(state.GetCooldownLeft("SkiGameMode") > TimeSpan.FromMinutes(59));
		Assert.Equal(EGender.Female, ski.gender);
		Assert.Equal("512", ski.bestScore.m_scoreStr);
		Assert.Equal("MotionSport_hud_trophee_argent", ski.bestScore.GetMedalSpriteName());
		Assert.Equal(0.25f, ski.femaleLook.skin);
		Assert.True(ski.femaleLook.hasFacemask);
		Assert.False(ski.maleLook.hasFacemask);
		Assert.Equal(8, ski.femaleLook.facemask.GetPixels32()[1].a);
	}
}
