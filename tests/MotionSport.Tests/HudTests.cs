/*
 * Builds a HUD hierarchy in code from Ui helpers and checks how it behaves. The checks cover one
 * panel shown at a time with its chrome, Escape pausing and resuming (timeScale and the game
 * camera), a still player bringing up calibration, yes/no boxes for Quit and Restart, replay masks
 * before and after purchase, and swipe verification messages. The menu mode serves as owner mode,
 * and its state is set to pause at once so HUD pauses take effect.
 */
using System.Collections.Generic;
using GameCore;
using UnityEngine;
using Xunit;

public class HudTests
{
    public HudTests() { TestWorld.Reset(); }

    /// <summary>
    /// Kept so the pause test can check that the pause panel turns this camera off and back on.
    /// </summary>
    GameObject m_gameCamera;

    /// <summary>The menu mode as the owner mode (its state may pause), then the HUD of its scene.</summary>
    HUDManager Hud()
    {
        Ui.Context();
        // Without this the mode's PauseGame would not pause (see the core pause test), so Escape
        // would not stop time.
        Ui.MenuMode().GetComponent<MSMenuState>().pausesImmediately = true;
        m_gameCamera = Ui.Go("GameCamera");
        m_gameCamera.AddComponent<Camera>();
        // Built inactive and activated only after every field is set, so the HUD's setup at
        // activation sees a complete hierarchy.
        GameObject ui = Ui.Go("UI", null, false);
        ui.tag = "UIManager";
        var hud = ui.AddComponent<HUDManager>();
        var game = Ui.Add<HUDPanel>("Game", ui);
        // This panel asks for no camera preview, which is why the preview is hidden once it is
        // shown.
        game.needCameraPreview = false;
        hud.HUDPanel = game.gameObject;
        var pause = Ui.Add<PausePanel>("Pause", ui);
        pause.HUDCamera = Ui.Add<Camera>("HudCamera", ui);
        // Pausing hides the layer "Game" and turns off the listed game camera; resuming restores
        // both.
        pause.layerToDeactive = "Game";
        pause.camerasToDeactive = new List<Camera> { m_gameCamera.GetComponent<Camera>() };
        hud.PausePanel = pause.gameObject;
        hud.TutorialPanel = Ui.Add<HUDPanel>("Tuto", ui).gameObject;
        hud.MenuButton = Ui.Go("MenuButton", ui);
        hud.CameraPreview = Ui.Go("Preview", ui);
        ui.SetActive(true);
        Host.Frame();
        return hud;
    }

    /// <summary>
    /// One press, then a release on the next frame, so each call is one distinct Escape press.
    /// </summary>
    internal static void Escape()
    {
        Host.SetKey(KeyCode.Escape, true);
        Host.Frame();
        Host.SetKey(KeyCode.Escape, false);
        Host.Frame();
    }

    // Job 7: one panel and the chrome it asks for; Escape pauses and resumes.
    [Fact]
    public void ShowPanelShowsOnePanelWithItsChromeAndEscapePausesAndResumes()
    {
        HUDManager hud = Hud();
        Assert.False(hud.HUDPanel.activeSelf);
        // Showing the tutorial then the game panel leaves only the game panel on, since panels
        // replace each other.
        hud.ShowPanel(hud.TutorialPanel);
        hud.ShowPanel(hud.HUDPanel);
        Assert.True(hud.HUDPanel.activeSelf);
        Assert.False(hud.TutorialPanel.activeSelf);
        Assert.True(hud.MenuButton.activeSelf);
        Assert.False(hud.CameraPreview.activeSelf);

        Escape();
        Assert.True(hud.PausePanel.activeSelf);
        Assert.False(hud.HUDPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(m_gameCamera.activeSelf);

        Escape();
        Assert.True(hud.HUDPanel.activeSelf);
        Assert.False(hud.PausePanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(m_gameCamera.activeSelf);
    }

    [Fact]
    public void IdleBeforeTheCameraForSevenSecondsShowsTheCalibrationPanel()
    {
        HUDManager hud = Hud();
        hud.CalibrationPanel = Ui.Go("Calibration", hud.gameObject);
        hud.ShowPanel(hud.HUDPanel);
        MotionSkeleton.Start();
        // A fixed pose held with the tracker running gives a player who stays still before the
        // camera.
        MotionTests._SetPose(0.5f, 0.5f, 0.3f, 0.4f, 0.7f, 0.6f, 0.7f, 0f, 30f);
        (Ui.Add<ContextTicker>("Ticker").Tracker = new MotionTracker()).Resume();
        // The game panel is still up after 200 frames, and calibration has replaced it by frame
        // 220.
        Host.Frames(200);
        Assert.True(hud.HUDPanel.activeSelf);
        Host.Frames(20);
        Assert.True(hud.CalibrationPanel.activeSelf);
        Assert.False(hud.HUDPanel.activeSelf);
    }

    [Fact]
    public void QuitAndRestartAskYesNoAndOnlyYesLeavesTheMode()
    {
        HUDManager hud = Hud();
        int menuLoads = 0;
        BKMessageBox box = null;
        // Counts menu loads, so a load shows that a dialog really left the mode.
        Host.RegisterScene("MenuGameMode", () => menuLoads++);
        Host.RegisterScene("MessageBox", () => box = Ui.Add<BKMessageBox>("MessageBox"));

        hud.SendMessage("Quit");
        Host.Frame();
        Assert.Equal(BKMessageBoxType.MBT_YesNo, BKMessageBox.CurrentData.Type);
        // Answering No closes the box without loading anything.
        box.ShouldDestroyMessageBox(BKMessageBoxResult.MBR_No);
        Host.Frame();
        Assert.Equal(0, menuLoads);

        hud.SendMessage("Restart");                   // would reload the current mode, MenuGameMode
        Host.Frame();
        Assert.Equal(BKMessageBoxType.MBT_YesNo, BKMessageBox.CurrentData.Type);
        box.ShouldDestroyMessageBox(BKMessageBoxResult.MBR_No);
        Host.Frame();
        Assert.Equal(0, menuLoads);

        hud.SendMessage("Quit");
        Host.Frame();
        // Only Yes goes through: the menu scene loads once.
        box.ShouldDestroyMessageBox(BKMessageBoxResult.MBR_Yes);
        Host.Frame();
        Assert.Equal(1, menuLoads);
    }

    [Fact]
    public void ReplayMasksAreGreyedUntilBought()
    {
        Ui.Context();
        Ui.MenuMode();
        GameObject go = Ui.Go("Countdown", null, false);
        var widget = go.AddComponent<CountdownIGWidget>();
        widget.replayMaskBtnPausePanel = Ui.Add<UISprite>("Pause", go);
        widget.replayMaskBtnResultPanel = Ui.Add<UISprite>("Result", go);
        go.SetActive(true);
        Host.Frame();
        // Before purchase the masks are opaque mid grey; after Ui.Buy their alpha drops to 0.
        Assert.Equal(new Color32(128, 128, 128, 255), (Color32)widget.replayMaskBtnPausePanel.color);
        Assert.Equal(new Color32(128, 128, 128, 255), (Color32)widget.replayMaskBtnResultPanel.color);

        Ui.Buy();
        Host.Frame();
        Assert.Equal(0f, widget.replayMaskBtnPausePanel.color.a);
        Assert.Equal(0f, widget.replayMaskBtnResultPanel.color.a);
    }

    /// <summary>
    /// Nine touch samples from `from` to `to` in eighths, one per frame (i = 4 is the midpoint). An
    /// empty touch set then lifts the finger and ends the gesture.
    /// </summary>
    static void Swipe(Vector2 from, Vector2 to)
    {
        for (int i = 0; i <= 8; i++)
        {
            Host.SetTouches(new Touch { position = Vector2.Lerp(from, to, i / 8f) });
            Host.Frame();
        }
        Host.SetTouches();
        Host.Frame();
    }

    // Job 6: a swipe the asked way sends the okay message upwards, the other way the error message.
    [Fact]
    public void SwipeTheAskedWaySendsOkayAndTheOtherWaySendsError()
    {
        var inbox = Ui.Add<Inbox>("VerificationPanel");
        var check = Ui.Add<InputVerification>("Swipe", inbox.gameObject);
        // Exactly one finger is accepted.
        check.nbMinTouch = check.nbMaxTouch = 1;
        check.msgToSendWhenOkay = "Ok";
        check.msgToSendWhenError = "Error";
        check.StartVerification();
        Host.Frame();
        Vector2 a, b;
        // StartVerification picks the asked direction. Endpoints span most of the 1280 x 720
        // screen along that axis through its middle.
        switch (check.CurrentWay)
        {
            case InputVerification.WayOfTouch.LEFT2R: a = new Vector2(100, 360); b = new Vector2(1180, 360); break;
            case InputVerification.WayOfTouch.RIGHT2L: a = new Vector2(1180, 360); b = new Vector2(100, 360); break;
            case InputVerification.WayOfTouch.BOTTOM2T: a = new Vector2(640, 20); b = new Vector2(640, 700); break;
            default: a = new Vector2(640, 700); b = new Vector2(640, 20); break;
        }

        Swipe(a, b);
        Assert.Equal(new[] { "Ok" }, inbox.Got);
        Host.Frames(61);                          // the cooldown between two results
        // The same swipe reversed goes against the asked way and sends the error message.
        Swipe(b, a);
        Assert.Equal(new[] { "Ok", "Error" }, inbox.Got);
    }
}
