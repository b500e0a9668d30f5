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
			GameContext context = ServiceLocator<GameContext>.Instance;
			GameModeState state = context.Profile.GetGameModeState();
			List<string> free = new List<string>();
			foreach (string modeName in context.Modes.GetModeNames())
			{
				if (modeName != "MenuGameMode" && state.GetCooldownLeft(modeName) == System.TimeSpan.Zero)
				{
					free.Add(modeName);
				}
			}
			return free;
		}
	}
}
