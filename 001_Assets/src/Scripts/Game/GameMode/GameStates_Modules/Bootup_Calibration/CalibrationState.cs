/*
 * Calibration state, id 1000. On entry it shows the calibration panel, points the camera effects
 * at the main camera, resets the skeleton, starts tracking and turns on the high preview. After a
 * one-second wait, each call reads a completion ratio from the tracker and marks the HUD to
 * continue once that ratio reaches 0.8. When the HUD reports continue, the state moves to
 * OutState, or to 1001 if OutState is not set. Leaving undoes the camera, tracking and preview
 * changes.
 */
#define DEBUG_MGR
using UnityEngine;
using GameCore;

public class CalibrationState
	: AGameState
{
	private bool m_finishCalibration = false;
	private float m_timer = 0f;
	private float m_waitTime = 1f;
	private bool m_startFade = true;
	
	private bool m_fadeInPlayed;
	private MotionTracker m_motionTracker;
	
	internal override int StateId
	{
		get { return 1000; }
	}
	
	internal override void EnterState()
	{
		base.EnterState();
		DebugMgr.Log("Starting Calibration State.",EDbgCategory.GAMESTATE);
		m_finishCalibration = false;
		
		if( HudManager )
		{
			HudManager.ShowPanel(HudManager.CalibrationPanel);
		}
		
		m_timer = 0;
		m_startFade = true;
		
		//---Camera ---
		ServiceLocator<CameraManager>.Instance.ResetMainEffect();

		MotionSkeleton.Reset();

		ServiceLocator<GameContext>.Instance.Modes.GetCurrentMode<GameMode>().Tracker.StartActivity();
		m_fadeInPlayed = false;
		MotionSkeleton.EnableHighPreview(true);
	}
	
	internal override int ResolveNextState()
	{
		if(m_startFade)
		{	
			// Example: at 60 frames per second the timer passes 1 second after about 61 calls;
			// until then the state returns its own id.
			m_timer += Time.deltaTime;
			if( m_timer > m_waitTime)
			{
				m_startFade = false;
				m_timer=0;
			}
			return base.ResolveNextState();
		}

		float ratio = ServiceLocator<GameContext>.Instance.Modes.GetCurrentMode<GameMode>().Tracker.IsActionDone(-2, 0);
		
		if( HudManager.Continue == true )
		{
			ratio = 1.0f;
		}
		
		m_finishCalibration = (ratio >= 0.8f);
		
		// m_fadeInPlayed makes MarkContinue fire only once per entry, even if the ratio stays at
		// or above 0.8.
		if(!m_fadeInPlayed && m_finishCalibration)
		{
			m_fadeInPlayed = true;
			HudManager.MarkContinue();
		}

		if( HudManager.Continue == true )
		{
			if(OutState)
			{
				return OutState.StateId;
			}

			return 1001;
		}
		return base.ResolveNextState();
	}
	
	internal override void LeaveState()
	{
		base.LeaveState();
		
		ServiceLocator<CameraManager>.Instance.ClearMainEffect();

		ServiceLocator<GameContext>.Instance.Modes.GetCurrentMode<GameMode>().Tracker.StopActivity();

		MotionSkeleton.EnableHighPreview(false);
	}
}
