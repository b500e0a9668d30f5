// Stand-in for the NGUI UI kit (Tasharen): EventDelegate, the callback lists of buttons, tweens, sliders, toggles.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	/// <summary>Calls the callback; false when there is none.</summary>
	public bool Execute()
	{
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	/// <summary>Calls every delegate of the list in order (the list may change while it runs, as in NGUI).</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
			}
			++i;
		}
	}
}
