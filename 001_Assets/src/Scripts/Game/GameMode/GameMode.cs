/*
 * Base class for game modes. Each mode is a component that gathers its sibling AGameState
 * components into a table keyed by state id and runs them as a state machine. PreLoadStart builds
 * that table and a ModeSession. PostLoadStart registers the mode with the mode handler and tells
 * every state that the mode has loaded. Update asks the current state for the next id and assigns
 * it to State, whose setter leaves the old state, follows a skip redirect and enters the new one.
 * ModeHandlerBase gives handlers a list of modes and a current mode.
 */
#define DEBUG_MGR
using UnityEngine;
using System.Collections.Generic;
using GameCore;

namespace GameCore
{
	internal abstract class ModeHandlerBase
		: ModeHandler
	{
		protected GameMode currentMode;

		protected List<GameMode> modes;

		protected string modeName;

		public ModeHandlerBase()
		{
			modes = new List<GameMode>();
		}
	}
}

public abstract class GameMode
	: BKMonoBehaviour
{
	public MotionTracker Tracker = new MotionTracker();
	
	private int m_previousState;
	/// <summary>
	/// -1 means no state is current: GetCurrentGameState returns null and the setter does not call
	/// LeaveState.
	/// </summary>
	private int m_state = -1;
	
	internal ModeSession modeSession;
	
	internal abstract int ModeId { get; }
	
	public int previousState
	{
		get { return m_previousState; }
	}
	
	public int State
	{
		get { return m_state; }
		protected set
		{
			// Assigning the current id does nothing, so a state that returns its own id from
			// ResolveNextState stays put and is not entered again.
			if (value != m_state)
			{
				// Leave the previous State
				if (m_state != -1)
				{
					if(GetCurrentGameState() != null)
					{
						GetCurrentGameState().LeaveState();
					}
				}
				
				// This records the id as it was before any skip redirect. The requested id must be
				// a key in GameStates, or the dictionary indexer throws.
				m_previousState = m_state;
				
				// The skip is checked once. If state A skips to B, B is stored and entered, and
				// B's own CanSkip is not consulted. If SkipStateId gives -1, the mode is left with
				// no current state.
				if (GameStates[value].CanSkip)
				{
					value = GameStates[value].SkipStateId;
				}
				
				m_state = value;
				
				if(GetCurrentGameState() != null)
				{
					GetCurrentGameState().EnterState();
				}
			}
		}
	}
	
	protected Dictionary<int, AGameState> GameStates;
	public AGameState EntryState;
	
	protected GameMode()
	{
	}
	
	
	internal virtual void EnterMode()
	{
		DebugMgr.Log("Entering mode");
		
		// If m_state already equals the entry id, the setter does nothing: the entry state is not
		// entered again and previousState stays -1.
		m_previousState = -1;
		State = EntryState.StateId;
	}
	
	internal virtual void LeaveMode()
	{
		if (Tracker != null)
		{
			Tracker.StopActivity();
		}
		
		// The state is left only if it is still active, and m_state keeps its id. A later
		// EnterMode with the same entry id therefore does not enter it again.
		if (GetCurrentGameState() != null)
		{
            if (GetCurrentGameState().IsActive())
            {
                GetCurrentGameState().LeaveState();
            }
        }
		
		DebugMgr.Log("Leaving mode");
	}
	
	public virtual void Unload()
	{
	}
	
	void Awake()
	{
		RequiresSubSceneLoad();
	}

    void OnDestroy()
    {
        // The mode unregisters itself from the mode handler before its session reference is
        // dropped.
        ServiceLocator<GameContext>.Instance.Modes.LeaveMode(this);
		
		modeSession = null;
    }

	protected override void PreLoadStart()
	{
        AGameState[] states = GetComponents<AGameState>();
		
		modeSession = new ModeSession(name);
		modeSession.Initialize();
		
		DebugMgr.Log("Num GameStates Detected: " + states.Length, EDbgCategory.GAMESTATE);
		
		GameStates = new Dictionary<int, AGameState>();
		foreach(AGameState state in states)
		{
			AGameState found = null;
			// For duplicate ids, the first component returned by GetComponents is kept and each
			// later one is logged.
			if(!GameStates.TryGetValue(state.StateId, out found))
			{
				GameStates.Add(state.StateId, state);
			}
			else
			{
				DebugMgr.LogError("Can't have 2 GameStates of the same ID " + state.StateId + " Class.");
			}
		}
	}
	
	protected override void PostLoadStart()
	{
		// The mode registers with the handler first, and only then is each AGameState component
		// notified through OnModeLoaded.
		ServiceLocator<GameContext>.Instance.Modes.EnterMode(this);
		
		AGameState[] states = GetComponents<AGameState>();
		foreach(AGameState bkgameState in states)
		{
			bkgameState.OnModeLoaded();
		}
	}
	
	
	protected virtual void Update()
	{		
		// Nothing runs, the tracker update included, until the mode reports ready and a state is
		// current.
		if(IsReady == false || GetCurrentGameState() == null)
		{
			return;
		}

		if (Tracker != null)
		{
			Tracker.Update(false);
		}
		
		// The id is captured before ResolveNextState, so a State change made during that call wins
		// over the value it returns.
		int prevState = State;
		int newState = GetCurrentGameState().ResolveNextState();
		
		// Only apply the new state if the state was not changed meanwhile
		if (prevState == State)
		{
			State = newState;
		}		
	}
	
	public virtual void PauseGame()
	{
		if(GetCurrentGameState() != null)
		{
			// Only a state flagged pausesImmediately freezes time and gets OnPause. ResumeGame
			// restores time scale 1 whenever a state is current.
			if(GetCurrentGameState().pausesImmediately)
			{
				Time.timeScale = 0f;
				DebugMgr.Log("ManageImmediatePause");
				GetCurrentGameState().OnPause();
				DebugMgr.Log("PauseGame");
			}
		}
	}
	
	public virtual void ResumeGame()
	{
		if(GetCurrentGameState() != null)
		{
			Time.timeScale = 1f; 
			DebugMgr.Log("ManageImmediateResume");
			GetCurrentGameState().OnResume();
			
			DebugMgr.Log("ResumeGame");
		}
	}
	
	internal AGameState GetCurrentGameState()
	{
		if(m_state == -1)
		{
			return null;
		}
		
		// An id with no registered state is logged and gives null, which Update treats as nothing
		// to run.
		AGameState returned = null;
		if(GameStates.TryGetValue(m_state, out returned) == false)
		{
			DebugMgr.Log("State get : " + m_state + " failed to find");
		}
		
		return returned;
	}
	
	public virtual void ExitToMainMenu()
	{
		Time.timeScale = 1f; 

        // The change to MenuGameMode is requested before the current scene is unloaded.
        ServiceLocator<GameContext>.Instance.Modes.ChangeMode("MenuGameMode");
        ServiceLocator<GameContext>.Instance.SceneMgr.UnloadScene();
	}

    private void ExitToMainMenuPrivate()
    {
        Time.timeScale = 1f;

        ServiceLocator<GameContext>.Instance.Modes.ChangeMode("MenuGameMode");
        ServiceLocator<GameContext>.Instance.SceneMgr.UnloadScene();
    }
}
