using UnityEngine;

/// <summary>
/// Base of the behaviours whose start waits for their scene (and the loading screen shown over it): Start runs
/// PreLoadStart then PostLoadStart, after which the behaviour is ready.
/// </summary>
public abstract class BKMonoBehaviour
	: MonoBehaviour
{
	private bool m_requiresSubSceneLoad = false;

	/// <summary>
	/// True once PreLoadStart and PostLoadStart have run.
	/// </summary>
	protected bool IsReady = false;

	/// <summary>
	/// Asks for the start to wait until the scene and its sub-scenes are loaded (called from Awake).
	/// </summary>
	protected void RequiresSubSceneLoad()
	{
		m_requiresSubSceneLoad = true;
	}

	protected virtual void PreLoadStart()
	{
	}

	protected virtual void PostLoadStart()
	{
	}

	/// <summary>
	/// Every object of the scene exists once Start runs (a scene and its sub-scenes are built whole),
	/// so the load steps run here.
	/// </summary>
	protected virtual void Start()
	{
		if (m_requiresSubSceneLoad && (Application.isLoadingLevel || IsLoadingScreenUp()))
		{
			StartCoroutine(StartWhenLoaded());
			return;
		}
		RunLoadSteps();
	}

	private System.Collections.IEnumerator StartWhenLoaded()
	{
		while (Application.isLoadingLevel || IsLoadingScreenUp())
		{
			yield return null;
		}
		RunLoadSteps();
	}

	/// <summary>
	/// True while a loading screen is shown and has not yet let the game start (LoadingMgr.Ready).
	/// </summary>
	private static bool IsLoadingScreenUp()
	{
		return !LoadingMgr.Ready && FindObjectOfType<LoadingMgr>() != null;
	}

	private void RunLoadSteps()
	{
		PreLoadStart();
		PostLoadStart();
		IsReady = true;
	}
}
