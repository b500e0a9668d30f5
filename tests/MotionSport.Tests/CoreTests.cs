using System.Collections.Generic;
using System.Threading;
using GameCore;
using UnityEngine;
using Xunit;

/// <summary>A game state as a scene holds them; steps to Next after Steps updates.</summary>
class TestState : AGameState
{
	/// <summary>
	/// Id is what StateId returns. While Next stays -1 the state keeps resolving to itself;
	/// otherwise it resolves to Next once Updates reaches Steps.
	/// </summary>
	internal int Id = 1, Next = -1, Steps, Updates, Pauses, Resumes;
	internal bool Skippable;
	internal override int StateId { get { return Id; } }
	internal override bool CanSkip { get { return Skippable; } }
	internal override int ResolveNextState()
	{
		Updates++;
		// Worked case: with Steps 3 and Next 2, the first two calls return Id and the third
		// returns 2, which is why the mode test expects exactly 3 updates.
		return Next != -1 && Updates >= Steps ? Next : StateId;
	}
	internal override void OnPause() { Pauses++; }
	internal override void OnResume() { Resumes++; }
}

public class CoreTests
{
	readonly List<string> m_loaded = new List<string>();

	/// <summary>
	/// xUnit builds a new instance per test, so the world is reset before each test. Any return to
	/// the menu then both records the load and creates a MenuGameMode that has a TestState entry.
	/// </summary>
	public CoreTests()
	{
		TestWorld.Reset();
		Host.RegisterScene("MenuGameMode", () => { m_loaded.Add("MenuGameMode"); AddMode<MenuGameMode>("MenuGameMode"); });
	}

	/// <summary>
	/// Read anew on each access, so it gives whichever context is registered after Reset and boot.
	/// </summary>
	static GameContext Context { get { return ServiceLocator<GameContext>.Instance; } }

	/// <summary>A mode object with an entry state, as a mode scene holds it.</summary>
	static T AddMode<T>(string name) where T : GameMode
	{
		GameObject go = new GameObject(name);
		T mode = go.AddComponent<T>();
		// Left with Next at -1, this entry state stays current until something else changes the
		// mode.
		mode.EntryState = go.AddComponent<TestState>();
		return mode;
	}

	[Fact]
	public void Boot_PlaysTheBootMovieThenEntersTheMenuMode()
	{
		BootMoviePlayer movie = null;
		Host.RegisterScene("Boot", () =>
		{
			m_loaded.Add("Boot");
			GameObject boot = new GameObject("Boot");
			boot.AddComponent<BootScene>();
			movie = boot.AddComponent<BootMoviePlayer>();
			movie.clipLength = 1f;
		});
		GameObject entry = new GameObject("EntryPoint");
		entry.AddComponent<BonjourManager>();
		EntryPoint entryPoint = entry.AddComponent<EntryPoint>();
		entryPoint.Bonjour = entry.GetComponent<BonjourManager>();
		// The entry point is given only the Boot scene. After its one-second movie the menu mode
		// is expected to load, which the recorded order below confirms.
		entryPoint.BootSceneSequence = new List<string> { "Boot" };

		// Polls frame by frame until the menu mode is current, with 200 as the bound.
		Assert.True(Host.RunUntil(() => Context.Modes.GetCurrentMode<MenuGameMode>() != null, 200));

		Assert.Equal(new[] { "Boot", "MenuGameMode" }, m_loaded);
		// Uses the Object bool conversion: the movie player is expected to be gone once the menu
		// mode runs.
		Assert.False(movie);
		Assert.Equal("MenuGameMode", Context.Modes.GetCurrentModeName());
		Assert.True(Context.Modes.GetCurrentMode<GameMode>().GetCurrentGameState().IsActive());
		Assert.Same(entryPoint.Bonjour, Context.Bonjour);
	}

	[Fact]
	public void Boot_SubmitSkipsTheBootMovie()
	{
		// A 60-second clip is far longer than the few frames allowed below, so only the Return key
		// press can account for reaching the menu.
		Host.RegisterScene("Boot", () => { GameObject boot = new GameObject("Boot"); boot.AddComponent<BootScene>(); boot.AddComponent<BootMoviePlayer>().clipLength = 60f; });
		new GameObject("EntryPoint").AddComponent<EntryPoint>().BootSceneSequence = new List<string> { "Boot" };
		Host.Frames(3);
		Host.SetKey(KeyCode.Return, true);
		Assert.True(Host.RunUntil(() => Context.Modes.GetCurrentMode<MenuGameMode>() != null, 10));
	}

	[Fact]
	public void Mode_StepsItsStatesAndASkippableStateJumpsToItsExitState()
	{
		TestState first = null, skipped = null;
		ExitState exit = null;
		Host.RegisterScene("PoolGameMode", () =>
		{
			MainMenuMode mode = AddMode<MainMenuMode>("PoolGameMode");
			first = (TestState)mode.EntryState;
			first.Next = 2;
			first.Steps = 3;
			skipped = mode.gameObject.AddComponent<TestState>();
			skipped.Id = 2;
			skipped.Skippable = true;
			exit = mode.gameObject.AddComponent<ExitState>();
			exit.GameModeName = "MenuGameMode";
			skipped.OutState = exit;
		});

		// ChangeMode loads the scene registered under this name, which runs the builder above.
		Context.Modes.ChangeMode("PoolGameMode");
		Host.Frames(3);
		Assert.Equal("PoolGameMode", Context.Modes.GetCurrentModeName());
		Assert.True(first.IsActive());

		// First resolves to 2 on its third update. State 2 is skippable, so the mode jumps to its
		// OutState, the exit state, without ever updating it (Updates stays 0). The exit state
		// then loads the menu, and the pool scene objects, exit included, are gone.
		Assert.True(Host.RunUntil(() => Context.Modes.GetCurrentMode<MenuGameMode>() != null, 20));
		Assert.Equal(3, first.Updates);
		Assert.Equal(0, skipped.Updates);
		Assert.False(exit);
		Assert.Equal("MenuGameMode", Context.Modes.GetCurrentModeName());
	}

	[Fact]
	public void Mode_PausesResumesAndExitsToTheMainMenu()
	{
		MainMenuMode mode = null;
		Host.RegisterScene("SkiGameMode", () => mode = AddMode<MainMenuMode>("SkiGameMode"));
		Context.Modes.ChangeMode("SkiGameMode");
		Host.Frames(2);
		TestState state = (TestState)mode.GetCurrentGameState();

		// With pausesImmediately still false, PauseGame leaves the state alone: no OnPause call
		// and no change to timeScale is checked here.
		mode.PauseGame();
		Assert.Equal(0, state.Pauses);
		// Once the state agrees to pause, PauseGame sets timeScale to 0 and calls OnPause once,
		// and ResumeGame restores 1 and calls OnResume.
		state.pausesImmediately = true;
		mode.PauseGame();
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1, state.Pauses);
		mode.ResumeGame();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1, state.Resumes);

		// The state is deactivated at once, but the menu mode only appears after the scene load
		// runs in later frames.
		mode.ExitToMainMenu();
		Assert.False(state.IsActive());
		Host.Frames(2);
		Assert.NotNull(Context.Modes.GetCurrentMode<MenuGameMode>());
	}

	[Fact]
	public void Scene_RenderSettingsAppliedOnAwakeAndCalibrationResetsThenClearsTheCameraEffect()
	{
		// Created inactive so the settings component gets its fields before activation, when it
		// applies them to RenderSettings.
		GameObject lighting = new GameObject("Lighting");
		lighting.SetActive(false);
		CustomRenderSettings settings = lighting.AddComponent<CustomRenderSettings>();
		settings.Fog = true;
		settings.FogDensity = 0.25f;
		lighting.SetActive(true);
		Assert.True(RenderSettings.fog);
		Assert.Equal(0.25f, RenderSettings.fogDensity);

		Host.RegisterScene("FootGameMode", () =>
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			MainMenuMode mode = AddMode<MainMenuMode>("FootGameMode");
			mode.EntryState = mode.gameObject.AddComponent<CalibrationState>();
		});
		Context.Modes.ChangeMode("FootGameMode");
		Host.Frames(2);
		// The calibration entry state makes the tagged main camera the active one. Leaving to the
		// menu clears it, and the manager then reports "None".
		Assert.Equal("Main Camera", ServiceLocator<CameraManager>.Instance.ActiveCameraName);

		Context.Modes.GetCurrentMode<GameMode>().ExitToMainMenu();
		Assert.Equal("None", ServiceLocator<CameraManager>.Instance.ActiveCameraName);
	}

	[Fact]
	public void Purchase_NothingIsBoughtUntilTheStoreProductIsRecorded()
	{
		GameModeState profile = Context.Profile.GetGameModeState();
		Assert.False(profile.IsBought());
		Assert.False(profile.IsBought("SkiGameMode"));

		// Buying a single mode marks only that mode, not the whole game.
		profile.SetBought("SkiGameMode");
		Assert.True(profile.IsBought("SkiGameMode"));
		Assert.False(profile.IsBought());

		// Recording the full-game product marks every mode bought, and a bought mode reports no
		// cooldown available.
		profile.SetBought("com.selmelix.motionsport.fullgame");
		Assert.True(profile.IsBought());
		Assert.True(profile.IsBought("FootGameMode"));
		Assert.False(profile.IsCooldownAvailable("FootGameMode"));
	}

	[Fact]
	public void Cooldown_LocksAnUnboughtModeUntilItElapses()
	{
		GameModeState profile = Context.Profile.GetGameModeState();
		Assert.True(profile.IsCooldownAvailable("PoolGameMode"));

		// The last argument, 0.3, gives a cooldown that the 400 ms sleep below outlasts.
		profile.SaveCooldown("PoolGameMode", 0d, 0d, 0d, 0.3d);
		Assert.True(profile.GetCooldownLeft("PoolGameMode") > System.TimeSpan.Zero);
		Assert.True(profile.IsCooldownActive());
		Assert.False(profile.IsCooldownAvailable("PoolGameMode"));
		Assert.Equal(new List<string> { "PoolGameMode" }, Context.Modes.GetCooldownModes());
		// While cooling down, the mode is left out of the free products; once the cooldown is
		// over, it is listed again.
		Assert.DoesNotContain("PoolGameMode", Context.CharacterMgr.GetActiveFreeProducts());

		Thread.Sleep(400);
		Assert.Equal(System.TimeSpan.Zero, profile.GetCooldownLeft("PoolGameMode"));
		Assert.False(profile.IsCooldownActive());
		Assert.Contains("PoolGameMode", Context.CharacterMgr.GetActiveFreeProducts());
	}
}
