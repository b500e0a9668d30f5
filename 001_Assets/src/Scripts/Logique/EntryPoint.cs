using System.Collections.Generic;
using GameCore;
using UnityEngine;

/// <summary>
/// Class which is the principal script to launch the boot scene
/// </summary>
public class EntryPoint : MonoBehaviour
{
    /// <summary>
    /// list of string with sucessive scene to load
    /// </summary>
    public List<string> BootSceneSequence;

    /// <summary>
    /// script for the manager network
    /// </summary>
    public BonjourManager Bonjour;

    // game mode to play with
    public string GameModeToStart = "MenuGameMode";

    // boot scene index
    private int m_bootSceneIndex = 0;

    /// <summary>
    /// function executed at the start of the scene
    /// </summary>
    void Awake()
    {
        // object which never destroy
        Object.DontDestroyOnLoad(this);

        NullSafeExtensions.NullSafe<DebugMgr>(DebugMgr.Instance, OnDebugManager);

        NullSafeExtensions.NullSafe<GameContext>(ServiceLocator<GameContext>.Instance, (GameContext m) => { });
    }

    /// <summary>
    /// function executed after the awake.
    /// </summary>
    void Start()
    {
        // we transfert the bonjourManager in the game context
        ServiceLocator<GameContext>.Instance.Bonjour = Bonjour;
        // Bonjour is handed over before GameContext.Start runs.
        ServiceLocator<GameContext>.Instance.Start();

        // we load the first scene from the list
        OnNotifyNextBootScene();
    }

    /// <summary>
    /// function called when there is a change to go in another scene
    /// </summary>
    public void OnNotifyNextBootScene()
    {
        // The index counts scenes already loaded. With two scenes, the first two calls load them
        // and the third changes to GameModeToStart. With an empty list, the first call changes
        // mode at once.
        if (m_bootSceneIndex >= BootSceneSequence.Count)
        {
            // we open the game mode selection
            ServiceLocator<GameContext>.Instance.Modes.ChangeMode(GameModeToStart);
        }
        else
        {
            // go in the next scene
            m_bootSceneIndex++;

            // On load le level    
            Application.LoadLevel(BootSceneSequence[m_bootSceneIndex - 1]);
        }
    }

    /// <summary>
    /// function which is called every frame
    /// </summary>
	void Update () 
    { 
        // GameContext is updated each frame from this object, which survives scene loads.
        ServiceLocator<GameContext>.Instance.Update();
	}

    /// <summary>
    /// function called with the debug manager when it exists
    /// </summary>
    /// <param name="a_debugMgr"></param>
    static void OnDebugManager(DebugMgr a_debugMgr)
    {
    }
}
