/*
 * Scores a timed motion action against the current game mode's tracker, using static time windows
 * placed around the event time. ActiveUpdate returns true once it has raised a score through
 * OnActionScore, and false while the action should be polled again.
 */
using UnityEngine;

public class TrackAction : TrackEvent
{
	// //STATIC// //

	// Window Definitions as Offsets from Track-Event
	public static float NiceBeforeSec;
	/// <summary>
	/// Offsets are added to TrackEventTime or compared with trackTime minus TrackEventTime, so a
	/// window reaching before the event needs a negative value.
	/// </summary>
	public static float HotBeforeSec;
	public static float MellatroBeforeSec;
	public static float MellatroAfterSec;
	public static float HotAfterSec;
	public static float NiceAfterSec; //  all actions needs to be evaluated after this

	// Event
	public delegate void ActionScoreHandler(EScore _Score, int _ActionId, float _Time);
	public static event ActionScoreHandler OnActionScore;
	

	// //NON-STATIC// //
	public TrackAction(float _eventTime, int _id) : base(_eventTime, _id) 
	{
		// 0 makes MotionTracker use its default window of 5.
		EvalDuration = 0;
	}

	int evalDuration;
	/// <summary>
	/// Gets or sets the evaluation duration.
	/// </summary>
	/// <value>The evaluation duration.</value>
	public int EvalDuration { 
		get{return evalDuration;}
		set{evalDuration=value;}
	}

	int trackCounterEventId;
	/// <summary>
	/// Gets or sets the track counter event identifier.
	/// </summary>
	/// <value>The track counter event identifier.</value>
	public int TrackCounterEventId { 
		// 0 means no counter action; a done counter makes the tracker return -1.
		get{return trackCounterEventId;}
		set{trackCounterEventId=value;}
	}

	int trackSecondaryEventId;
	/// <summary>
	/// Gets or sets the track secondary event identifier.
	/// </summary>
	/// <value>The track secondary event identifier.</value>
	public int TrackSecondaryEventId { 
		// 0 means no secondary action; a nonzero id yields the 1.0, 0.5 or 0.25 combinations.
		get{return trackSecondaryEventId;}
		set{trackSecondaryEventId=value;}
	}

	public override float ActivationTime
	{
		// Polling starts NiceBeforeSec after the event time.
		get { return TrackEventTime + NiceBeforeSec; }
	}

	public override void OnActivate(float _trackTime)
	{

	}

	public override bool ActiveUpdate(float _trackTime)
	{
		float actionState= GameCore.ServiceLocator<GameCore.GameContext>.Instance.Modes.GetCurrentMode<GameMode>().Tracker.IsActionDone(this);

		// A done counter action ends this action as a miss at once, whatever the window.
		if(actionState<0)
		{
			DebugMgr.Log("MISS " + TrackEventId + " at " + _trackTime, EDbgCategory.ANNOTATION);
			TrackAction.OnActionScore(EScore.Miss, TrackEventId, _trackTime);
			return true;
		}

		// Past the last window the action is settled: above 0.2 is Nice, otherwise Miss.
		if(_trackTime >= TrackEventTime + NiceAfterSec)
		{
			if(actionState > 0.2f)
			{
				DebugMgr.Log("NICE " + TrackEventId + " at " + _trackTime, EDbgCategory.ANNOTATION);
				TrackAction.OnActionScore(EScore.Nice, TrackEventId, _trackTime);
			}
			else
			{
				DebugMgr.Log("MISS " + TrackEventId + " at " + _trackTime, EDbgCategory.ANNOTATION);
				TrackAction.OnActionScore(EScore.Miss, TrackEventId, _trackTime);
			}
			return true;
		}

		// Scores of 0.2 or less wait for a later frame. Windows are tried as Mellatro, Hot, Nice;
		// for example 0.5 inside the Mellatro range fails its 0.9 test and scores Hot if delta
		// also lies in the Hot range.
		if(actionState > 0.2f)
		{
			float delta = _trackTime - TrackEventTime;
			
			if(delta >= MellatroBeforeSec && delta <= MellatroAfterSec && actionState > 0.9f)
			{
				DebugMgr.Log("MELLATRO " + TrackEventId + " at " + _trackTime, EDbgCategory.ANNOTATION);
				TrackAction.OnActionScore(EScore.Mellatro, TrackEventId, _trackTime);
				return true;
			}
			if(delta >= HotBeforeSec && delta <= HotAfterSec)
			{
				if(actionState > 0.4f)
				{
					DebugMgr.Log("HOT " + TrackEventId + " at " + _trackTime, EDbgCategory.ANNOTATION);
					TrackAction.OnActionScore(EScore.Hot, TrackEventId, _trackTime);
				}
				else
				{
					DebugMgr.Log("NICE " + TrackEventId + " at " + _trackTime, EDbgCategory.ANNOTATION);
					TrackAction.OnActionScore(EScore.Nice, TrackEventId, _trackTime);
				}
				return true;
			}
			if(delta >= NiceBeforeSec && delta <= NiceAfterSec)
			{
				DebugMgr.Log("NICE " + TrackEventId + " at " + _trackTime, EDbgCategory.ANNOTATION);
				TrackAction.OnActionScore(EScore.Nice, TrackEventId, _trackTime);
				return true;
			}
		}
		return false;
	}
}
