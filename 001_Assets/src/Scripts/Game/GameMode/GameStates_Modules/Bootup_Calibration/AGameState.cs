/*
 * Base class for the states a GameMode runs, each identified by StateId. EnterState marks the
 * state active and, like OnModeLoaded, fetches the HUDManager and MenuRoot components from the
 * object tagged UIManager when one exists. LeaveState clears the active flag. By default
 * ResolveNextState returns the state's own id, which means stay. A state whose CanSkip is true
 * redirects to its OutState's id.
 */
#define DEBUG_MGR
using UnityEngine;

public abstract class AGameState
	: MonoBehaviour
{
	internal bool pausesImmediately = false;
	private bool m_isRegistered = false;
	
	internal abstract int StateId { get; }

	protected AGameState()
	{
	}

	internal virtual bool CanSkip
	{
		get { return false; }
	}

	internal virtual int SkipStateId
	{
		get
		{
			if (OutState != null)
			{
				return OutState.StateId;
			}
			
			DebugMgr.LogError("Can't skip a state that has no fallback state.");
			// -1 is the mode's id for no state, so a mode that skips here ends up with no current
			// state.
			return -1;
		}
	}
	
	internal bool IsActive()
	{
	   return m_isRegistered;
	}
	

	public AGameState OutState;
	
	
	internal virtual void EnterState()
	{
		m_isRegistered = true;
		GameObject tempObject = GameObject.FindGameObjectWithTag("UIManager");
		if(tempObject != null)
		{
			HudManager = tempObject.GetComponent<HUDManager>();
			MenuRootInstance = tempObject.GetComponent<MenuRoot>();
		}
	}
	
	internal virtual int ResolveNextState()
	{
		return StateId;
	}
	
	
	internal virtual void OnModeLoaded()
	{
		GameObject tempObject = GameObject.FindGameObjectWithTag("UIManager");
		if(tempObject != null)
		{
			HudManager = tempObject.GetComponent<HUDManager>();
			MenuRootInstance = tempObject.GetComponent<MenuRoot>();
		}
	}
	
	internal virtual void LeaveState()
	{
		m_isRegistered = false;
	}
	
	internal virtual void OnPause()
	{
	}

	internal virtual void OnResume()
	{
	}
	
	protected HUDManager HudManager;
	protected MenuRoot MenuRootInstance;
}
