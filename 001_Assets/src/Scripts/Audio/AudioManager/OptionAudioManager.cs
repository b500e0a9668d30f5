/*
 * An audio source pool that uses BaseOptionData settings and holds at most ten sources.
 */
using UnityEngine;

namespace GameCore
{
	internal class OptionAudioManager : AudioSourcePool<BaseOptionData>
	{
       public OptionAudioManager()
			: base(10)
		{
		}
    }
}
