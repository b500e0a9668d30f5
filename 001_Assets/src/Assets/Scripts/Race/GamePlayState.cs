/// <summary>
/// The play state (1002) of a game mode: it shows the HUD panel and the mode's motion tracker runs while it
/// plays; pausing and resuming it call the mode's pause hooks.
/// </summary>
abstract class GamePlayState : AGameState
{
    internal override int StateId
    {
        get { return 1002; }
    }

    internal override void EnterState()
    {
        base.EnterState();

        if (HudManager)
            HudManager.ShowPanel(HudManager.HUDPanel);

        GetComponent<GameMode>().Tracker.Resume();
    }

    internal override void LeaveState()
    {
        base.LeaveState();
        GetComponent<GameMode>().Tracker.Pause();
    }

    internal override void OnPause()
    {
        base.OnPause();
        ((IStateManager)GetComponent(typeof(IStateManager))).OnPauseStateEnter();
    }

    internal override void OnResume()
    {
        base.OnResume();
        ((IStateManager)GetComponent(typeof(IStateManager))).OnPauseStateExit();
    }
}
