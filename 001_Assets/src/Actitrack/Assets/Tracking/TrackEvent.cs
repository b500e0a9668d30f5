/*
 * Base for timed track events holding an event time and id. RequiresActivation calls OnActivate
 * and returns true once track time reaches the subclass's ActivationTime; ActiveUpdate then
 * reports when the event is finished.
 */
using UnityEngine;

public abstract class TrackEvent
{
	public static float BPM;

	protected TrackEvent(float _eventTime, int _id)
	{
		TrackEventTime = _eventTime;
		TrackEventId = _id;
	}

	float trackEventTime;
	public float TrackEventTime { 
		get{return trackEventTime;}
		set{trackEventTime=value;}
	}

	int trackEventId;
	public int TrackEventId { 
		get{return trackEventId;}
		set{trackEventId=value;}
	}

	public bool RequiresActivation(float _trackTime)
	{
		// Every call at or past ActivationTime calls OnActivate again, so callers switch to
		// ActiveUpdate after the first true.
		if(ActivationTime <= _trackTime)
		{
			OnActivate(_trackTime);
			return true;
		}

		return false;
	}

	public abstract float ActivationTime{get;}
	public abstract void OnActivate(float _trackTime);
	public abstract bool ActiveUpdate(float _trackTime);
}
