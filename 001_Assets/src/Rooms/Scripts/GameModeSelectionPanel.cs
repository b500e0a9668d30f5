using System;
using System.Collections.Generic;
using System.Linq;
using GameCore;
using UnityEngine;

/// <summary>
/// Class which which is the game mode selection panel with different buttons
/// </summary>
public class GameModeSelectionPanel : CarouselBase
{
    // network state
    private bool m_canReachInternet = false;

    // indicate if a room has been found for multiplay
    private bool m_roomFound = false;

    //List of the selectable element, FOR EXAMPLE the faceCapture
	private List<string> m_selectableModes = new List<string>();

    //CurrentMode Name
	private string m_currentModeName = string.Empty;

	public GameObject BuyButton;

	//loc key
    public string LocKey_Cooldown = "COOLDOWN";

    public RemoteFoundFeedback remoteFeedback;

    //delay beetween two automatic connect attempt
	private float m_refreshAutoConnectDelay = 5f;

    /// <summary>
    /// function from the carousel
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        this.m_roomFound = false;
        // Cached here because InitializeElementList leaves this mode out of the carousel.
        this.m_currentModeName = ServiceLocator<GameContext>.Instance.Modes.GetCurrentModeName();
		
		DebugMgr.Log("CurrentGameModeName: " + this.m_currentModeName, EDbgCategory.GUI);
    }

    /// <summary>
    /// function from the carousel
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        // The buy button is shown exactly when IsBought() is false. SetActive is only called on a
        // mismatch.
        if (BuyButton.activeInHierarchy != !ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().IsBought())
        {
            BuyButton.SetActive(!ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().IsBought());		
        }

		// Rebuilds the visible buttons with the current buy and cooldown state.
		UpdateMenu(SelectedElementIndex);
       
        //subscribe for network status
        ServiceLocator<GameContext>.Instance.Network.StatusChanged += OnNetworkStatusChanged;

        // Read after subscribing, so later status changes still reach OnNetworkStatusChanged.
        this.m_canReachInternet = ServiceLocator<GameContext>.Instance.Network.CanReachInternet;
		
		// if the user isn't connected, try to connect automaticaly
		if (!ServiceLocator<GameContext>.Instance.Modes.IsRemoteConnected())
		{
			// This runs only when no remote is connected. OnDisable removes these handlers in
			// every case, which does nothing when they were never added.
			ServiceLocator<GameContext>.Instance.Bonjour.SetActivated(true);
			ServiceLocator<GameContext>.Instance.Bonjour.RoomFound += OnRoomFound;
			ServiceLocator<GameContext>.Instance.Bonjour.RoomLost += OnRoomLost;

            if (this.m_canReachInternet)
            {
                // Without internet, the search starts later from OnNetworkStatusChanged or from
                // the retry in Update.
                ServiceLocator<GameContext>.Instance.Bonjour.StartSearch();
            }
		}
    }

    /// <summary>
    /// function from the carousel
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();

        // unsubscibe for event room found/lost
		ServiceLocator<GameContext>.Instance.Bonjour.RoomFound -= OnRoomFound;
		ServiceLocator<GameContext>.Instance.Bonjour.RoomLost -= OnRoomLost;
		
		// disable the remote connection
		if (!ServiceLocator<GameContext>.Instance.Modes.IsRemoteConnected())
		{
			// Once a remote is connected, the search is left as it is.
			ServiceLocator<GameContext>.Instance.Bonjour.StopSearch();
		}

        //unsubscribe for network status
        ServiceLocator<GameContext>.Instance.Network.StatusChanged -= OnNetworkStatusChanged;
    }

    /// <summary>
    /// function which is called every fixedupdate
    /// </summary>
	void FixedUpdate()
	{
		// Runs every physics step so the cooldown text and the buy button follow the profile
		// without an explicit refresh.
		if (BuyButton.activeInHierarchy != !ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().IsBought())
        {
			BuyButton.SetActive(!ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().IsBought());		
        }
	
		UpdateMenu(SelectedElementIndex);
	}

	/// <summary>
	/// Will be called when the selected language is chosen
	/// </summary>
	public void SelectLanguage(string nextMenu)
	{
		LanguageService lsb = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();

		if(lsb != null)
		{
			lsb.SetLanguage(string.Empty);	
			ServiceLocator<GameContext>.Instance.Profile.Save();	
		}

		GoToNextPage (nextMenu);
	}
    
	/// <summary>
	/// function which init the game characteristic and fill the element list 
	/// </summary>
    protected override void InitializeElementList()
    {
        // We clear the list
        this.m_selectableModes.Clear();

        //we fill a string with the different game name, and don't save the current game mode
        var modeNames = ServiceLocator<GameContext>.Instance.Modes.GetModeNames();
        for (int i = 0; i < modeNames.Length; i++) 
        {    
            // Only the current mode is dropped; a name repeated in modeNames stays repeated.
            if ( modeNames[i] != this.m_currentModeName)
            {
                this.m_selectableModes.Add(modeNames[i]);
            }
        }
    }

    /// <summary>
    /// function which return the number of element in the list
    /// </summary>
    /// <returns></returns>
    protected override int GetElementCount()
    {
        // A null list counts as zero elements.
        return m_selectableModes != null ? m_selectableModes.Count : 0;
    }

    /// <summary>
    /// function which display the label and the image of each element.
    /// </summary>
    /// <param name="ButtonIndex"></param>
    /// <param name="CurrentElement"></param>
    protected override void SetButton(int ButtonIndex, int CurrentElement)
    {
        // Every carousel button must be an MSMenuGameSelectionButton, or the cast throws.
        MSMenuGameSelectionButton curButton = (MSMenuGameSelectionButton)Buttons[ButtonIndex];

		// CarouselButtons{FootGameMode, RunGameMode, SkiGameMode,PoolGameMode}
        if (m_selectableModes[CurrentElement] == "PoolGameMode" || m_selectableModes[CurrentElement] == "FootGameMode" || m_selectableModes[CurrentElement] == "RunGameMode" || m_selectableModes[CurrentElement] == "SkiGameMode")
		{
			// ask if the game mode is bought or not.
			bool bHasBeenBought = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().IsBought(m_selectableModes[CurrentElement]);
			
			// check if is cool down
			bool isCoolDown = ServiceLocator<GameContext>.Instance.Modes.GetCooldownModes().Contains (m_selectableModes[CurrentElement]);
			
			// Full display when IsBought() without argument is true, or when this mode is both in
			// cooldown and bought. Otherwise the locked view is shown, with a countdown only
			// during cooldown.
			if(ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().IsBought() || (isCoolDown == true && bHasBeenBought == true))
			{
				// Needs an entry for this mode name in byGameMode.
				var scoreInfo = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().byGameMode[m_selectableModes[CurrentElement]].bestScore;
				
				// chargement de sprite avec des identifiants precis -> NGUI
                curButton.logoSprite.spriteName = "Menu_" + m_selectableModes[CurrentElement] + "_Logo";
				
                // An empty score string means no score yet.
                if (scoreInfo.m_scoreStr.Length > 0)
                {
                    // le symbole de la medaille
                    curButton.highscoreMedal.spriteName = scoreInfo.GetMedalSpriteName();
                    curButton.highscoreMedal.MakePixelPerfect();// net apres le zoom

                    // Foot and Ski show the stored string as is; the other modes use GetScoreText.
                    if (m_selectableModes[CurrentElement] == "FootGameMode" || m_selectableModes[CurrentElement] == "SkiGameMode")
                    {
                        curButton.highscoreLabel.text = scoreInfo.m_scoreStr;
                    }
                    else
                    {
                        // le score a l'interieur
                        curButton.highscoreLabel.text = scoreInfo.GetScoreText();
                    }
                    
                }
                else
                {
                    curButton.highscoreMedal.spriteName = string.Empty;
                    curButton.highscoreLabel.text = Localization.Get("MENU_NO_HIGHSCORE");
                }
            
				// Buttons are reused across elements, so each branch sets CountdownGo explicitly.
				curButton.CountdownGo.SetActive(false);
			}
			else
			{

				if(isCoolDown == false)
				{
                    curButton.highscoreMedal.spriteName = string.Empty;
					curButton.highscoreLabel.text = Localization.Get("MENU_LOCKED");
					// There is no separator before the mode name. RunGameMode gives
					// "Menu_LockLogoRunGameMode", against "Menu_RunGameMode_Logo" when unlocked.
					curButton.logoSprite.spriteName = "Menu_LockLogo" + m_selectableModes[CurrentElement];
					curButton.CountdownGo.SetActive(false);
				}
				else
				{
					curButton.logoSprite.spriteName = "Menu_LockLogo" + m_selectableModes[CurrentElement];
                    curButton.highscoreMedal.spriteName = string.Empty;
					
					// compute cool down time
					var cooldownTimer = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().GetCooldownLeft(m_selectableModes[CurrentElement]);
					
					// display
					curButton.highscoreLabel.text = " ";            
					// Hours are unpadded, minutes and seconds take two digits: 1, 5 and 7 show as
					// "1:05:07".
					curButton.TimeLeftLabel.text = string.Format ("{0:0}:{1:00}:{2:00}", cooldownTimer.Hours, cooldownTimer.Minutes, cooldownTimer.Seconds);
					curButton.CountdownGo.SetActive(true);
				}
			}
		}
		// CarouselButtons{Setting} 
		else
		{
			// titre
			curButton.titleLabel.text = "Others";
			curButton.highscoreMedal.spriteName =string.Empty;
			curButton.highscoreLabel.text = Localization.Get("MENU_LOCKED");
			curButton.logoSprite.spriteName = "MotionSport_titre";
		}
		
		// indicateur de la current selection.
		curButton.titleLabel.text = Localization.Get ("MENU_" + m_selectableModes[CurrentElement].ToUpper() + "_NAME");	

    }

	/// <summary>
	/// Function which load the next game mode
	/// </summary>
	/// <param name="a_modeToLoad"></param>
	internal void LoadNextGameMode(string a_modeToLoad)
	{

		// A name not listed here does nothing, and a null name throws on Equals.
		if (a_modeToLoad.Equals ("FaceCapture"))
		{
            GoToNextPage ("MenuFaceCapture");
		}
		// selection des autres games mode
		else if (a_modeToLoad.Equals ("PoolGameMode"))
		{
			// The four sport modes all go through character customization first.
			GoToNextPage ("MenuCharacterCustomization");
		}
		else if (a_modeToLoad.Equals ("FootGameMode"))
		{
			GoToNextPage ("MenuCharacterCustomization");
		}
		else if (a_modeToLoad.Equals ("RunGameMode"))
		{
			GoToNextPage ("MenuCharacterCustomization");
		}
		else if (a_modeToLoad.Equals ("SkiGameMode"))
		{
			GoToNextPage ("MenuCharacterCustomization");
		}
    }

    /// <summary>
    /// function which is called every frame
    /// </summary>
    protected override void Update()
    {
        base.Update();

        //if the remote isn't connected and no room was found, we retry periodically
        if (!ServiceLocator<GameContext>.Instance.Modes.IsRemoteConnected() && !m_roomFound)
        {
            // Counts down in seconds of frame time, and each retry restarts the 5 s wait. A found
            // room stops the retries until OnRoomLost clears the flag.
            m_refreshAutoConnectDelay -= Time.deltaTime;
            if (m_refreshAutoConnectDelay <= 0f)
            {
                m_refreshAutoConnectDelay = 5f;
                ServiceLocator<GameContext>.Instance.Bonjour.StartSearch();
            }
        }
		
    }

	/// <summary>
	/// function which change the panel by the loading panel since he want to connect
	/// </summary>
	public void Connect()
	{
		// go on the loading panel with remote connect
		MenuLoading.s_LoadingType = MenuLoading.LoadingType.RemoteConnect;
        // The loading type is set before the page change so MenuLoading can read it.
        GoToNextPage("MenuLoading");
	}

	// Remote consoles
    private void OnRoomLost()
    {
        DebugMgr.LogError("On Room Lost");
        this.m_roomFound = false;

        GameMode gameMode = ServiceLocator<GameContext>.Instance.Modes.GetCurrentMode<GameMode>();

        // The flag changes in any mode, but the search and the feedback are only touched while the
        // menu mode is current.
        if (gameMode is MenuGameMode)
        {
			// relance la recherche
            ServiceLocator<GameContext>.Instance.Bonjour.StartSearch();
            remoteFeedback.SetFound(false);
        }
    }

    private void OnRoomFound()
    {
        DebugMgr.LogError("On Room Found");
        // Setting this stops the periodic retry in Update.
        this.m_roomFound = true;

        GameMode gameMode = ServiceLocator<GameContext>.Instance.Modes.GetCurrentMode<GameMode>();

        if (gameMode is MenuGameMode)
        {
			// arrete la recherche
            ServiceLocator<GameContext>.Instance.Bonjour.StopSearch();
            remoteFeedback.SetFound(true);
        }
    }

    /// <summary>
    /// function when there is a change on the network
    /// </summary>
    /// <param name="arg_canReachInternet"></param>
    void OnNetworkStatusChanged(bool arg_canReachInternet)
    {
        m_canReachInternet = arg_canReachInternet;

        // Losing the network does not stop a running search; only regaining it starts one.
        if (arg_canReachInternet)
        {
			ServiceLocator<GameContext>.Instance.Bonjour.StartSearch();
        }
    }   
}
