/*
 * A final game state with id 1010. On entry it asks the mode handler to switch to the mode named
 * in GameModeName, and it never moves on by itself.
 */
#define DEBUG_MGR
using UnityEngine;
using GameCore;

internal class ExitState
	: AGameState
{
    public string GameModeName;
	
	internal override int StateId
	{
		get { return 1010; }
	}

    internal override void EnterState()
	{
		base.EnterState();
		ServiceLocator<GameContext>.Instance.Modes.ChangeMode(GameModeName);
		DebugMgr.Log("ExitState::Enter");
	}
	
	internal override int ResolveNextState()
	{
		return StateId;
	}

	internal override void LeaveState()
	{
		base.LeaveState();
		DebugMgr.Log("ExitState::Exit");
    }
}
