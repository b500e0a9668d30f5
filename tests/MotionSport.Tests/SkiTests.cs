using System;
using System.Collections.Generic;
using GameCore;
using UnityEngine;
using Xunit;

public class SkiTests
{
    public SkiTests()
    {
        TestWorld.Reset();
        Host.RegisterScene("SkiGameMode", BuildSkiScene);
    }

    /// <summary>The ski scene: the mode object with its states and UI, the skier, the intro cameras, the HUD.</summary>
    static void BuildSkiScene()
    {
        GameObject modeObject = new GameObject("SkiGameMode");
        CalibrationState calibration = modeObject.AddComponent<CalibrationState>();
        SkiIntroState intro = modeObject.AddComponent<SkiIntroState>();
        SkiPlayState play = modeObject.AddComponent<SkiPlayState>();
        OutroState outro = modeObject.AddComponent<OutroState>();
        ResultState result = modeObject.AddComponent<ResultState>();

        SkiUIManager ui = modeObject.AddComponent<SkiUIManager>();
        ui.scoreLabel = GameScene.Label("Score");
        ui.resultLabel = GameScene.Label("Result");
        ui.bestResultLabel = GameScene.Label("BestResult");
        ui.comboLabel = GameScene.Label("Combo");
        ui.resultRankingLabel = GameScene.Label("Ranking");
        ui.medalSprite = new GameObject("Medal").AddComponent<UISprite>();
        ui.countdownSprite = new GameObject("Countdown").AddComponent<UISprite>();
        ui.countdownTweener = ui.countdownSprite.gameObject.AddComponent<TweenScale>();
        ui.newHighScoreSprite = new GameObject("NewHighScore");
        ui.floatingTextParent = new GameObject("FloatingTexts");
        ui.floatingTextPrefab = new GameObject("FloatingText");
        ui.floatingTextPrefab.AddComponent<UILabel>();
        ui.floatingTextPrefab.AddComponent<MSFloatingTextMovement>();

        SkiGameMode mode = modeObject.AddComponent<SkiGameMode>();
        GameScene.LinkStates(mode, calibration, intro, play, outro, result);
        mode.ambientSong = "AMB_Ski";
        mode.UIroot = new GameObject("UIRoot").AddComponent<UIRoot>();
        mode.shaker = new GameObject("CameraRig").AddComponent<CameraShaker>();

        GameObject skier = new GameObject("Skier");
        skier.tag = "Player";
        Vehicle vehicle = skier.AddComponent<Vehicle>();
        vehicle.animator = skier.AddComponent<Animator>();
        vehicle.engineSound = skier.AddComponent<SkiFxManager>();
        GameObject skis = new GameObject("Skis");
        skis.transform.parent = skier.transform;
        skis.AddComponent<Rigidbody>();
        vehicle.skis = skis.AddComponent<SkiJump>();
        mode.playerVehicle = vehicle;

        intro.cameraMover = new GameObject("CameraMover");
        intro.cameraMover.AddComponent<Animator>();
        intro.cameraToDeactivate = new GameObject("IntroCamera").AddComponent<Camera>();
        intro.cameraToActivate = new GameObject("SkiCamera").AddComponent<Camera>();
        intro.cameraAnimDelay = 1f;
        intro.countdownDelay = 3;
        GameScene.Hud();
    }

    static void Gate(Vehicle vehicle, string tag)
    {
        GameObject gate = new GameObject(tag);
        gate.tag = tag;
        vehicle.gameObject.SendMessage("OnTriggerEnter", gate.AddComponent<BoxCollider>());
    }

    [Fact]
    public void RunGoesFromCountdownThroughGatesToMedalAndSavesHighScoreAndCooldown()
    {
        SkiGameMode mode = GameScene.Start<SkiGameMode>("SkiGameMode");
        SkiUIManager ui = mode.UiManager;
        Vehicle skier = mode.playerVehicle;

        List<string> cues = new List<string>();
        Assert.True(Host.RunUntil(() =>
        {
            string cue = ui.countdownSprite.spriteName;
            if (ui.countdownSprite.gameObject.activeSelf && !string.IsNullOrEmpty(cue) && !cues.Contains(cue))
                cues.Add(cue);
            return mode.State == 1002;
        }));
        Assert.Equal(new[] { "MotionSport_chiffre3", "MotionSport_chiffre2", "MotionSport_chiffre1", "MotionSport_go" }, cues);
        Assert.True(skier.transform.position.z > 0f);

        // Flags score at the running combo and raise it; a tree resets it and costs its malus.
        Gate(skier, "Flag");
        Gate(skier, "Flag");
        Assert.Equal("150", ui.scoreLabel.text);
        Assert.Equal("x3", ui.comboLabel.text);
        Assert.Equal("+100", ui.floatingTextParent.transform.GetChild(1).GetComponent<UILabel>().text);
        Gate(skier, "Tree");
        Assert.Equal("x1", ui.comboLabel.text);
        Assert.Equal("130", ui.scoreLabel.text);

        // Pausing keeps the skier's speed.
        skier.speedMultiplier = 1.5f;
        mode.PauseGame();
        Assert.Equal(0f, Time.timeScale);
        mode.ResumeGame();
        Assert.Equal(1.5f, skier.speedMultiplier);

        Gate(skier, "Finish");
        Assert.True(Host.RunUntil(() => mode.State == 1005));
        Assert.Equal("130", ui.resultLabel.text);
        Assert.Equal("MotionSport_hud_trophee_chocolat", ui.medalSprite.spriteName);
        Assert.True(ui.newHighScoreSprite.activeSelf);

        GameModeState profile = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();
        Assert.Equal("130", profile.byGameMode["SkiGameMode"].bestScore.m_scoreStr);
        Assert.True(profile.GetCooldownLeft("SkiGameMode") > TimeSpan.Zero);
    }

    [Fact]
    public void ComboStaysWithinOneAndMaxAndScoreNeverGoesBelowZero()
    {
        SkiGameMode mode = GameScene.Start<SkiGameMode>("SkiGameMode");

        mode.ChangeCombo(mode.maxCombo + 3);
        Assert.Equal("x" + mode.maxCombo, mode.UiManager.comboLabel.text);
        mode.ChangeCombo(-2 * mode.maxCombo);
        Assert.Equal("x1", mode.UiManager.comboLabel.text);

        mode.AddScore(-mode.malusPerTree);
        Assert.Equal(0, mode.Score);
        Assert.Equal("0", mode.UiManager.scoreLabel.text);
    }

    [Fact]
    public void MedalFollowsThresholdsAndOnlyABetterScoreIsSaved()
    {
        SkiGameMode mode = GameScene.Start<SkiGameMode>("SkiGameMode");
        ProfileRecord record = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().byGameMode["SkiGameMode"];

        int[] scores = { 299, 300, 450, 600 };
        int[] medals = { 4, 3, 2, 1 };
        for (int i = 0; i < scores.Length; i++)
        {
            mode.AddScore(scores[i] - mode.Score);
            mode.RefreshScore();
            Assert.Equal(scores[i].ToString(), record.bestScore.m_scoreStr);
            Assert.Equal(medals[i], record.bestScore.medal);
        }

        mode.AddScore(-500);
        mode.RefreshScore();
        Assert.Equal("600", record.bestScore.m_scoreStr);
    }
}
