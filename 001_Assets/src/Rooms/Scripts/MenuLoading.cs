using GameCore;
using UnityEngine;

/// <summary>
/// Waiting page: for RemoteConnect, searches for a remote and goes back once one is found.
/// </summary>
public class MenuLoading : BasePanel
{
    public enum LoadingType { RemoteConnect }

    /// <summary>
    /// What the page waits for, set before going to it.
    /// </summary>
    public static LoadingType s_LoadingType = LoadingType.RemoteConnect;

    protected override void OnEnable()
    {
        base.OnEnable();

        if (s_LoadingType == LoadingType.RemoteConnect)
        {
            ServiceLocator<GameContext>.Instance.Bonjour.RoomFound += OnRoomFound;
            ServiceLocator<GameContext>.Instance.Bonjour.StartSearch();
        }
    }

    protected override void OnDisable()
    {
        ServiceLocator<GameContext>.Instance.Bonjour.RoomFound -= OnRoomFound;
        base.OnDisable();
    }

    void OnRoomFound()
    {
        MenuRootInstance.GoBack();
    }
}
