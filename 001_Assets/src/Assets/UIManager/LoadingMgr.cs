#define DEBUG_MGR

using UnityEngine;

//! Loading screen: kept across the level load, it loads LevelToLoad and lets the game start once that level
//! is loaded and the screen was shown long enough.
public class LoadingMgr : MonoBehaviour {
	//! True from the loading screen's Awake until the level is loaded and the screen was shown long enough.
	public static bool IsLoadingInProgress = false;

	//! The level (scene) loaded behind the loading screen, set before the loading scene is loaded.
	public static string LevelToLoad;

	//! What is loaded (the game mode's name), for the tips.
	public static string context;

	//! True once the game may start (the player pressed Ready, or the screen went away by itself).
	public static bool Ready = false;

	//! Skips the minimum duration.
	public bool ShortcutLoadingScreen = false;

	//! Shortest time the screen is shown, in seconds.
	public float LoadingMinimumDuration = 2f;

	//! Time the screen has been shown.
	protected float ElapsedTime = 0f;

	//! The level load asked for (null before it).
	protected object AO = null;

	//! True once LevelToLoad is the loaded level.
	protected bool IsReady
	{
		// The level name is checked too, so the loading scene, loaded already, does not count as
		// ready.
		get { return AO != null && !Application.isLoadingLevel && Application.loadedLevelName == LevelToLoad; }
	}

	protected bool LoadingInProgress
	{
		get { return IsLoadingInProgress; }
		set { IsLoadingInProgress = value; }
	}

	protected virtual void Awake()
	{
		// Kept through the load it starts, so Update can see the new level and then destroy the
		// screen.
		DontDestroyOnLoad(gameObject);
		IsLoadingInProgress = true;
		// Ready is cleared so the game waits for this screen.
		Ready = false;
	}

	protected virtual void Start()
	{
		if (!string.IsNullOrEmpty(LevelToLoad))
		{
			DebugMgr.Log("Loading " + LevelToLoad);
			// With no LevelToLoad, nothing is loaded and AO stays null, so IsReady stays false.
			AO = LevelToLoad;
			Application.LoadLevel(LevelToLoad);
		}
	}

	//! Without tips, the screen goes away by itself once ready.
	protected virtual void Update()
	{
		ElapsedTime += Time.deltaTime;
		// Example: with LoadingMinimumDuration 2 and a load done after 0.5 s, the screen goes away
		// at 2 s.
		if (IsReady && (ShortcutLoadingScreen || ElapsedTime >= LoadingMinimumDuration))
		{
			LoadingInProgress = false;
			Ready = true;
			Destroy(gameObject);
		}
	}
}
