/*
 * Defines the argument record passed to event callbacks, and a dispatcher that keeps one callback
 * delegate per integer key in a dictionary.
 */
using System.Collections.Generic;
 
public class BKEventParameter
{
	internal object m_value;
	internal object target;
	internal BKEventType eventKind;
	internal string eventName;
	internal bool consumed;

	internal BKEventParameter()
	{
	}
}

namespace GameCore
{
	internal class EventDispatcher
	{
		internal delegate void EventCallback(BKEventParameter args);
		
		private Dictionary<int, EventCallback> m_eventMap = new Dictionary<int, EventCallback>();  
	}
}
