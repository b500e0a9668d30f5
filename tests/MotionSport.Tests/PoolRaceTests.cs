using System;
using System.Collections.Generic;
using GameCore;
using UnityEngine;
using Xunit;

public class PoolRaceTests
{
    public PoolRaceTests()
    {
        TestWorld.Reset();
        // ChangeMode("PoolGameMode") in each test builds the scene through this builder.
        Host.RegisterScene("PoolGameMode", BuildPoolScene);
    }

    /// <summary>The pool scene: the mode object with its states, UI and racers, the cameras, podium, finish line, HUD.</summary>
    static void BuildPoolScene()
    {
        GameObject modeObject = new GameObject("PoolGameMode");
        RaceIntroState intro = modeObject.AddComponent<RaceIntroState>();
        PoolPlayState play = modeObject.AddComponent<PoolPlayState>();
        PoolUIManager ui = modeObject.AddComponent<PoolUIManager>();
        ui.countdownLabel = GameScene.Label("Countdown");
        ui.timerLabel = GameScene.Label("Timer");
        ui.rankingLabel = GameScene.Label("Ranking");
        ui.resultTimeLabel = GameScene.Label("ResultTime");
        ui.resultPlaceLabel = GameScene.Label("ResultPlace");
        ui.newBestSprite = new GameObject("NewBest");
        ui.activityWarning = new GameObject("ActivityWarning");
        // Mode adds calibration, outro and result around intro and play on this same object.
        // Calibration is the entry state.
        PoolGameMode mode = GameScene.Mode<PoolGameMode>(intro, play);
        mode.ambientSong = "AMB_Pool";
        mode.podium = new GameObject("Podium");
        // Lanes run along x from 0 to 3. The player has no AI speed and moves only by its
        // activity. Swimmer3 (0.9) is the fastest, Swimmer4 (0.5) the slowest.
        mode.racerOne = Swimmer("Player", 0f, 0f);
        mode.racerTwo = Swimmer("Swimmer2", 1f, 0.8f);
        mode.racerThree = Swimmer("Swimmer3", 2f, 0.9f);
        mode.racerFour = Swimmer("Swimmer4", 3f, 0.5f);

        intro.cameraMover = new GameObject("CameraMover");
        intro.cameraMover.AddComponent<Animator>();
        // Both states share the same two cameras.
        intro.cameraToDeactivate = play.cameraToDeactivate = new GameObject("IntroCamera").AddComponent<Camera>();
        intro.cameraToActivate = play.cameraToActivate = new GameObject("RaceCamera").AddComponent<Camera>();
        intro.cameraToActivate.gameObject.AddComponent<SkiCameraTracking>();
        intro.cameraAnimDelay = 1f;
        intro.countdownDelay = 3;

        new GameObject("FinishLine").AddComponent<RaceFinishLine>();
        // Under the HUD's game panel, the timer and ranking hide with it while paused. Hud is
        // built last, after the mode, as its own summary requires.
        ui.timerLabel.transform.parent = ui.rankingLabel.transform.parent = GameScene.Hud().HUDPanel.transform;
    }

    static ARacerMotor Swimmer(string name, float lane, float aiSpeed)
    {
        GameObject swimmer = new GameObject(name);
        swimmer.tag = name == "Player" ? "Player" : "Untagged";
        swimmer.transform.position = new Vector3(lane, 0f, 0f);
        swimmer.AddComponent<Animator>();
        // The finish line's OnTriggerEnter receives this collider.
        swimmer.AddComponent<BoxCollider>();
        PoolRacerMotor motor = swimmer.AddComponent<PoolRacerMotor>();
        motor.aiSpeed = aiSpeed;
        return motor;
    }

    [Fact]
    public void RaceRunsFromCalibrationThroughCountdownToPodiumAndSavesBestTimeAndCooldown()
    {
        PoolGameMode mode = GameScene.Start<PoolGameMode>("PoolGameMode");
        PoolUIManager ui = mode.GetComponent<PoolUIManager>();
        HUDManager hud = UnityEngine.Object.FindObjectOfType<HUDManager>();
        // After Continue, the calibration panel is hidden and the intro panel shows.
        Assert.True(hud.IntroPanel.activeSelf);
        Assert.False(hud.CalibrationPanel.activeSelf);

        Assert.Equal(new[] { "3", "2", "1", "GO" }, GameScene.CountdownCues(mode, ui.countdownLabel.gameObject, () => ui.countdownLabel.text));
        Assert.False(ui.countdownLabel.gameObject.activeSelf);

        // The others swim off; the player, without activity, is last.
        Host.Frames(30);
        Assert.True(mode.racerThree.transform.position.z > mode.racerTwo.transform.position.z);
        Assert.True(mode.racerTwo.transform.position.z > 0f);
        // With no activity the player has not moved, so it is last of four.
        Assert.Equal("#4", ui.rankingLabel.text);
        Assert.StartsWith("0:0", ui.timerLabel.text);
        // Timer and rank show under the HUD panel, hidden while paused (Escape), back on resume.
        Assert.True(ui.timerLabel.gameObject.activeInHierarchy && ui.rankingLabel.gameObject.activeInHierarchy);
        HudTests.Escape();
        Assert.False(ui.timerLabel.gameObject.activeInHierarchy);
        HudTests.Escape();
        Assert.True(ui.timerLabel.gameObject.activeInHierarchy && ui.rankingLabel.gameObject.activeInHierarchy);
        // Tapping fast (the Activity input) makes the player swim.
        Host.SetTouches(new Touch(0, Vector2.zero, TouchPhase.Began));
        Host.Frames(15);
        Host.SetTouches();
        Assert.True(mode.racerOne.transform.position.z > 0.5f);

        GameObject line = UnityEngine.Object.FindObjectOfType<RaceFinishLine>().gameObject;
        line.SendMessage("OnTriggerEnter", mode.racerThree.GetComponent<Collider>());
        // Swimmer3 finishes first, then the player. The player's second entry must not count
        // again, so the place stays #2.
        line.SendMessage("OnTriggerEnter", mode.racerOne.GetComponent<Collider>());
        line.SendMessage("OnTriggerEnter", mode.racerOne.GetComponent<Collider>());
        Host.Frame();
        // The player's finish moves the mode to 1004 on the next frame, and the result state,
        // 1005, follows.
        Assert.Equal(1004, mode.State);
        Assert.True(Host.RunUntil(() => mode.State == 1005));

        Assert.Equal("#2", ui.resultPlaceLabel.text);
        Host.Frame();
        // The result sound is checked one frame after the place shows.
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip.name == "sfx_second_third");
        Assert.True(ui.newBestSprite.activeSelf);
        Assert.True(mode.podium.activeSelf);
        // Podium: 3rd swimmer first, player second, then the two still in the water by how far they swam.
        Assert.Equal(0f, mode.racerThree.transform.position.x);
        Assert.Equal(1f, mode.racerOne.transform.position.x);
        Assert.Equal(-1f, mode.racerTwo.transform.position.x);
        Assert.Equal(2.25f, mode.racerFour.transform.position.x);

        GameModeState profile = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();
        ScoreEntry best = profile.byGameMode["PoolGameMode"].bestScore;
        // Second place gives medal 2. The score string holds the player's time, about 1.5 s here.
        Assert.Equal(2, best.medal);
        Assert.InRange(float.Parse(best.m_scoreStr), 1.4f, 1.6f);
        Assert.True(profile.GetCooldownLeft("PoolGameMode") > TimeSpan.Zero);
    }

    [Fact]
    public void OnlyAFasterTimeReplacesTheBestTime()
    {
        PoolGameMode mode = GameScene.Start<PoolGameMode>("PoolGameMode");
        ProfileRecord record = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().byGameMode["PoolGameMode"];
        // The best starts at 30 s with medal 3; a lower time is the better one.
        record.bestScore = new ScoreEntry(30f.ToString(), 3);

        // 31 s is slower, so the 30 s best stays.
        mode.OnPlayerFinished(31f);
        Assert.Equal(30f, float.Parse(record.bestScore.m_scoreStr));

        mode.OnPlayerFinished(29.5f);
        Assert.Equal(29.5f, float.Parse(record.bestScore.m_scoreStr));
    }
}

/// <summary>Pieces of a game-mode scene shared by the game tests.</summary>
static class GameScene
{
    /// <summary>Adds the calibration, outro and result states and the mode T beside the intro and play states;
    /// the states are linked in flow order by OutState, the calibration is the mode's EntryState.</summary>
    internal static T Mode<T>(AGameState intro, AGameState play) where T : GameMode
    {
        GameObject modeObject = intro.gameObject;
        // The array is in flow order: calibration, intro, play, outro, result.
        AGameState[] states = { modeObject.AddComponent<CalibrationState>(), intro, play, modeObject.AddComponent<OutroState>(), modeObject.AddComponent<ResultState>() };
        // Each state leads to the next. The result state, being last, gets no OutState.
        for (int i = 0; i + 1 < states.Length; i++)
            states[i].OutState = states[i + 1];
        T mode = modeObject.AddComponent<T>();
        mode.EntryState = states[0];
        return mode;
    }

    internal static UILabel Label(string name)
    {
        return new GameObject(name).AddComponent<UILabel>();
    }

    /// <summary>The SkiUIManager of the ski and foot scenes: score, combo, result labels, medal, countdown, floating text.</summary>
    internal static void SkiUI(GameObject modeObject)
    {
        SkiUIManager ui = modeObject.AddComponent<SkiUIManager>();
        ui.scoreLabel = Label("Score");
        ui.resultLabel = Label("Result");
        ui.bestResultLabel = Label("BestResult");
        ui.comboLabel = Label("Combo");
        ui.resultRankingLabel = Label("Ranking");
        ui.medalSprite = new GameObject("Medal").AddComponent<UISprite>();
        ui.countdownSprite = new GameObject("Countdown").AddComponent<UISprite>();
        ui.countdownTweener = ui.countdownSprite.gameObject.AddComponent<TweenScale>();
        ui.newHighScoreSprite = new GameObject("NewHighScore");
        ui.floatingTextParent = new GameObject("FloatingTexts");
        ui.floatingTextPrefab = new GameObject("FloatingText");
        ui.floatingTextPrefab.AddComponent<UILabel>();
        ui.floatingTextPrefab.AddComponent<MSFloatingTextMovement>();
    }

    /// <summary>The main camera and the HUD root (built after the mode: HUDManager.Awake looks it up) with its
    /// calibration, intro, game, pause, buy and buy process panels.</summary>
    internal static HUDManager Hud()
    {
        Camera camera = new GameObject("MainCamera").AddComponent<Camera>();
        camera.tag = "MainCamera";
        // The root is built inactive and activated only once every panel is set. Unity holds back
        // HUDManager's Awake while the object is inactive, so Awake sees all the panels.
        GameObject ui = Ui.Go("UIManager", null, false);
        ui.tag = "UIManager";
        // Inside GameScene this names the nested ContextTicker, which ticks only the context.
        ui.AddComponent<ContextTicker>();
        HUDManager hud = ui.AddComponent<HUDManager>();
        hud.CalibrationPanel = Ui.Go("CalibrationPanel", ui);
        hud.IntroPanel = Ui.Go("IntroPanel", ui);
        hud.HUDPanel = Ui.Add<HUDPanel>("Game", ui).gameObject;
        PausePanel pause = Ui.Add<PausePanel>("Pause", ui, false);
        pause.HUDCamera = camera;
        pause.camerasToDeactive = new List<Camera>();
        hud.PausePanel = pause.gameObject;
        hud.buyProcessPanel = Ui.BuyPanels(ui, new[] { "BUY_MSG_RESULT", "BUY_MSG_PAUSE" }, out MenuBuyPanel buy).gameObject;
        hud.buyPanel = buy.gameObject;
        ui.SetActive(true);
        return hud;
    }

    /// <summary>Changes to the mode (unless the game did), passes its calibration with the HUD's Continue and waits for the intro.</summary>
    internal static T Start<T>(string modeName = null) where T : GameMode
    {
        // Null when the game has already changed the mode.
        if (modeName != null)
            ServiceLocator<GameContext>.Instance.Modes.ChangeMode(modeName);
        // Two frames let the scene build and the mode reach its calibration state, 1000.
        Host.Frames(2);
        T mode = ServiceLocator<GameContext>.Instance.Modes.GetCurrentMode<T>();
        Assert.Equal(1000, mode.State);
        // Continue passes calibration; the intro state is 1001.
        UnityEngine.Object.FindObjectOfType<HUDManager>().MarkContinue();
        Assert.True(Host.RunUntil(() => mode.State == 1001));
        return mode;
    }

    /// <summary>Runs the countdown until the play (1002); returns the cues shown (by the widget while active), in order.</summary>
    internal static List<string> CountdownCues(GameMode mode, GameObject widget, Func<string> cue)
    {
        List<string> cues = new List<string>();
        Assert.True(Host.RunUntil(() =>
        {
            string shown = cue();
            // Each distinct cue is kept once, in first-seen order. A frame with the widget hidden
            // or an empty text adds nothing.
            if (widget.activeSelf && !string.IsNullOrEmpty(shown) && !cues.Contains(shown))
                cues.Add(shown);
            // The countdown ends when the mode reaches play, 1002.
            return mode.State == 1002;
        }));
        return cues;
    }

    /// <summary>Ticks the game context each frame, as EntryPoint does (inputs, sound).</summary>
    class ContextTicker : MonoBehaviour
    {
        void Update()
        {
            ServiceLocator<GameContext>.Instance.Update();
        }
    }
}
