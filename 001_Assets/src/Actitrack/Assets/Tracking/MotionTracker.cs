/*
 * Turns skeleton readings from MotionSkeleton and player input into action scores and
 * out-of-bounds warnings. A caller drives Update once per frame: it always adds time to the
 * activity totals, and while the tracker is enabled it also picks an out-of-bounds state, counts
 * idle time and raises OnOutOfBoundsHandler. IsActionDone folds a TrackAction's primary, secondary
 * and counter ids into one score; each id goes either to one of three hand-coded cases (-2, -1, 0)
 * or to the EMotionAction rules in getLegacyActionState. The idle counter is shared: past 2
 * seconds every action scores 0. The tracker starts disabled, so Resume must be called before
 * Update does more than timing.
 */
using UnityEngine;
using GameCore;

public class MotionTracker
{

	/// <summary>
	/// Values passed to OnOutOfBoundsHandler; Update assigns None, TooClose, Left, Right and
	/// TooSlow, raises Idle separately, and sends None to withdraw an earlier warning.
	/// </summary>
	public enum EOutOfBoundType {
		None = 0,
		Left, 
		Right,
		Top,
		TooFar,
		TooClose,
		Idle,
		TooSlow
	}
	
	public delegate void OutOfBoundsHandler(EOutOfBoundType type);
	
	/// <summary>
	/// Static, so every MotionTracker instance raises the same event; each raise is skipped when
	/// there are no subscribers.
	/// </summary>
	public static event OutOfBoundsHandler OnOutOfBoundsHandler;

	/// <summary>
	/// Updated from Update and reset by EnableTracker(true); a score above 0.9 from it takes
	/// priority over every other out-of-bounds state.
	/// </summary>
	TooCloseGesture m_TooCloseGesture = new TooCloseGesture();
	/// <summary>
	/// Display names indexed by EMotionAction value, filled in the constructor.
	/// </summary>
	string[] m_actionsNames;


	public MotionTracker() {
		
		#region legacy actions
		// Sized from the EMotionAction value count, while the assignments below fill indexes 0 to
		// 54: an enum with fewer than 55 values makes the constructor throw
		// IndexOutOfRangeException, and extra values keep null names. Names match enum values only
		// by position, so reordering the enum needs the same change here.
		m_actionsNames = new string[System.Enum.GetValues(typeof(EMotionAction)).Length];
		
		m_actionsNames[0] = "none";
		
		//body going left, or player going left
		m_actionsNames[1] = "Body-Left";
		//body going right, or player going right
		m_actionsNames[2] = "Body-Right";
		//hand going left, or player going left
		m_actionsNames[3] = "Hand-Left";
		//hand going right, or player going right
		m_actionsNames[4] = "Hand-Right";
		//hand going Up, applies for hands
		m_actionsNames[5] = "HandL-Up";
		m_actionsNames[6] = "HandL-Down";
		m_actionsNames[7] = "HandR-Up";
		m_actionsNames[8] = "HandR-Down";
		
		m_actionsNames[9] = "Body-Center";
		
		
		m_actionsNames[10] = "HandL-isUp";
		m_actionsNames[11] = "HandR-isUp";
		m_actionsNames[12] = "HandL-isLeft";
		m_actionsNames[13] = "HandR-isRight";
		
		
		m_actionsNames[14] = "Hands-Up";
		m_actionsNames[15] = "Hands-Down";
		
		m_actionsNames[16] = "HandL-isStrictUp";
		m_actionsNames[17] = "HandR-isStrictUp";
		
		
		
		m_actionsNames[18] = "Hands-areUp";
		m_actionsNames[19] = "Hands-areStrictUp";
		
		
		m_actionsNames[20] = "HandL-isDown";
		m_actionsNames[21] = "HandR-isDown";
		
		m_actionsNames[22] = "Hands-areDown";
		
		m_actionsNames[23] = "HandL-isStrictDown";
		m_actionsNames[24] = "HandR-isStrictDown";
		
		m_actionsNames[25] = "Hands-areStrictDown";
		
		m_actionsNames[26] = "Hands-areLeftRight";
		m_actionsNames[27] = "Crouch";
		
		
		m_actionsNames[28] = "Forward";
		m_actionsNames[29] = "Backward";
		
		m_actionsNames[30] = "Body-isLeft";
		m_actionsNames[31] = "Body-isRight";
		
		m_actionsNames[32] = "Body-movesLeft";
		m_actionsNames[33] = "Body-movesRight";
		
		m_actionsNames[34] = "Body-movesAny";
		
		
		m_actionsNames[35] = "Hands-areStrictUpDown";
		m_actionsNames[36] = "Hands-areAnyWhere";
		
		
		
		//new actions
		//any Hand going left or right, or player going left or right
		m_actionsNames[37] = "AnyHand-LeftRight";
		//any Hand strictly up (above the head)
		m_actionsNames[38] = "AnyHand-isStrictUp";
		m_actionsNames[39] = "AnyHand-isStrictDown";
		//any Hand going Up, no matter what is the hand height
		m_actionsNames[40] = "AnyHand-isUp";
		m_actionsNames[41] = "AnyHand-isDown";
		
		m_actionsNames[42] = "AnyHand-isStrictUpDown";
		
		m_actionsNames[43] = "AnyHand-isAnyWhere";
		
		
		
		//any body part moving clearly in any direction
		m_actionsNames[44] = "AnyBody-StrictMoves";
		
		//any body part moving clearly in any direction, AND any hand being up (head or below, with or without active moves)
		m_actionsNames[45] = "AnyBody-Moves-AnyHandIsUp";
		
		//any body part moving clearly in any direction, AND any hand being strictly up (head)
		m_actionsNames[46] = "AnyBody-Moves-AnyHandIsStrictUp";
		
		//any body part moving clearly in any direction, AND any hand being up or strictly up (head)
		m_actionsNames[47] = "AnyBody-Moves-AnyHandIsStrictUpOrUp";
		
		
		
		
		
		//any body part moving clearly in any direction (stronger), AND any hand being up (head or below, with or without active moves)
		m_actionsNames[48] = "AnyBody-StrictMoves-AnyHandIsUp";
		
		//any body part moving clearly in any direction (stronger), AND any hand being strictly up (head)
		m_actionsNames[49] = "AnyBody-StrictMoves-AnyHandIsStrictUp";
		
		//any body part moving clearly in any direction (stronger), AND any hand being up or strictly up (head)
		m_actionsNames[50] = "AnyBody-StrictMoves-AnyHandIsStrictUpOrUp";
		
		
		
		
		//used in case only noise is needed
		m_actionsNames[51] = "AnyNoise";
		
		m_actionsNames[52] = "AnyHandMoves-UpDown";
		m_actionsNames[53] = "AnyHandMoves-LeftRight";
		m_actionsNames[54] = "AnyHandMoves-UpDownLeftRight";
		#endregion
	}

	/// <summary>
	/// Seconds of low activity counted by Update; above 2 every IsActionDone call returns 0, above
	/// 7 Update raises Idle. Cleared when activity returns or the tracker is enabled.
	/// </summary>
	float m_OutOfBoundIdleCount = 0;


	/// <summary>
	/// False until Resume is called; while false, Update only accumulates the activity timers.
	/// </summary>
	bool m_bEnable;
	
	/// <summary>
	/// Timers for getPercentActivity: elapsed grows on every Update, active only on frames whose
	/// Activity input is at least 0.004.
	/// </summary>
	float m_elapsedTime = 0f;
	float m_activeTime = 0f;

	/// <summary>
	/// State of the id -2 gesture in IsActionDone: m_fSteamTime is only ever set to 0.5 or 0 and
	/// acts as an armed flag, m_fSteamLastDown sums the time during which a hand Y value kept
	/// decreasing, and the two Prev fields hold the hand Y values from the last such step.
	/// </summary>
	private float m_fSteamTime;
	private float m_fSteamLastDown;
	private float m_fSteamPrevLHand;
	private float m_fSteamPrevRHand;
	
	/// <summary>
	/// State from the previous enabled Update; a change restarts the warning timer. EnableTracker
	/// does not reset it.
	/// </summary>
	EOutOfBoundType m_LastOutOfBoundType = EOutOfBoundType.None;
	/// <summary>
	/// Seconds the current out-of-bounds state has lasted; above 0 means a warning may be showing,
	/// so leaving that state sends None first.
	/// </summary>
	float m_RedirectorInterval = 0; 




	/// <summary>
	/// Gets the actions names.
	/// </summary>
	/// <value>The actions names.</value>
	public string[] ActionsName{get{return m_actionsNames;}}



	/// <summary>
	/// Gets the action count.
	/// </summary>
	/// <returns>The action count.</returns>
	public int getActionCount()
	{
		// Equals the EMotionAction value count, not the number of names assigned.
		return m_actionsNames.Length;
	}

	/// <summary>
	/// Gets the name of the action.
	/// </summary>
	/// <returns>The action name.</returns>
	/// <param name="id">Identifier.</param>
	public string getActionName(int id)
	{
		// An out-of-range id returns a placeholder text instead of throwing; an in-range slot that
		// was never assigned returns null.
		if(id >= 0 && id<m_actionsNames.Length)
			return m_actionsNames[id];
		return "action not found";
	}

	/// <summary>
	/// Starts the activity.
	/// </summary>
	public void StartActivity()
	{
		// Both timers are cleared first, so the log below reports 0.
		m_elapsedTime=0;
		m_activeTime=0;

		DebugMgr.Log("Motion Activity started : " + getPercentActivity(), EDbgCategory.MOTION);
	}
	/// <summary>
	/// Stops the activity.
	/// </summary>
	public void StopActivity()
	{
		// Only logs; Update keeps adding to both timers after this.
		DebugMgr.Log("Motion Activity stopped : " + getPercentActivity(), EDbgCategory.MOTION);
	}

	/// <summary>
	/// Gets the percent activity.
	/// </summary>
	/// <returns>The percent activity.</returns>
	public float getPercentActivity()
	{
		// Avoids dividing by zero before the first Update.
		if(m_elapsedTime ==0)
			return 0;
		
		// A ratio from 0 to 1, not a percentage: 30 active seconds out of 60 elapsed gives 0.5.
		return (m_activeTime/m_elapsedTime);
	}
	
	/// <summary>
	/// Resume this instance.
	/// </summary>
	public void Resume()
	{

		// Enabling also clears the idle and warning timers and resets the too-close gesture.
		EnableTracker(true);
		DebugMgr.Log("Motion Tracker resumed", EDbgCategory.MOTION);

	}
	/// <summary>
	/// Pause this instance.
	/// </summary>
	public void Pause()
	{
		// Disabling leaves the idle and warning counters as they are.
		EnableTracker(false);
		DebugMgr.Log("Motion Tracker paused", EDbgCategory.MOTION);

	}

	/// <summary>
	/// Determines whether the specified action is done.
	/// </summary>
	/// <returns><c>true</c> if the specified action is done; otherwise, <c>false</c>.</returns>
	/// <param name="action">Action.</param>
	public float IsActionDone(TrackAction action)
	{
		// A null action scores 0, the same as not done.
		if (action == null)
			return 0;

		// Id 0 here means no counter action, so the right-hand case behind id 0 can only serve as
		// a primary id. A counter action scoring above 0.9 returns -1, which TrackAction scores as
		// an immediate miss before the primary is checked.
		if (action.TrackCounterEventId != 0)
		{
			if (IsActionDone(action.TrackCounterEventId, action.EvalDuration) > 0.9f)
			{
				return -1.0f;
			}
		}

		// Combined result: primary above 0.9 with a secondary gives 1.0 if the secondary is also
		// above 0.9, else 0.5; primary at or below 0.9 with a done secondary gives 0.25; otherwise
		// the primary score is returned as is, including partial values such as 0.4 from ids -1
		// and 0.
		float actionState = IsActionDone(action.TrackEventId, action.EvalDuration);
		if (actionState > 0.9f)
		{
			if (action.TrackSecondaryEventId != 0)
			{
				if (IsActionDone(action.TrackSecondaryEventId, action.EvalDuration) > 0.9f)
				{
					return 1.0f;
				}
				else
				{
					return 0.5f;
				}
			}
		}
		else 
		{
			if (action.TrackSecondaryEventId != 0)
			{
				if (IsActionDone(action.TrackSecondaryEventId, action.EvalDuration) > 0.9f)
				{
					return 0.25f;
				}
			}
		}
		return actionState;
	}


	/// <summary>
	/// Enables the tracker.
	/// </summary>
	/// <param name="bEnable">If set to <c>true</c> the tracker is enabled.</param>
	private void EnableTracker(bool bEnable)
	{
		m_bEnable = bEnable;
		if(bEnable)
		{
			// Without these resets an idle count above 7 kept from before a pause would raise Idle
			// on the first low-activity Update.
			m_RedirectorInterval = 0; 
			m_OutOfBoundIdleCount =0;

			m_TooCloseGesture.Reset();
		}
	}


	/// <summary>
	/// Update the tracker evaluations
	/// </summary>
	/// <param name="bcheckIdle">If set to <c>true</c> bcheck idle.</param>
	public void Update(bool bcheckIdle)
	{
		// Runs before the enable check, so activity timing continues while paused.
		m_elapsedTime += Time.deltaTime;
		// The same 0.004 Activity threshold decides idleness further down.
		if(ServiceLocator<GameContext>.Instance.Input.GetAction(ServiceLocator<GameContext>.Instance.Input.ActivePlayer, EInputAction.Activity).GetValue()>=0.004f)
			m_activeTime += Time.deltaTime;

		if(!m_bEnable)
			return;
		// update gestures
		m_TooCloseGesture.Update();


		// Checks below run in priority order and only the first match counts; redirTimer then sets
		// the delay before warning: 0 for TooClose, 3 seconds for Left or Right, 4 for TooSlow.
		EOutOfBoundType screen = EOutOfBoundType.None;
		//if too far or too close, time before warning redirector (in seconds)
		float redirTimer = 3;

		if (m_TooCloseGesture.IsGestureDone() > 0.9f)
		{
			screen = EOutOfBoundType.TooClose;
			redirTimer = 0;
		}
		else if(ServiceLocator<GameContext>.Instance.Input.GetAction(ServiceLocator<GameContext>.Instance.Input.ActivePlayer, EInputAction.Horizontal).GetValue() < 0.35f) {
			screen = EOutOfBoundType.Left;
			redirTimer = 3;
		}
		else if(ServiceLocator<GameContext>.Instance.Input.GetAction(ServiceLocator<GameContext>.Instance.Input.ActivePlayer, EInputAction.Horizontal).GetValue() > 0.65f) {
			screen = EOutOfBoundType.Right;
			redirTimer = 3;
		}
		else if(MotionSkeleton.getCaptureFPS() < 10) {
			screen = EOutOfBoundType.TooSlow;
			redirTimer = 4;
		}

		// Low activity adds idle time only when the camera feature is observed and the caller
		// asked for idle checks; otherwise the counter keeps its value, neither growing nor
		// resetting.
		if(ServiceLocator<GameContext>.Instance.Input.GetAction(ServiceLocator<GameContext>.Instance.Input.ActivePlayer, EInputAction.Activity).GetValue()<0.004f)
		{
			if(ServiceLocator<GameContext>.Instance.Input.IsFeatureObserved(DeviceFeature.Camera) && bcheckIdle)
			{
				m_OutOfBoundIdleCount += Time.deltaTime;
				// Past 7 seconds Idle is raised on every such frame and the method returns early,
				// so the warning logic below is skipped while these conditions hold.
				if(m_OutOfBoundIdleCount>7)
				{
					if(OnOutOfBoundsHandler != null)
					{
						OnOutOfBoundsHandler(EOutOfBoundType.Idle);
					}
					return;
				}
			}
		}
		else
		{
			// Any frame with activity at or above 0.004 clears the idle count, which also lifts
			// the zero-score rule in IsActionDone.
			m_OutOfBoundIdleCount = 0;
		}


		// On a change, a warning that was timing (interval above 0) is withdrawn with None and the
		// new state times from 0. Example: Left for 5 seconds then Right sends None, then Right
		// once 3 more seconds pass.
		if(m_LastOutOfBoundType!=screen)
		{
			if(m_RedirectorInterval>0 && OnOutOfBoundsHandler!=null)
				OnOutOfBoundsHandler(EOutOfBoundType.None);
			
			m_RedirectorInterval=0;
		}
		
		
		m_LastOutOfBoundType=screen;
		
		//if too far or too close, send request to display the Timer if after time "redirTimer"
		if(screen != EOutOfBoundType.None)
		{
			// Example at 60 fps: Left adds about 0.0167 per frame, passes 3 after about 180 frames
			// and then raises Left on every later frame, not once. TooClose, with a limit of 0,
			// fires on its first frame.
			m_RedirectorInterval += Time.deltaTime;
			if(m_RedirectorInterval > redirTimer)
			{
				if(OnOutOfBoundsHandler!=null) OnOutOfBoundsHandler(screen);
			}
		}
		else
		{
			// Back in bounds: withdraw a warning that had started timing.
			if(m_RedirectorInterval > 0 && OnOutOfBoundsHandler != null)
				OnOutOfBoundsHandler(EOutOfBoundType.None);
			m_RedirectorInterval = 0;
		}
		
	}
	
    /// <summary>
	/// Determines whether the specified action id is done.
	/// </summary>
	/// <returns><c>1.0f</c> currently performing the action; <c>0.0f</c> not performing the action; Value inbetween: action is in progress.</returns>
	/// <param name="actionID">Action identifier.</param>
	/// <param name="evalDuration">Evaluation duration.</param>
	public float IsActionDone(int actionID, int evalDuration)
	{
		float res = 0f;

		// Applies to every id, including the hand-coded ones, so the -2 gesture state does not
		// advance while idle.
		if(m_OutOfBoundIdleCount>2.0f)
			return 0.0f;

		// 0 selects the default window of 5 passed to MotionSkeleton.
		if(evalDuration == 0)
			evalDuration = 5;
		

		// Zero and negative ids select hand-coded gestures and positive ids must be EMotionAction
		// values, so the "none" name at index 0 is not reached through this path.
		if(actionID <=0)
		{
			switch(actionID)
			{
			// Two-step gesture spread over calls, so it must be polled each frame. It arms when
			// both hands are flagged up, both hand Y values are below head Y and it is not already
			// armed, recording the hand Y values. While armed, each call where either hand's Y
			// decreased since the last recorded step adds deltaTime to m_fSteamLastDown.
			case -2:
			{ 	
				if(MotionSkeleton.getActisLHandUp()!=0 && MotionSkeleton.getLHandY()<MotionSkeleton.getHeadY() && 
				   MotionSkeleton.getActisRHandUp()!=0 && MotionSkeleton.getRHandY()<MotionSkeleton.getHeadY() && 
				   m_fSteamTime < 0.01f)
				{
					m_fSteamPrevLHand = MotionSkeleton.getLHandY();
					m_fSteamPrevRHand = MotionSkeleton.getRHandY();
					m_fSteamTime = 0.5f;
					m_fSteamLastDown = 0;
				}
				else if(m_fSteamTime > 0 && (m_fSteamPrevLHand>MotionSkeleton.getLHandY() || m_fSteamPrevRHand>MotionSkeleton.getRHandY()))
				{
					m_fSteamLastDown += Time.deltaTime;
					m_fSteamPrevLHand = MotionSkeleton.getLHandY();
					m_fSteamPrevRHand = MotionSkeleton.getRHandY();
				}
				else if(m_fSteamTime > 0 && m_fSteamLastDown > 0.1f)
				{
					DebugMgr.Log("DONE "+m_fSteamLastDown, EDbgCategory.MOTION);
					res = 1.0f;
					m_fSteamTime = 0.0f;
					m_fSteamLastDown=0;
				}
				else if(m_fSteamTime > 0)
				{
					// An armed gesture with no decrease and too little time is cancelled when
					// either hand Y exceeds 0.6; otherwise it stays armed.
					if(MotionSkeleton.getLHandY()>0.6f || MotionSkeleton.getRHandY()>0.6f)
					{
						res = 0.0f;
						m_fSteamTime = 0.0f;
						m_fSteamLastDown=0;
					}
				}
				break;
			}
			// Left hand graded by the up flag, hand Y against head Y and any X or Y activity:
			// flagged up with Y below head Y gives 1.0 when moving, 0.4 when still; flagged up
			// otherwise gives 0.75 moving, 0.3 still.
			case -1:
			if(MotionSkeleton.getActisLHandUp()!=0)
			{
				if(MotionSkeleton.getLHandY()<MotionSkeleton.getHeadY())
				{
					if(Mathf.Abs(MotionSkeleton.getActLHandX())!=0f || Mathf.Abs(MotionSkeleton.getActLHandY())!=0f)
					{
						res = 1.0f;
					}
					else
					{
						res = 0.4f;
					}
				} 
				else 
				{
					if(Mathf.Abs(MotionSkeleton.getActLHandX())!=0f || Mathf.Abs(MotionSkeleton.getActLHandY())!=0f)
					{
						res = 0.75f;
					}
					else
					{
						res = 0.3f;
					}
				}

			}else if(MotionSkeleton.getActisLHandUp(evalDuration)==0){
				res =0f;
			}
				break;
				
			// Right hand with the same grading as -1: flagged up with Y below head Y gives 1.0
			// moving, 0.4 still; flagged up otherwise 0.75 moving, 0.3 still.
			case 0:
			if(MotionSkeleton.getActisRHandUp()!=0 && MotionSkeleton.getRHandY()<MotionSkeleton.getHeadY())
			{
				if(Mathf.Abs(MotionSkeleton.getActRHandX())!=0f || Mathf.Abs(MotionSkeleton.getActRHandY())!=0f)
				{
					res = 1.0f;
				} 
				else 
				{
					res = 0.4f;
				}
			}
			else if(MotionSkeleton.getActisRHandUp()!=0)
			{
				if(Mathf.Abs(MotionSkeleton.getActRHandX())!=0f || Mathf.Abs(MotionSkeleton.getActRHandY())!=0f)
				{
					res = 0.75f;
				} 
				else 
				{
					res = 0.3f;
				}
			}else if(MotionSkeleton.getActisRHandUp(evalDuration)==0){
				res =0f;
			}
				break;
			// Other negative ids log an error and score 0.
			default:
				DebugMgr.LogError("Action "+actionID+" not found");
				break;
			}
	
			return res;
		}
		else if(System.Enum.IsDefined(typeof(EMotionAction), actionID))
		{	
			return getLegacyActionState((EMotionAction)actionID, evalDuration);
		}
		else
		{
			// Positive ids that are not EMotionAction values log an error and score 0.
			DebugMgr.LogError("Action "+actionID+" not found");
			return 0f;
		}
	}



	// evaluate legacy action
	private float getLegacyActionState(EMotionAction _actionID, int evalDuration)
	{
		// avoid returning true when the tracking is difficult
		if(m_OutOfBoundIdleCount>2.0f)
			return 0.0f;

		float res = 0f;
		
		if(evalDuration == 0)
			evalDuration = 5;
			
	    // Each named case yields 0 or 1. Composite cases re-enter this method and test above 0.5,
	    // which with 0 or 1 results means equal to 1; each nested call repeats the idle check.
	    switch(_actionID)
		{
		// Unlisted values log an error and return Random.value, a number from 0 to 1, so a
		// caller's 0.9 test can pass for them.
		default:
			DebugMgr.LogError("Action "+_actionID+" not found");
			res = Random.value;
			break;
			
		//body going left, or player going left
		case EMotionAction.BODY_LEFT:
			// Sign split used by the body cases: a positive getActBody value counts as left, a
			// negative one as right; the threshold is 0.005 here, 0.02 for BODY_MOVES_LEFT/RIGHT
			// and 0.1 for ANYBODY_STRICT_MOVES.
			if(MotionSkeleton.getActBody(evalDuration) > 0.005f)
			{
				res = 1.0f;
			}
			break;
			
		//body going right, or player going right
		case EMotionAction.BODY_RIGHT:
			if(MotionSkeleton.getActBody(evalDuration) < -0.005f)
			{
				res = 1.0f;
			}
			break;
			
		//hand going left, or player going left
		case EMotionAction.HAND_LEFT:
			// Hand movement measured relative to the body, so a whole-body step is subtracted out.
			// Example: hand 0.15 and body 0.03 give 0.12, above 0.1.
			if(MotionSkeleton.getActLHandX(evalDuration) - MotionSkeleton.getActBody(evalDuration)> 0.1f)
			{
				res = 1.0f;
			}
			break;
			
		//hand going right, or player going right
		case EMotionAction.HAND_RIGHT:
			if(MotionSkeleton.getActRHandX(evalDuration) - MotionSkeleton.getActBody(evalDuration) < -0.1f)
			{
				res = 1.0f;
			}
			break;
			
		//hand going Up, applies for hands
		case EMotionAction.HANDL_UP:
			// Hand Y activity above 0.1 counts as up and below -0.1 as down, for either hand.
			if(MotionSkeleton.getActLHandY(evalDuration) > 0.1f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.HANDL_DOWN:
			if(MotionSkeleton.getActLHandY(evalDuration) < -0.1f)
			{
				res = 1.0f;
			}
			break;
		case EMotionAction.HANDR_UP:
			if(MotionSkeleton.getActRHandY(evalDuration) > 0.1f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.HANDR_DOWN:
			if(MotionSkeleton.getActRHandY(evalDuration) < -0.1f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.BODY_CENTER:
			// Uses a fixed window of 5 instead of evalDuration; FORWARD and BACKWARD apply the
			// identical test, so these three give the same result.
			if(Mathf.Abs(MotionSkeleton.getActBodyC(5)) > 0.01f)
			{
				res = 1.0f;
			}
			
			break;
			
			
		case EMotionAction.HANDL_IS_UP:
			// The IS_UP cases test the up flag over evalDuration; the IS_DOWN cases are that flag
			// being 0.
			if(MotionSkeleton.getActisLHandUp(evalDuration) != 0)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.HANDR_IS_UP:
			if(MotionSkeleton.getActisRHandUp(evalDuration) != 0)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.HANDL_IS_LEFT:
			// Horizontal distance from body to hand compared with one skeleton width; Abs means
			// the hand may be on either side of the body.
			if(Mathf.Abs(MotionSkeleton.getBodyX() - MotionSkeleton.getLHandX()) > 1.0f*MotionSkeleton.getWidth())
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.HANDR_IS_RIGHT:
			if(Mathf.Abs(MotionSkeleton.getBodyX() - MotionSkeleton.getRHandX()) > 1.0f*MotionSkeleton.getWidth())
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.HANDS_UP:

			if(MotionSkeleton.getActLHandY(evalDuration) > 0.1f)
			{
				if(MotionSkeleton.getActRHandY(evalDuration) > 0.1f)
				{
					res = 1.0f;
				}
			}
			break;
		case EMotionAction.HANDS_DOWN:
			if(MotionSkeleton.getActLHandY(evalDuration) < -0.1f && 
			   MotionSkeleton.getActRHandY(evalDuration) < -0.1f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.HANDL_IS_STRICT_UP:
			// The STRICT_UP cases add that the hand Y is less than head Y.
			if(MotionSkeleton.getActisLHandUp(evalDuration) != 0 && 
			   MotionSkeleton.getLHandY() < MotionSkeleton.getHeadY())
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.HANDR_IS_STRICT_UP:
			if(MotionSkeleton.getActisRHandUp(evalDuration) != 0 && 
			   MotionSkeleton.getRHandY() < MotionSkeleton.getHeadY())
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.HANDS_ARE_UP:
			if(MotionSkeleton.getActisLHandUp(evalDuration) != 0 && 
			   MotionSkeleton.getActisRHandUp(evalDuration) != 0)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.HANDS_ARE_STRICT_UP:
			if(MotionSkeleton.getActisLHandUp(evalDuration) != 0 && 
			   MotionSkeleton.getLHandY() < MotionSkeleton.getHeadY() && 
			   MotionSkeleton.getActisRHandUp(evalDuration) != 0  && 
			   MotionSkeleton.getRHandY() < MotionSkeleton.getHeadY())
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.HANDL_IS_DOWN:
			if(MotionSkeleton.getActisLHandUp(evalDuration) == 0)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.HANDR_IS_DOWN:
			if(MotionSkeleton.getActisRHandUp(evalDuration) == 0)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.HANDS_ARE_DOWN:
			if(MotionSkeleton.getActisLHandUp(evalDuration) == 0 && 
			   MotionSkeleton.getActisRHandUp(evalDuration) == 0)
			{
				res = 1.0f;
			}
			break;

		case EMotionAction.HANDL_IS_STRICT_DOWN:
			// The threshold lies halfway between head Y and 1: head Y 0.4 gives 0.4 + 0.6/2 = 0.7,
			// so hand Y must exceed 0.7. Uses current positions, not evalDuration.
			if(MotionSkeleton.getLHandY() > MotionSkeleton.getHeadY() + (1-MotionSkeleton.getHeadY())/2)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.HANDR_IS_STRICT_DOWN:
			if(MotionSkeleton.getRHandY() > MotionSkeleton.getHeadY() + (1-MotionSkeleton.getHeadY())/2)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.HANDS_ARE_STRICT_DOWN:
			if(MotionSkeleton.getLHandY() > MotionSkeleton.getHeadY() + (1-MotionSkeleton.getHeadY())/2 && 
			 MotionSkeleton.getRHandY() > MotionSkeleton.getHeadY() + (1-MotionSkeleton.getHeadY())/2)
			{
				res = 1.0f;
			}
			break;

		case EMotionAction.HANDS_ARE_LEFT_RIGHT:
			if(Mathf.Abs(MotionSkeleton.getBodyX() - MotionSkeleton.getLHandX()) > 1.0f*MotionSkeleton.getWidth() && 
			   Mathf.Abs(MotionSkeleton.getBodyX() - MotionSkeleton.getRHandX()) > 1.0f*MotionSkeleton.getWidth())
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.CROUCH:
			// Compares absolute head Y with 0.5, with no activity window.
			if(Mathf.Abs(MotionSkeleton.getHeadY()) > 0.5f)
			{
				res = 1.0f;
			}
			
			break;
			
		//body walking, or player going forward
		case EMotionAction.FORWARD:
			if(Mathf.Abs(MotionSkeleton.getActBodyC(5)) > 0.01f)
			{
				res = 1.0f;
			}
			break;
			
		//body walking, or player going backward
		case EMotionAction.BACKWARD:
			if(Mathf.Abs(MotionSkeleton.getActBodyC(5)) > 0.01f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.BODY_IS_LEFT:
			// Body X under 0.4 is left and over 0.6 right; 0.4 to 0.6 matches neither.
			if(MotionSkeleton.getBodyX() < 0.4f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.BODY_IS_RIGHT:
			if(MotionSkeleton.getBodyX() > 0.6f)
			{
				res = 1.0f;
			}
			break;
			
			
			
		case EMotionAction.BODY_MOVES_LEFT:
			if(MotionSkeleton.getActBody(evalDuration) > 0.02f)
			{
				res = 1.0f;
			}
			
			break;
		case EMotionAction.BODY_MOVES_RIGHT:
			if(MotionSkeleton.getActBody(evalDuration) < -0.02f)
			{
				res = 1.0f;
			}
			
			break;
		
		
			
		// Either directional move at the 0.02 threshold.
		case EMotionAction.BODY_MOVES_ANY:
			if(getLegacyActionState(EMotionAction.BODY_MOVES_LEFT, evalDuration) > .5f
			   || getLegacyActionState(EMotionAction.BODY_MOVES_RIGHT, evalDuration) > .5f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.HANDS_ARE_STRICT_UP_DOWN:
			if(getLegacyActionState(EMotionAction.HANDS_ARE_STRICT_UP, evalDuration) > .5f
			   || getLegacyActionState(EMotionAction.HANDS_ARE_STRICT_DOWN, evalDuration) > .5f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.HANDS_ARE_ANY_WHERE:
			if(getLegacyActionState(EMotionAction.HANDS_ARE_STRICT_UP, evalDuration) > .5f
			   || getLegacyActionState(EMotionAction.HANDS_ARE_STRICT_DOWN, evalDuration) > .5f
			   || getLegacyActionState(EMotionAction.HANDS_ARE_LEFT_RIGHT, evalDuration) > .5f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.ANYHAND_LEFT_RIGHT:
			if(getLegacyActionState(EMotionAction.HANDL_IS_LEFT, evalDuration) > .5f
			   || getLegacyActionState(EMotionAction.HANDR_IS_RIGHT, evalDuration) > .5f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.ANYHAND_IS_STRICT_UP:
			if(getLegacyActionState(EMotionAction.HANDL_IS_STRICT_UP, evalDuration) > .5f
			   || getLegacyActionState(EMotionAction.HANDR_IS_STRICT_UP, evalDuration) > .5f)
			{
				res = 1.0f;
			}
			break;

		case EMotionAction.ANYHAND_IS_STRICT_DOWN:
			if(getLegacyActionState(EMotionAction.HANDL_IS_STRICT_DOWN, evalDuration) > .5f
			   || getLegacyActionState(EMotionAction.HANDR_IS_STRICT_DOWN, evalDuration) > .5f)
			{
				res = 1.0f;
			}
			break;
			
			
		case EMotionAction.ANYHAND_IS_UP:
			if(getLegacyActionState(EMotionAction.HANDL_IS_UP, evalDuration) > .5f
			   || getLegacyActionState(EMotionAction.HANDR_IS_UP, evalDuration) > .5f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.ANYHAND_IS_DOWN:
			if(getLegacyActionState(EMotionAction.HANDL_IS_DOWN, evalDuration) > .5f
			   || getLegacyActionState(EMotionAction.HANDR_IS_DOWN, evalDuration) > .5f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.ANYHAND_IS_STRICT_UP_DOWN:
			if(getLegacyActionState(EMotionAction.ANYHAND_IS_STRICT_UP, evalDuration) > .5f
			   ||getLegacyActionState(EMotionAction.ANYHAND_IS_STRICT_DOWN, evalDuration) > .5f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.ANYHAND_IS_ANY_WHERE:
			if(getLegacyActionState(EMotionAction.ANYHAND_IS_STRICT_UP, evalDuration) > .5f
			   || getLegacyActionState(EMotionAction.ANYHAND_IS_STRICT_DOWN, evalDuration) > .5f
			   || getLegacyActionState(EMotionAction.ANYHAND_LEFT_RIGHT, evalDuration) > .5f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.ANYBODY_STRICT_MOVES:
			// The window is tripled, so the default 5 becomes 15; body activity past 0.1 in either
			// sign counts.
			if(MotionSkeleton.getActBody(evalDuration*3) > 0.1f ||  MotionSkeleton.getActBody(evalDuration*3) < -0.1f)
			{
				res = 1.0f;
			}
			break;
			
			
		case EMotionAction.ANYBODY_MOVES_ANYHAND_IS_UP:
			if(getLegacyActionState(EMotionAction.BODY_MOVES_ANY, evalDuration) > .5f
			   && getLegacyActionState(EMotionAction.ANYHAND_IS_UP, evalDuration) > .5f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.ANYBODY_MOVES_ANYHAND_IS_STRICT_UP:
			if(getLegacyActionState(EMotionAction.BODY_MOVES_ANY, evalDuration) > .5f
			   && getLegacyActionState(EMotionAction.ANYHAND_IS_STRICT_UP, evalDuration) > .5f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.ANYBODY_MOVES_ANYHAND_IS_STRICT_UP_OR_UP:
			if(getLegacyActionState(EMotionAction.BODY_MOVES_ANY, evalDuration) > .5f
			   && (getLegacyActionState(EMotionAction.ANYHAND_IS_UP, evalDuration) > .5f
			   || getLegacyActionState(EMotionAction.ANYHAND_IS_STRICT_UP, evalDuration) > .5f))
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.ANYBODY_STRICT_MOVES_ANYHAND_IS_UP:
			if(getLegacyActionState(EMotionAction.ANYBODY_STRICT_MOVES, evalDuration) > .5f
			   && getLegacyActionState(EMotionAction.ANYHAND_IS_UP, evalDuration) > .5f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.ANYBODY_STRICT_MOVES_ANYHAND_IS_STRICT_UP:
			if(getLegacyActionState(EMotionAction.ANYBODY_STRICT_MOVES, evalDuration) > .5f
			   && getLegacyActionState(EMotionAction.ANYHAND_IS_STRICT_UP, evalDuration) > .5f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.ANYBODY_STRICT_MOVES_ANYHAND_IS_STRICT_UP_OR_UP:
			if(getLegacyActionState(EMotionAction.ANYBODY_STRICT_MOVES, evalDuration) > .5f
			   && (getLegacyActionState(EMotionAction.ANYHAND_IS_UP, evalDuration) > .5f
			   || getLegacyActionState(EMotionAction.ANYHAND_IS_STRICT_UP, evalDuration) > .5f))
			{
				res = 1.0f;
			}
			break;
			
		// Ignores evalDuration; passes when getGlobalActivity exceeds 0.002.
		case EMotionAction.ANYNOISE:
			if(MotionSkeleton.getGlobalActivity() > 0.002f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.ANY_HANDMOVES_UP_DOWN:
			if(getLegacyActionState(EMotionAction.HANDR_UP, evalDuration) > .5f
			   || getLegacyActionState(EMotionAction.HANDR_DOWN, evalDuration) > .5f
			   || getLegacyActionState(EMotionAction.HANDL_UP, evalDuration) > .5f
			   || getLegacyActionState(EMotionAction.HANDL_DOWN, evalDuration) > .5f)
			{
				res = 1.0f;
			}
			break;
			
		case EMotionAction.ANY_HANDMOVES_LEFT_RIGHT:
			if(getLegacyActionState(EMotionAction.HAND_LEFT, evalDuration) > .5f
			   || getLegacyActionState(EMotionAction.HAND_RIGHT, evalDuration) > .5f)
			{
				res = 1.0f;
			}
			break;
			
		// Two levels of composites: one call can evaluate up to six base cases, stopping at the
		// first that passes.
		case EMotionAction.ANY_HANDMOVES_UP_DOWN_LEFT_RIGHT:
			if(getLegacyActionState(EMotionAction.ANY_HANDMOVES_UP_DOWN, evalDuration) > .5f
			   || getLegacyActionState(EMotionAction.ANY_HANDMOVES_LEFT_RIGHT, evalDuration) > .5f)
			{
				res = 1.0f;
			}
			break;
		}
		
		return res;
	}
}
