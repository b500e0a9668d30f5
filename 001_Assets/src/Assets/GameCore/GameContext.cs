using UnityEngine;

namespace GameCore
{
	/// <summary>
	/// Holds the game's managers (modes, profile, sound, input, devices, remote, store, network...).
	/// EntryPoint starts it and ticks it every frame.
	/// </summary>
	internal class GameContext : ServiceLocator<GameContext>
	{
		internal GameModeHandler Modes;
		internal ProfileManager Profile;
		internal OptionAudioManager SoundManager;
		internal InputManager Input;
		internal DeviceManager DeviceMgr;
		internal BonjourManager Bonjour;
		internal PlatformMgr PlatformMgr;
		internal NetworkStatus Network;
		internal SceneMgr SceneMgr;
		internal CharacterMgr CharacterMgr;

		private CoroutineRunner m_behaviour;

		public GameContext()
		{
			Modes = new GameModeHandler();
			Profile = new ProfileManager(Modes.GetModeNames());
			SoundManager = new OptionAudioManager();
			DeviceMgr = new DeviceManager();
			Input = new InputManager(DeviceMgr);
			PlatformMgr = new PlatformMgr();
			Network = new NetworkStatus();
			SceneMgr = new SceneMgr();
			CharacterMgr = new CharacterMgr();
		}

		/// <summary>
		/// Loads what was saved (profile, sound options) and starts the devices.
		/// </summary>
		internal void Start()
		{
			Profile.Load();
			if (Profile.GetGameModeState().IsLanguageDef())
			{
				Localization.language = Profile.GetGameModeState().language;
			}

			SoundManager.LoadSettings();
			DeviceMgr.Start();
			CurrentMonoBehaviour();
		}

		/// <summary>
		/// Ticks the managers that work every frame.
		/// </summary>
		internal void Update()
		{
			DeviceMgr.Update();
			Input.Update();
			SoundManager.Update();
			Network.Update();
		}

		/// <summary>
		/// A living MonoBehaviour (kept across scenes) that runs the coroutines of the plain managers.
		/// </summary>
		internal MonoBehaviour CurrentMonoBehaviour()
		{
			if (m_behaviour == null)
			{
				GameObject holder = new GameObject("GameContext");
				Object.DontDestroyOnLoad(holder);
				m_behaviour = holder.AddComponent<CoroutineRunner>();
			}
			return m_behaviour;
		}

		/// <summary>
		/// Component of the hidden object on which the managers' coroutines run; it hands the application's
		/// focus changes on to the platform manager.
		/// </summary>
		internal sealed class CoroutineRunner : MonoBehaviour
		{
			void OnApplicationFocus(bool a_hasFocus)
			{
				ServiceLocator<GameContext>.Instance.PlatformMgr.OnApplicationFocus(a_hasFocus);
			}
		}
	}
}
