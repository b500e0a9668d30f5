using System.Collections.Generic;

namespace GameCore
{
	/// <summary>
	/// The game mode the player picked in the menu (its character is customised before it starts)
	/// and the modes that can be tried for free.
	/// </summary>
	internal class CharacterMgr
	{
		internal string requestedGameMode = string.Empty;

		internal void SetRequestedGameMode(string modeName)
		{
			requestedGameMode = modeName;
		}

		/// <summary>
		/// The playable modes that are not locked by a cooldown now.
		/// </summary>
		internal List<string> GetActiveFreeProducts()
		{
			GameModeHandler modes = ServiceLocator<GameContext>.Instance.Modes;
			List<string> cooling = modes.GetCooldownModes();
			List<string> free = new List<string>();
			foreach (string modeName in modes.GetModeNames())
			{
				if (modeName != "MenuGameMode" && !cooling.Contains(modeName))
				{
					free.Add(modeName);
				}
			}
			return free;
		}
	}
}
