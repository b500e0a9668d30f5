/*
 * Runs a loading screen that, for levels not listed in gameModeNotUsingTips, shows a tutorial
 * picked from the loading context and holds the game until the player presses a button. Start
 * tells a connected remote which game mode is loading and fills in the tutorial sprites and
 * labels. While tips are shown, Update times the load itself instead of using the base class. Once
 * loading is ready and the minimum duration has passed, the buttons get WasDisabled and focus, and
 * a later press sets _startGame through StartButtonPressed or SwitchInput. The next Update then
 * sets LoadingMgr.Ready, tells the remote the chosen input and destroys the screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class BKLoadingTipsManager : LoadingMgr {
	public UISprite tutorialSprite;
	public UILabel tutorialLabel;
	public UILabel titleLabel;
	public TVActivation readyButton;
    public TVActivation GyroButton;
    public TVActivation MotionButton;

    public ForceNavButtonSelection ReadyForce;
    public ForceNavButtonSelection GyroForce;

    public UISprite GyroTutoSprite;
    public UILabel GyroTutoLabel;
    public UISprite MotionTutoSprite;
    public UILabel MotionTutoLabel;

    public UILabel loadingLabel;
	
	public List<string> gameModeNotUsingTips = null;
	public List<TVActivation> TutoObjects = null;

	protected bool _startGame = false;
    private bool _displayTips = false;

	/// <summary>
	/// Built on first use in Start and shared by every instance; maps the upper-cased context to an
	/// index for the switch below.
	/// </summary>
	static Dictionary<string, int>  _context2int;
	
	/// <summary>
	/// Without these four links the tips cannot be drawn, so the component disables itself; the
	/// buttons and tutorial objects are not checked here.
	/// </summary>
	override protected void Awake() {
		base.Awake();
		if (!tutorialSprite
		    || !tutorialLabel
		    || !titleLabel
		    || !loadingLabel) {
			DebugMgr.LogError("Unlinked component");
			base.enabled = false;
		}
	}

	override protected void Start() {
		base.Start();
		
		// Clears any selection left from the previous screen, so no old widget keeps focus during
		// loading.
		UICamera.selectedObject = null;
		
		// All three buttons start hidden, because Update treats all of them being inactive as
		// still loading.
		readyButton.gameObject.SetActive(false);
        GyroButton.gameObject.SetActive(false);
        MotionButton.gameObject.SetActive(false);

        if (GameCore.ServiceLocator<GameCore.GameContext>.Instance.Modes.IsRemoteConnected())
        {
            // The game mode is only sent when the remote offers a choice of input.
            if (GameCore.ServiceLocator<GameCore.GameContext>.Instance.Bonjour.OffersInputChoice())
            {
                // Contexts missing from the table keep OSModeSelected; for example a context of
                // "ski" becomes "SKIGAMEMODE", maps to 2 and sends SkiModeSelected.
                GameCore.RemoteGameMode l_gameMode = GameCore.RemoteGameMode.OSModeSelected;

                if (LoadingMgr.context.ToUpper() != null)
                {
                    if (_context2int == null)
                    {
                        _context2int = new Dictionary<string, int>(3) { { "RUNGAMEMODE", 0 }, { "FOOTGAMEMODE", 1 }, { "SKIGAMEMODE", 2 } };
                    }

                    int result;

                    if (_context2int.TryGetValue(LoadingMgr.context.ToUpper(), out result))
                    {
                        switch (result)
                        {
                            case 0:
                                l_gameMode = GameCore.RemoteGameMode.RunModeSelected;
                                break;
                            case 1:
                                l_gameMode = GameCore.RemoteGameMode.FootModeSelected;
                                break;
                            case 2:
                                l_gameMode = GameCore.RemoteGameMode.SkiModeSelected;
                                break;
                            default:
                                break;
                        }
                    }
                }

               // The remote receives the enum's integer value as text, not its name.
               GameCore.ServiceLocator<GameCore.GameContext>.Instance.Bonjour.SendEvent("GameModeSelected", ((int)l_gameMode).ToString());
            }
        }

        // Tips are skipped when there is no level name or the level is listed in
        // gameModeNotUsingTips; in that case the tutorial objects are hidden and the base class
        // Update drives loading.
        if (!string.IsNullOrEmpty(LoadingMgr.LevelToLoad) && gameModeNotUsingTips.Contains(LoadingMgr.LevelToLoad) == false)
        {
            for (int i = 0; i < TutoObjects.Count; ++i)
            {
                TutoObjects[i].WasDisabled();
            }

            _displayTips = true;
            // Keys are built from the upper-cased context, so a context of "run" reads
            // MENU_RUN_NAME here and HUD_RUN_TUTO_SPRITE below.
            titleLabel.text = Localization.Get("MENU_" + LoadingMgr.context.ToUpper() + "_NAME").ToUpper();

            // There are three layouts: with no remote the plain tutorial is used, a remote that
            // offers input choice fills both the gyro and motion panels, and any other remote uses
            // the _REMOTE keys.
            if (!GameCore.ServiceLocator<GameCore.GameContext>.Instance.Modes.IsRemoteConnected())
            {
                tutorialSprite.spriteName = "HUD_" + LoadingMgr.context.ToUpper() + "_TUTO_SPRITE";
                tutorialLabel.text = Localization.Get("HUD_" + LoadingMgr.context.ToUpper() + "_TUTO_DESC");
            }
            else if (GameCore.ServiceLocator<GameCore.GameContext>.Instance.Bonjour.OffersInputChoice())
            {
                GyroTutoSprite.spriteName = "HUD_" + LoadingMgr.context.ToUpper() + "_TUTO_SPRITE_GYRO";
                GyroTutoLabel.text = Localization.Get("HUD_" + LoadingMgr.context.ToUpper() + "_TUTO_DESC_GYRO");

                MotionTutoSprite.spriteName = "HUD_" + LoadingMgr.context.ToUpper() + "_TUTO_SPRITE";
                MotionTutoLabel.text = Localization.Get("HUD_" + LoadingMgr.context.ToUpper() + "_TUTO_DESC");
            }
            else
            {
                tutorialSprite.spriteName = "HUD_" + LoadingMgr.context.ToUpper() + "_TUTO_SPRITE_REMOTE";
                tutorialLabel.text = Localization.Get("HUD_" + LoadingMgr.context.ToUpper() + "_TUTO_DESC_REMOTE");
            }
        }
        else
        {
            for (int i = 0; i < TutoObjects.Count; ++i)
                TutoObjects[i].gameObject.SetActive(false);

           _displayTips = false;
        }
	}
	
	/// <summary>
	/// While tips are shown this replaces the base Update entirely; the base class runs only when
	/// tips are off.
	/// </summary>
	override protected void Update() {
		if (_displayTips)
		{
			// Loading is timed only while all three buttons are inactive in the hierarchy; once
			// any of them is active, the else branch waits for a button press instead.
			if (!readyButton.gameObject.activeInHierarchy && !GyroButton.gameObject.activeInHierarchy && !MotionButton.gameObject.activeInHierarchy)
			{
				ElapsedTime += Time.deltaTime;
				// AO must exist and no level may be loading before IsReady is checked.
				if (AO != null && !Application.isLoadingLevel)
				{
					if (IsReady)
					{
						// ShortcutLoadingScreen skips the wait; otherwise the screen stays up for
						// at least LoadingMinimumDuration seconds of accumulated frame time.
						if (ShortcutLoadingScreen || ElapsedTime >= LoadingMinimumDuration) {
							LoadingInProgress = false;

							readyButton.WasDisabled();
                            GyroButton.WasDisabled();
                            MotionButton.WasDisabled();

                            // Focus goes to the ready button when it is itself active, otherwise
                            // to the gyro button.
                            if (readyButton.gameObject.activeSelf)
                            {
                                ReadyForce.ForceTVSelection();
                            }
                            else
                            {
                                GyroForce.ForceTVSelection();
                            }

                            if (GameCore.ServiceLocator<GameCore.GameContext>.Instance.Modes.IsRemoteConnected())
                            {
                                if (GameCore.ServiceLocator<GameCore.GameContext>.Instance.Bonjour.OffersInputChoice())
                                {
                                    GameCore.ServiceLocator<GameCore.GameContext>.Instance.Bonjour.SendEvent("LoadingFinish", null);
                                }
                            }

                            loadingLabel.gameObject.SetActive(false);

                            DebugMgr.Log("Loading Done, waiting a few more frames." + ElapsedTime);
                        }
					}
				}
				
			}
			else
			{
				// _startGame is set by StartButtonPressed, StartButtonPressedPrivate or
				// SwitchInput; until then this branch does nothing each frame.
				if (_startGame)
				{
					LoadingMgr.Ready = true;
					
					readyButton.gameObject.SetActive(false);
                    GyroButton.gameObject.SetActive(false);
                    MotionButton.gameObject.SetActive(false);

                    if (GameCore.ServiceLocator<GameCore.GameContext>.Instance.Modes.IsRemoteConnected())
					{
						if (GameCore.ServiceLocator<GameCore.GameContext>.Instance.Bonjour.OffersInputChoice())
						{
                            // The chosen input is sent as the bool's text: True for motion, False
                            // for gyro.
                            GameCore.ServiceLocator<GameCore.GameContext>.Instance.Bonjour.SendEvent("ChangeInputType", GameCore.ServiceLocator<GameCore.GameContext>.Instance.Modes.UseMotionInput.ToString());
						}
					}

					DebugMgr.Log("Loading Finished.");
					// Destroying the whole object ends this loading screen, so no later frame
					// reaches this code.
					DestroyObject (this.gameObject);
				}
			}
		}
		else
			base.Update();
	}

    public void StartButtonPressed()
    {
        _startGame = true;
    }

    void StartButtonPressedPrivate()
    {
        _startGame = true;
        DebugMgr.Log("_startGame set to true");
    }

    /// <summary>
    /// Sets the input mode from the argument and then starts the game; an argument other than Gyro
    /// or Motion is logged as an error, leaves UseMotionInput unchanged and still starts the game.
    /// </summary>
    void SwitchInput(string a_arg)
    {
        if (a_arg == "Gyro")
        {
            GameCore.ServiceLocator<GameCore.GameContext>.Instance.Modes.UseMotionInput = false;
            DebugMgr.Log("Gyro Selected");
        }
        else if (a_arg == "Motion")
        {
            GameCore.ServiceLocator<GameCore.GameContext>.Instance.Modes.UseMotionInput = true;
            DebugMgr.Log("Motion Selected");
        }
        else
        {
            DebugMgr.LogError("Bad argument : need Gyro or Motion and not : \"" + a_arg + "\"");
        }

        StartButtonPressedPrivate();
    }
}
