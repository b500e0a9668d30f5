#define DEBUG_MGR
using System.Collections.Generic;
using UnityEngine;

namespace GameCore
{
	/// <summary>
	/// The mode manager (GameContext.Modes): changes the game mode by loading the scene named after it,
	/// keeps the loaded modes and the current one.
	/// </summary>
	internal class GameModeHandler
		: ModeHandlerBase
	{
		private const string MenuModeName = "MenuGameMode";

		/// <summary>
		/// The loading screen's scene: it loads the mode's scene behind it and lets the game start.
		/// </summary>
		internal const string LoadingSceneName = "Loading";

		private string[] m_modeNames;

		/// <summary>
		/// Input chosen for the remote: true = "Motion" (camera), false = "Gyro".
		/// </summary>
		internal bool UseMotionInput = true;

		public GameModeHandler()
		{
			// The modes of the game, one a line: Resources/Settings/GameModes.txt
			TextAsset modes = (TextAsset)Resources.Load("Settings/GameModes");
			List<string> names = new List<string>();
			// Lines are split on '\n' only and then trimmed, so a trailing '\r' and blank lines
			// never become mode names.
			foreach (string line in modes.text.Split('\n'))
			{
				if (line.Trim().Length > 0)
				{
					names.Add(line.Trim());
				}
			}
			m_modeNames = names.ToArray();
		}

		/// <summary>
		/// Leaves the current mode and loads the scene of the asked one; the mode enters once loaded.
		/// With a transition, loads the transition scene (the loading screen), which loads the mode's scene.
		/// </summary>
		internal override void ChangeMode(string modeName, string transitionName = null)
		{
			DebugMgr.Log("ChangeMode " + modeName);

			// The old mode is left while its scene still exists. Clearing currentMode keeps a
			// later LeaveMode(mode) from that mode from leaving it twice.
			if (currentMode != null)
			{
				currentMode.LeaveMode();
				currentMode = null;
			}

			// Kept before the load, so EnterMode, called once the scene is loaded, does not fall
			// back to the scene's name.
			this.modeName = modeName;
			if (string.IsNullOrEmpty(transitionName))
			{
				Application.LoadLevel(modeName);
				return;
			}
			// The loading screen loads LevelToLoad behind itself and builds its tips from context.
			// Both hold the mode's name.
			LoadingMgr.LevelToLoad = LoadingMgr.context = modeName;
			Application.LoadLevel(transitionName);
		}

		/// <summary>
		/// Registers a loaded mode, makes it the current one and enters it.
		/// </summary>
		internal override void EnterMode(GameMode mode)
		{
			// A mode entered again is not registered twice.
			if (!modes.Contains(mode))
			{
				modes.Add(mode);
			}

			// A mode scene loaded without ChangeMode (first scene played) is named after its scene
			if (string.IsNullOrEmpty(modeName))
			{
				modeName = Application.loadedLevelName;
			}

			currentMode = mode;
			mode.EnterMode();
		}

		/// <summary>
		/// Unregisters a mode that goes away; leaves it if it was still the current one.
		/// </summary>
		internal override void LeaveMode(GameMode mode)
		{
			modes.Remove(mode);

			// Only the current mode is left here. A mode that ChangeMode already left is just
			// unregistered.
			if (currentMode == mode)
			{
				currentMode = null;
				mode.LeaveMode();
			}
		}

		internal override string[] GetModeNames()
		{
			return m_modeNames;
		}

		internal string GetCurrentModeName()
		{
			return modeName;
		}

		internal T GetCurrentMode<T>() where T : class
		{
			return currentMode as T;
		}

		/// <summary>
		/// The modes locked by their cooldown right now.
		/// </summary>
		internal List<string> GetCooldownModes()
		{
			GameModeState state = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();
			List<string> cooling = new List<string>();
			foreach (string name in m_modeNames)
			{
				// Only a positive time left counts. Zero or a negative value means the cooldown is
				// over.
				if (state.GetCooldownLeft(name) > System.TimeSpan.Zero)
				{
					cooling.Add(name);
				}
			}
			return cooling;
		}

		/// <summary>
		/// The mode cannot be played again while its cooldown runs: back to the menu, which shows the time left.
		/// </summary>
		internal void LoadCooldown(string modeName)
		{
			DebugMgr.Log("Cooldown of " + modeName + ": " + ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().GetCooldownLeft(modeName));
			ChangeMode(MenuModeName);
		}

		/// <summary>
		/// Whether a remote companion is connected.
		/// </summary>
		internal bool IsRemoteConnected()
		{
			BonjourManager bonjour = ServiceLocator<GameContext>.Instance.Bonjour;
			return bonjour != null && bonjour.IsConnected;
		}
	}
}
