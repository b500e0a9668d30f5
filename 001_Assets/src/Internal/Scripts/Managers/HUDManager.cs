#define DEBUG_MGR

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using GameCore;

/// <summary>
/// Class responsible for managing the events related to game's huds.
/// </summary>
public class HUDManager : MonoBehaviour
{
	/// <summary>
	/// The game HUGs.
	/// </summary>
	public GameObject HUDPanel;
	public GameObject TutorialPanel;
	public GameObject CalibrationPanel;
	public GameObject IntroPanel;
	public GameObject PausePanel;
	public GameObject OutroPanel;
	public GameObject ResultPanel;
	public GameObject buyPanel;
	public GameObject buyProcessPanel;
	public GameObject verificationPanel;
	public GameObject OverlayFeedbackPanel;
	public GameObject RatingPanel;

	public GameObject CommonPanel;
	public GameObject MuteButton;
	public GameObject MenuButton;
	public GameObject CameraPreview;
	

	public UILabel ScoreLabel;
	public UILabel TimerLabel;

	/// <summary>
	/// The array of hp sprites.
	/// </summary>
	public UISprite[] Hps;

	#region internal members

	/// <summary>
	/// The owner game mode.
	/// </summary>
	GameMode ownerGameMode;
	/// <summary>
	/// Flag to know is playback is demanded.
	/// </summary>
	bool m_Continue = false;

	/// <summary>
	/// Custom exit action.
	/// </summary>
	OnGameCustomExit OnCustomExit;

	/// <summary>
	/// Stack element used to display the right panel.
	/// </summary>
	List<GameObject> PreviousPanels = new List<GameObject>();
	

	/// <summary>
	/// Game mode state used to check the replay credits.
	/// </summary>
	private GameModeState _boughtMgr;

	/// <summary>
	/// productId of current game
	/// </summary>
	private string _currentGameProductId;
	#endregion

	#region public members

	#region properties

	/// <summary>
	/// Do the game be continued ?
	/// </summary>
	public bool Continue
	{
		get
		{
			// Reading resets the flag: the first read after MarkContinue returns true, later reads
			// return false until the next MarkContinue.
			bool res = m_Continue;
			m_Continue = false;
			return res;
		}
		protected set
		{}
	}
	#endregion
	#endregion
	
	#region Behaviour methods
	/// <summary>
	/// Called on object awake.
	/// </summary>
	void Awake()
	{

		ownerGameMode = FindObjectOfType(typeof(GameMode)) as GameMode;

		if(!ownerGameMode)
		{
			DebugMgr.LogError("Coudn't retrieve game mode!");
		}
		
		// switches all HUD off by default
		ShowPanel(null);

		// And then hide the remaining HUD elements
		HideHud(true);

		// Static event: it is removed in OnDestroy so a destroyed HUD is not called back.
		MotionTracker.OnOutOfBoundsHandler += OnOutOfBounds;

		
	}

	void Start()
	{
		this._boughtMgr = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();
	}

	void OnDestroy()
	{
		MotionTracker.OnOutOfBoundsHandler -= OnOutOfBounds;
	}

	/// <summary>
	/// Called on object update.
	/// </summary>
	void Update()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			// Escape is the Android back key. It is ignored while a load is in progress.
			if(!LoadingMgr.IsLoadingInProgress && Input.GetKeyDown(KeyCode.Escape))
			{
				TogglePause();
			}
		}
	}

	public void TogglePause()
	{
		if (ownerGameMode != null)
		{
			// Pausing and resuming only happen in game states that allow an immediate pause.
			if(ownerGameMode.GetCurrentGameState().pausesImmediately)
			{
				if(!PausePanel.activeInHierarchy)
				{
					Pause();
				}
				else
				{
					Resume();
				}
			}
		}
	}
	#endregion

	#region internal methods
	/// <summary>
	/// Triggers the game Pause panel.
	/// </summary>
	private void Pause()
	{
		if (ownerGameMode != null)
		{
			if(ownerGameMode.GetCurrentGameState().pausesImmediately)
			{
				// The pause panel is activated directly, not through ShowPanel, so it never enters
				// PreviousPanels. The panel below it stays on top for Resume to reopen.
				ShowPanel(null);
				if(PausePanel != null)
					PausePanel.SetActive(true);
				ownerGameMode.PauseGame();
			}
		}
	}

	void GoToCalibration()
	{
		ShowPanel(CalibrationPanel);
	}
	/// <summary>
	/// Resumes the game after pause.
	/// </summary>
	private void Resume()
	{
		// Buy and verification panels are taken off the stack first, so Resume reopens the panel
		// shown before the buy flow.
		if(buyPanel != null && PreviousPanels.Contains(buyPanel))
		{
			PreviousPanels.Remove(buyPanel);
			buyPanel.SetActive(false);
			if(verificationPanel != null && PreviousPanels.Contains(verificationPanel))
			{
				PreviousPanels.Remove(verificationPanel);
				verificationPanel.SetActive(false);
			}
		}

		if(ownerGameMode != null)
		{
			ShowPanel(PreviousPanels[PreviousPanels.Count-1]);
			ownerGameMode.ResumeGame();
		}
		
	}
	#endregion

	#region public methods
	/// <summary>
	/// Hides every panel and the menu button, and optionally the camera preview, overlay feedbacks and common panel.
	/// </summary>
	/// <param name='hideChrome'>
	/// True: also hide the camera preview, overlay feedbacks and common panel.
	/// </param>
	internal void HideHud(bool hideChrome)
	{
		ShowPanel(null);
		
		if (MenuButton)
		{
			MenuButton.SetActive(false);
		}

		if (hideChrome)
		{
			if(CameraPreview)
			{
				CameraPreview.SetActive(false);
			}
		}

		if (hideChrome)
		{
			if (OverlayFeedbackPanel)
			{
				OverlayFeedbackPanel.SetActive(false);
			}
		}
		
		if (hideChrome)
		{
			if (CommonPanel)
			{
				CommonPanel.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Shows the game HUG defined by the passed instance.
	/// </summary>
	/// <param name='panelToDisplay'>
	/// The game Object to activate a display on screen.
	/// </param>
	internal void ShowPanel(GameObject panelToDisplay)
	{
		// PreviousPanels is a back stack. Showing the panel below the top pops the top, showing a
		// new panel pushes it, and reshowing the top changes nothing. Example: [HUD, Result] plus
		// HUD gives [HUD]; [HUD] plus Result gives [HUD, Result]. Null and ephemeral panels leave
		// the stack as it is.
		if(panelToDisplay != null)
		{
			if(!IsEphemerical(panelToDisplay))
			{
				if(PreviousPanels.Count == 0)
				{
					PreviousPanels.Add(panelToDisplay);
				}
				else if(PreviousPanels.Count > 1 && panelToDisplay == PreviousPanels[PreviousPanels.Count-2])
				{
					PreviousPanels.RemoveAt(PreviousPanels.Count-1);
				}
				else if(panelToDisplay != PreviousPanels[PreviousPanels.Count-1])
				{
					PreviousPanels.Add(panelToDisplay);
				}
			}
		}

		// Every managed panel is set here: only the one passed stays active, and null hides them
		// all.
		if(HUDPanel)
		{
			HUDPanel.SetActive(panelToDisplay == HUDPanel);
		}
		if(CalibrationPanel)
		{
			CalibrationPanel.SetActive(panelToDisplay == CalibrationPanel);
		}
		if(verificationPanel)
		{
			verificationPanel.SetActive(panelToDisplay == verificationPanel);
		}
		if(buyPanel)
		{
			buyPanel.SetActive(panelToDisplay == buyPanel);
		}
		if(buyProcessPanel)
		{
			buyProcessPanel.SetActive(panelToDisplay == buyProcessPanel);
		}
		if(PausePanel)
		{
			PausePanel.SetActive(panelToDisplay == PausePanel);
		}
		if(ResultPanel)
		{
			ResultPanel.SetActive(panelToDisplay == ResultPanel);
		}
		if(RatingPanel)
		{
			RatingPanel.SetActive(panelToDisplay == RatingPanel);
		}
		if(IntroPanel)
		{
			IntroPanel.SetActive(panelToDisplay == IntroPanel);
		}

		if(OutroPanel)
		{
			OutroPanel.SetActive(panelToDisplay == OutroPanel);
		}
		
		if(TutorialPanel)
		{
			TutorialPanel.SetActive(panelToDisplay == TutorialPanel);
		}

		// Extras default to hidden. A panel without a HUDPanel component shows none of them.
		bool needMenuButton = false;
		bool needMuteButton = false;
		bool needCameraPreview = false;
		bool needOverlayFeedbacks = false;
		bool needCommonPanel = false;
		
		//exclusive huds
		if(panelToDisplay != null)
		{
			HUDPanel panel = panelToDisplay.GetComponent<HUDPanel>();
			if(panel != null)
			{
				needMenuButton = panel.needMenuButton;
				needMuteButton = panel.needMuteButton;
				needCameraPreview = panel.needCameraPreview;
				needOverlayFeedbacks = panel.needOverlayFeedbacks;
				needCommonPanel = panel.needCommonPanel;

				if(!string.IsNullOrEmpty(panel.onEnableSound))
				{
					PlaySound(panel.onEnableSound);
				}
			}
		}

		//others huds options
		if(CameraPreview)
		{
			CameraPreview.SetActive(needCameraPreview);
		}
		if(MenuButton)
		{
			MenuButton.SetActive(needMenuButton);
		}
		if(MuteButton)
		{
			MuteButton.SetActive(needMuteButton);
		}
		if(OverlayFeedbackPanel)
		{
			OverlayFeedbackPanel.SetActive(needOverlayFeedbacks);
		}
		if(CommonPanel)
		{
			CommonPanel.SetActive(needCommonPanel);
		}
	}

	/// <summary>
	/// Quit game mode.
	/// </summary>
	void Quit()
	{
		// The exit action runs only if the player answers Yes. A No clears every registered
		// action.
		OnCustomExit+= ExitToQuit;
		AskGameExitConfirmation();
	}

	void ExitToQuit()
	{
		// Removes itself so a later confirmation does not run it again.
		if(OnCustomExit != null)
			OnCustomExit -= ExitToQuit;

		ServiceLocator<GameContext>.Instance.SoundManager.StopAll();
		LoadGameMode("MenuGameMode");
	}

	/// <summary>
	/// Restart game mode.
	/// </summary>
	void Restart()
	{
		OnCustomExit+= ExitToRestart;
		AskGameExitConfirmation();
	}

	void ExitToRestart()
	{
		if(OnCustomExit != null)
		{
			OnCustomExit -= ExitToRestart;
		}

		LoadGameMode(ServiceLocator<GameContext>.Instance.Modes.GetCurrentModeName());
	}

	/// <summary>
	/// Goes to a game mode.
	/// </summary>
	/// <param name="a_GameModeToLoad">A Game mode to load.</param>
	internal void LoadGameMode(string a_GameModeToLoad)
	{
		if(ownerGameMode != null)
		{
			ownerGameMode.Unload();
		}
		// Reset so the next mode starts at normal speed, whatever scale this one left.
		Time.timeScale = 1f;
		ServiceLocator<GameContext>.Instance.Modes.ChangeMode(a_GameModeToLoad);
	}

	/// <summary>
	/// Goes to game mode.
	/// </summary>
	/// <param name="a_GameModeToLoad">A Game mode to load.</param>
	public void GoToGameMode(string a_GameModeToLoad)
	{
		LoadGameMode(a_GameModeToLoad);
	}

	void AskGameExitConfirmation()
	{
		BKMessageBox.DisplayMessageBox(new BKMessageBoxData()
		{
			Type = BKMessageBoxType.MBT_YesNo,
			MessageBoxText = "HUD_EXIT_CONFIRMATION"
		});
		// The handler removes itself in OnExitResult, so each question gets exactly one answer.
		BKMessageBox.OnMessageBoxResult += new BKMessageBox.MessageBoxResultHandler(OnExitResult);
	}

	void OnExitResult(BKMessageBoxResult Result)
	{
		if(Result == BKMessageBoxResult.MBR_Yes)
		{
			if(OnCustomExit != null)
				OnCustomExit();
		}
		else
		{
			OnCustomExit = null;
		}
		// Delegate removal matches target and method, so this new instance removes the one added
		// in AskGameExitConfirmation.
		BKMessageBox.OnMessageBoxResult -= new BKMessageBox.MessageBoxResultHandler(OnExitResult);
	}

	/// <summary>
	/// Requests the game to be continued.
	/// </summary>
	internal void MarkContinue()
	{
		m_Continue = true;
	}

	/// <summary>
	/// The tutorial HUD was seen (true): it is hidden.
	/// </summary>
	internal void SetTutoHudSeen(bool seen)
	{
		if(TutorialPanel)
			TutorialPanel.SetActive(!seen);
	}

	/// <summary>
	/// Callback telling player is stopping
	/// </summary>
	/// <param name="type"> OutOfBounds type </param>
	private void OnOutOfBounds(MotionTracker.EOutOfBoundType type)
	{
		if (type == MotionTracker.EOutOfBoundType.Idle)
		{
			GoToCalibration();
		}
	}

	private void OnApplicationPause(bool _Pause)
	{
		DebugMgr.Log("OnApplicationPause:" + _Pause);
		// Going to the background pauses the audio, and the game when its state allows. On return
		// only the audio resumes; a game paused here waits for the player.
		if (_Pause)
		{
			AudioListener.pause = true;
			Pause();
		}
		else
		{
			AudioListener.pause = false;
		}
	}
	/// <summary>
	/// Delegate method of AHealthChangeArg. Update hp bar.
	/// </summary>
	/// <param name="hp">current hp</param>
	private void OnLifeChange(int hp)
	{
		if (Hps != null)
		{
			for (int i = 0; i < Hps.Length; ++i)
			{
				if(Hps[i] != null)
				{
					// Sprite i shows while i < hp. With hp 2 and three sprites, the first two
					// show; hp 0 or less hides them all.
					Hps[i].enabled = i < hp;
					TweenScale.Begin(Hps[i].gameObject, 1.0f, Vector3.one);
				}
			}
		}
	}

	public void PlaySound(string SoundName)
	{
		ServiceLocator<GameContext>.Instance.SoundManager.PlayOnce(SoundName);
	}

	/// <summary>
	/// Mutes or unmutes the sound (the mute button) and saves it in the options.
	/// </summary>
	public void OnMute()
	{
		ServiceLocator<GameContext>.Instance.SoundManager.ToggleMute();
		ServiceLocator<GameContext>.Instance.SoundManager.SaveSettings();
	}
	
	/// <summary>
	/// Executes the replay process - but don't call it before to check if the demand can be processed.
	/// </summary>
	public void ExecuteOnReplay()
	{
		if (this._boughtMgr.IsBought(this._currentGameProductId))
		{
			ExitToRestart();
		}
		else
		{
			// Set before ShowPanel hides the pause panel, so its OnDisable leaves the layer and
			// cameras off while the buy panel is up.
			PausePanel.GetComponent<PausePanel>().SuppressCameraCulling = true;
			ShowPanel(buyPanel);

			buyPanel.GetComponent<MenuBuyPanel>().SetMessage(0);
		}
	}

	/// <summary>
	/// This method triggers the restart of the game after credit verification
	/// </summary>
	public void OnReplay()
	{
		if (this._boughtMgr.IsBought())
		{
			ExitToRestart();
		}
		else
		{
			PausePanel.GetComponent<PausePanel>().SuppressCameraCulling = true;
			// Pause stops the game and shows the pause panel; ShowPanel then swaps that panel for
			// the buy panel.
			Pause();
			ShowPanel(buyPanel);

			buyPanel.GetComponent<MenuBuyPanel>().SetMessage(1);
		}
	}

	/// <summary>
	/// Shows the verification panel.
	/// </summary>
	void OnVerification()
	{
		PausePanel.GetComponent<PausePanel>().SuppressCameraCulling = true;
		ShowPanel(verificationPanel);
	}

	/// <summary>
	/// Buy more credit to play again.
	/// </summary>
	public void OnBuy()
	{
		PausePanel.GetComponent<PausePanel>().SuppressCameraCulling = true;
		ShowPanel(buyProcessPanel);
	}

    public void OnBought()
    {
		// Cleared before Resume, so the pause panel's next disable and enable toggle the culling
		// again.
		PausePanel.GetComponent<PausePanel>().SuppressCameraCulling = false;
        Resume();
        ExitToRestart();
    }

	public void ExecuteOnBack()
	{
		PausePanel.GetComponent<PausePanel>().SuppressCameraCulling = false;
		Resume();
	}

	/// <summary>
	/// "GoBack" of the buy process panel (error, No, Back): back to the panel shown before.
	/// </summary>
	void GoBack()
	{
		ExecuteOnBack();
	}

	public void ExecuteOnBackFromEphemerical()
	{
		// Reshows the top of the stack. Ephemeral panels never join it, so this leaves the buy
		// process or verification panel.
		ShowPanel(PreviousPanels[PreviousPanels.Count-1]);
	}

	private bool IsEphemerical(GameObject a_panelToDisplay)
	{
		// These two panels are never pushed on PreviousPanels.
		bool res = false;
		if(a_panelToDisplay == buyProcessPanel)
		{
			res = true;
		}
		else if(a_panelToDisplay == verificationPanel)
		{
			res = true;
		}

		return res;
	}
	#endregion

	/// <summary>
	/// Custom exit action signature.
	/// </summary>
	public delegate void OnGameCustomExit();
}
