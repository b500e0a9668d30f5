/*
 * Builds the ski scene from the shared GameScene helpers and registers it under "SkiGameMode" for
 * every test. Tests reach play through GameScene.Start and then drive the mode with Gate, which
 * sends trigger messages to the skier in place of physics contacts. Other tests call the mode's
 * score and combo methods directly. Runs are checked through the mode's State codes, from
 * calibration (1000) to result (1005). The tests also cover the HUD flows for pause, replay and
 * in-game buying.
 */
using System;
using GameCore;
using UnityEngine;
using Xunit;

public class SkiTests
{
    public SkiTests()
    {
        TestWorld.Reset();
        // One test replaces this registration with the countdown variant before it starts the
        // mode.
        Host.RegisterScene("SkiGameMode", () => BuildSkiScene(false));
    }

    /// <summary>The ski scene: the mode object with its states and UI, the skier, the cameras, the skybox, the HUD.
    /// A scene may hold the countdown (SkiCountDownState) instead of the intro with its camera move.</summary>
    static void BuildSkiScene(bool countdown)
    {
        GameObject modeObject = new GameObject("SkiGameMode");
        // The cast gives both branches the AGameState type so the conditional compiles.
        AGameState intro = countdown ? (AGameState)modeObject.AddComponent<SkiCountDownState>() : modeObject.AddComponent<SkiIntroState>();
        GameScene.SkiUI(modeObject);
        // The play state is added here so Mode can link it after the intro, ahead of the outro and
        // result states.
        SkiGameMode mode = GameScene.Mode<SkiGameMode>(intro, modeObject.AddComponent<SkiPlayState>());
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
        // The skis are a child with their own Rigidbody, which the jump test reads for launch and
        // landing.
        vehicle.skis = skis.AddComponent<SkiJump>();
        mode.playerVehicle = vehicle;

        Camera skiCamera = new GameObject("SkiCamera").AddComponent<Camera>();
        skiCamera.gameObject.AddComponent<SkiCameraTracking>();
        new GameObject("Skybox").AddComponent<Skybox_attach>();
        SkiIntroState skiIntro = intro as SkiIntroState;
        // This is Unity's object truth test. It is false in the countdown variant, so the camera
        // move is set only for the intro state.
        if (skiIntro)
        {
            skiIntro.cameraMover = new GameObject("CameraMover");
            skiIntro.cameraMover.AddComponent<Animator>();
            skiIntro.cameraToDeactivate = new GameObject("IntroCamera").AddComponent<Camera>();
            skiIntro.cameraToActivate = skiCamera;
            skiIntro.cameraAnimDelay = 1f;
            skiIntro.countdownDelay = 3;
        }
        GameScene.Hud();
    }

    /// <summary>
    /// Only the tag chooses the skier's reaction (Flag, Tree, Jump or Finish). The new collider
    /// carries that tag into OnTriggerEnter.
    /// </summary>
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

        Assert.Equal(new[] { "MotionSport_chiffre3", "MotionSport_chiffre2", "MotionSport_chiffre1", "MotionSport_go" },
            GameScene.CountdownCues(mode, ui.countdownSprite.gameObject, () => ui.countdownSprite.spriteName));
        // The skier is already moving when the countdown hands over to play.
        Assert.True(skier.transform.position.z > 0f);

        // Flags score at the running combo and raise it; a tree resets it and costs its malus.
        Gate(skier, "Flag");
        Gate(skier, "Flag");
        // The flags score 50 at x1 and 100 at x2, which makes 150. The combo then rises to x3, and
        // the second flag's floating text is child 1.
        Assert.Equal("150", ui.scoreLabel.text);
        Assert.Equal("x3", ui.comboLabel.text);
        Assert.Equal("+100", ui.floatingTextParent.transform.GetChild(1).GetComponent<UILabel>().text);
        Gate(skier, "Tree");
        Assert.Equal("x1", ui.comboLabel.text);
        // The tree resets the combo to x1 and takes 20, so 150 becomes 130.
        Assert.Equal("130", ui.scoreLabel.text);

        // Pausing keeps the skier's speed.
        skier.speedMultiplier = 1.5f;
        mode.PauseGame();
        Assert.Equal(0f, Time.timeScale);
        mode.ResumeGame();
        // Resume must restore the skier's own multiplier of 1.5 rather than a default value.
        Assert.Equal(1.5f, skier.speedMultiplier);

        Gate(skier, "Finish");
        // Finish takes the mode through the outro to the result state.
        Assert.True(Host.RunUntil(() => mode.State == 1005));
        Assert.Equal("130", ui.resultLabel.text);
        Assert.Equal("MotionSport_hud_trophee_chocolat", ui.medalSprite.spriteName);
        // With no earlier best, 130 becomes the high score. It falls below the 300 threshold
        // checked further down.
        Assert.True(ui.newHighScoreSprite.activeSelf);

        GameModeState profile = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();
        Assert.Equal("130", profile.byGameMode["SkiGameMode"].bestScore.m_scoreStr);
        Assert.True(profile.GetCooldownLeft("SkiGameMode") > TimeSpan.Zero);
    }

    [Fact]
    public void CountdownLeadsToPlayCameraAndSkyboxFollowTheSkierAndJumpsLand()
    {
        Host.RegisterScene("SkiGameMode", () => BuildSkiScene(true));
        SkiGameMode mode = GameScene.Start<SkiGameMode>("SkiGameMode");
        Host.Frames(30);
        // After 30 frames the countdown state still holds the mode, so play starts later than
        // this.
        Assert.Equal(1001, mode.State);
        Assert.True(Host.RunUntil(() => mode.State == 1002));

        Transform skier = mode.playerVehicle.transform;
        Host.Frames(30);
        Assert.True(skier.position.z > 5f);
        // The tracking camera keeps between 1 and 1.5 units of z beyond the skier.
        Assert.InRange(UnityEngine.Object.FindObjectOfType<SkiCameraTracking>().transform.position.z - skier.position.z, 1f, 1.5f);
        Assert.Equal(skier.position, UnityEngine.Object.FindObjectOfType<Skybox_attach>().transform.position);

        // A jump launches the skis; once the host's physics brings them below the ground they land under the skier.
        Gate(mode.playerVehicle, "Jump");
        Rigidbody skis = mode.playerVehicle.skis.GetComponent<Rigidbody>();
        Assert.True(skis.velocity.y > 0f);
        // This moves the skis below the ground in place of a long fall, so the next frame sees a
        // landing.
        skis.transform.position = skier.position + Vector3.down * 2.5f;
        Host.Frame();
        Assert.False(skis.useGravity);
        Assert.Equal(Vector3.zero, skis.velocity);
        // The landing turns off gravity, clears velocity and snaps the skis back under the skier.
        Assert.Equal(skier.position, skis.transform.position);
    }

    // Job 7: with the game bought (restored from the store), replay from the pause panel starts a new game that calibrates and plays.
    [Fact]
    public void ReplayFromPauseStartsANewGameThatCalibratesAndPlays()
    {
        BillingStore.TestMarkBought("com.selmelix.motionsport.fullgame");
        // Restoring makes the profile count the game as bought, so replay leads to a new game
        // instead of the buy panel.
        Ui.Add<MenuSettingsPanel>("MenuSettings").SendMessage("RestorePushed");
        SkiGameMode mode = GameScene.Start<SkiGameMode>("SkiGameMode");
        Assert.True(Host.RunUntil(() => mode.State == 1002));
        HUDManager hud = UnityEngine.Object.FindObjectOfType<HUDManager>();
        hud.TogglePause();
        Assert.True(hud.PausePanel.activeSelf);
        hud.OnReplay();

        // No name is passed because the replay has already changed the mode.
        SkiGameMode next = GameScene.Start<SkiGameMode>();
        Assert.NotSame(mode, next);
        Assert.True(Host.RunUntil(() => next.State == 1002));
    }

    // Jobs 7, 13: buying in the game: unpaid, No goes back to the game; once the store sells, the game restarts.
    [Fact]
    public void BuyingInTheGameGoesBackUnpaidAndRestartsWhenTheStoreSells()
    {
        SkiGameMode mode = GameScene.Start<SkiGameMode>("SkiGameMode");
        Assert.True(Host.RunUntil(() => mode.State == 1002));
        HUDManager hud = UnityEngine.Object.FindObjectOfType<HUDManager>();
        MenuBuyProcessPanel process = hud.buyProcessPanel.GetComponent<MenuBuyProcessPanel>();
        hud.OnReplay();
        // Unpaid, replay opens the buy panel with the pause message.
        Assert.Equal(Localization.Get("BUY_MSG_PAUSE"), hud.buyPanel.GetComponent<MenuBuyPanel>().msgLabel.text);
        hud.OnBuy();
        Host.Frame();
        // Before the game is marked bought the store does not sell, and the process panel shows
        // the timeout text after one frame.
        Assert.Equal(Localization.Get("BUY_ERROR_TIMEOUT"), process.loader.label.text);
        process.SendMessage("NoPushed");
        Assert.True(hud.HUDPanel.activeSelf);
        // Declining returns to the running game, with the HUD shown and time unpaused.
        Assert.Equal(1f, Time.timeScale);

        BillingStore.TestMarkBought("com.selmelix.motionsport.fullgame");
        hud.OnReplay();
        hud.OnBuy();
        Host.Frames(3);
        Assert.Equal(1000, ServiceLocator<GameContext>.Instance.Modes.GetCurrentMode<SkiGameMode>().State);
        // Unity's null check is true for the destroyed first mode, so this proves the restart
        // replaced it.
        Assert.False(mode);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ComboStaysWithinOneAndMaxAndScoreNeverGoesBelowZero()
    {
        SkiGameMode mode = GameScene.Start<SkiGameMode>("SkiGameMode");

        // The combo is clamped to the range from 1 to maxCombo on both sides.
        mode.ChangeCombo(mode.maxCombo + 3);
        Assert.Equal("x" + mode.maxCombo, mode.UiManager.comboLabel.text);
        mode.ChangeCombo(-2 * mode.maxCombo);
        Assert.Equal("x1", mode.UiManager.comboLabel.text);

        // Taking one tree's malus from a score of 0 leaves 0, not a negative value.
        mode.AddScore(-mode.malusPerTree);
        Assert.Equal(0, mode.Score);
        Assert.Equal("0", mode.UiManager.scoreLabel.text);
    }

    [Fact]
    public void MedalFollowsThresholdsAndOnlyABetterScoreIsSaved()
    {
        SkiGameMode mode = GameScene.Start<SkiGameMode>("SkiGameMode");
        ProfileRecord record = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().byGameMode["SkiGameMode"];

        // Medal thresholds: 299 gives 4, 300 gives 3, 450 gives 2 and 600 gives 1. Each score is
        // higher than the one before, so each is saved.
        int[] scores = { 299, 300, 450, 600 };
        int[] medals = { 4, 3, 2, 1 };
        for (int i = 0; i < scores.Length; i++)
        {
            // Adding the difference sets the score to exactly scores[i].
            mode.AddScore(scores[i] - mode.Score);
            mode.RefreshScore();
            Assert.Equal(scores[i].ToString(), record.bestScore.m_scoreStr);
            Assert.Equal(medals[i], record.bestScore.medal);
        }

        // The score drops to 100, below the best of 600, so the saved best stays.
        mode.AddScore(-500);
        mode.RefreshScore();
        Assert.Equal("600", record.bestScore.m_scoreStr);
    }
}
