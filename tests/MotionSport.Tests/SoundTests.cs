/*
 * Tests the sound manager reached through GameContext, with a ticker object that updates the
 * context each frame. That update lets sounds end, loops pick their next clip and fades advance as
 * Host frames run. Sources come from a pool of ten. Each play returns a source id, or -1 when it
 * cannot play, and the id is used to look up, move and stop that source.
 */
using System.Collections.Generic;
using System.IO;
using GameCore;
using UnityEngine;
using Xunit;

public class SoundTests
{
	static OptionAudioManager Sound { get { return ServiceLocator<GameContext>.Instance.SoundManager; } }

	public SoundTests()
	{
		TestWorld.Reset();
		new GameObject("Ticker").AddComponent<ContextTicker>();
	}

	[Fact]
	public void PlayOnce_PlaysTheLibraryClipForItsLength()
	{
		// The two checks place the clip's end between frame 12 and frame 18.
		int id = Sound.PlayOnce("SFX_Go");             // 0.5 s
		AudioSource source = Sound.GetSource(id);
		Assert.Equal("sfx_go", source.clip.name);
		Assert.True(source.isPlaying);
		Host.Frames(12);
		Assert.True(source.isPlaying);
		Host.Frames(6);
		Assert.False(source.isPlaying);
		Assert.Equal(-1, Sound.PlayOnce("SFX_Unknown"));
		// An unknown name fails the same way for both play calls, and no source is taken.
		Assert.Equal(-1, Sound.PlaySoundOn("SFX_Unknown", false, new GameObject("Ball")));
		Sound.StopAll();                               // nothing kept for the sound that did not play
	}

	// The volumes saved in Options.sav apply to the sounds of their category; a source moves alone.
	[Fact]
	public void Volumes_FromOptionsApplyToNewSoundsAndASourceMovesAlone()
	{
		BaseOptionData options = new BaseOptionData();
		options.Volume[(int)AudioCategory.Sfx] = 0.5f;
		TinyXmlWriter writer = new TinyXmlWriter(Path.Combine(Host.PersistentDataPath, "Options.sav"), false);
		options.Save(writer);
		writer.Flush(false);
		// Start loads Options.sav, so sounds played after it get the saved category volume.
		ServiceLocator<GameContext>.Instance.Start();  // as EntryPoint does

		int id = Sound.PlayOnce("SFX_Go");
		Assert.Equal(0.5f, Sound.GetSource(id).volume);
		int clip = Sound.PlayClip(AudioClip.Create("beep", 44100, 1, 44100, false), AudioCategory.Voice);
		// The Voice category was not changed, so this clip stays at full volume.
		Assert.Equal(1f, Sound.GetSource(clip).volume);
		Sound.SetSourcePosition(clip, new Vector3(3f, 0f, 0f));
		// Moving the voice source leaves the sfx source where it was.
		Assert.Equal(Vector3.zero, Sound.GetSource(id).transform.position);
	}

	[Fact]
	public void Loop_ReplaysUntilStopped()
	{
		// This extra source shows that the one-shot is freed. After 300 frames only the loop is
		// still playing.
		Sound.PlayOnce("SFX_Go");                      // another source, free again after 0.5 s
		int id = Sound.PlaySound("SFX_Skiing", true);  // two clips of 1.5 s, one picked at random each time
		AudioSource source = Sound.GetSource(id);
		HashSet<string> clips = new HashSet<string>();
		for (int i = 0; i < 300; i++)
		{
			Host.Frame();
			clips.Add(source.clip.name);
		}
		Assert.True(source.isPlaying);
		// Over 300 frames the loop picks each of its two clips at least once.
		Assert.Equal(2, clips.Count);
		Assert.Single(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying);
		Assert.True(Sound.Stop(id));
		Assert.False(source.isPlaying);
		// Stopping also clears the clip from the source.
		Assert.Null(source.clip);
	}

	[Fact]
	public void Pool_HoldsTenSourcesAndReusesAFreedOne()
	{
		for (int i = 0; i < 10; i++)
			Assert.Equal(i, Sound.PlaySound("AMB_Pool", true));
		// The eleventh request fails because all ten sources are in use.
		Assert.Equal(-1, Sound.PlayOnce("SFX_Go"));
		Sound.Stop(9);
		Assert.Equal(9, Sound.PlayOnce("SFX_Go"));
		Sound.StopAll();
		// After StopAll the next play gets id 0 again.
		Assert.Equal(0, Sound.PlayOnce("SFX_Go"));
	}

	[Fact]
	public void Fade_CrossFadeRisesAndFadeOutStopsAndFreesTheSource()
	{
		// The third argument starts the sound with a fade-in, which reaches full volume within 45
		// frames.
		int id = Sound.PlaySound("AMB_Pool", true, true);
		AudioSource source = Sound.GetSource(id);
		Assert.True(source.isPlaying);
		Host.Frames(45);
		Assert.Equal(1f, source.volume);

		// A fade-out keeps the source playing at a falling volume until the fade ends. Only then
		// is the source stopped and freed.
		Sound.StopSound(id, true);
		Host.Frames(6);
		Assert.True(source.isPlaying);
		Assert.True(source.volume < 1f);
		Host.Frames(50);
		Assert.False(source.isPlaying);
		Assert.Null(source.clip);
		Assert.Equal(id, Sound.PlayOnce("SFX_Go"));
		Host.Frames(30);
		// The reused source goes back to full volume instead of keeping the faded level.
		Assert.Equal(1f, source.volume);
	}

	// The HUD's mute button mutes and unmutes; the next start finds the mute (and the volumes) in Options.sav.
	[Fact]
	public void MuteButton_MutesUnmutesAndTheNextStartLoadsItFromOptions()
	{
		HUDManager hud = GameScene.Hud();
		hud.OnMute();
		Assert.Equal(0f, AudioListener.volume);
		hud.OnMute();
		Assert.Equal(1f, AudioListener.volume);
		// The third press leaves the sound muted, and this is the state the restart must load.
		hud.OnMute();

		string saves = Host.PersistentDataPath;
		TestWorld.Reset();
		// Keeping the path across the reset lets the new boot find the Options.sav written before
		// it.
		Host.PersistentDataPath = saves;
		Host.RegisterScene("MenuGameMode", () => { });
		// An empty boot sequence lets the EntryPoint start the context in a single frame with no
		// scenes to load.
		new GameObject("EntryPoint").AddComponent<EntryPoint>().BootSceneSequence = new List<string>();
		Host.Frame();
		Assert.True(Sound.IsMuted);
		Assert.Equal(0f, AudioListener.volume);
		BaseOptionData options = new BaseOptionData();
		// This slot is set to 0 before Load so that the check shows its value came from the file.
		options.Volume[2] = 0f;
		options.Load(new TinyXmlReader(Path.Combine(saves, "Options.sav"), false));
		Assert.Equal(new[] { 1f, 1f, 0.3f, 0.4f }, options.Volume);
	}
}
