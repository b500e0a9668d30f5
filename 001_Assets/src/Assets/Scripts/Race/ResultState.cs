/// <summary>
/// The result state (1005) shared by the game modes: shows the HUD result and stays until the HUD's
/// replay or quit changes the mode. Calls the mode's result hooks.
/// </summary>
class ResultState : AGameState
{
    private IStateManager m_stateManager;

    internal override int StateId
    {
        get { return 1005; }
    }

    internal override void EnterState()
    {
        base.EnterState();

        if (HudManager)
            HudManager.ShowPanel(HudManager.ResultPanel);

        m_stateManager = (IStateManager)GetComponent(typeof(IStateManager));
        m_stateManager.OnResultStateEnter();
    }

    internal override void LeaveState()
    {
        base.LeaveState();
        m_stateManager.OnResultStateExit();
    }
}
