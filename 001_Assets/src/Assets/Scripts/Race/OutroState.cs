using UnityEngine;

/// <summary>
/// The outro state (1004) shared by the game modes: shows the HUD outro for a while, then goes to the
/// result (OutState, else 1005). Calls the mode's outro hooks.
/// </summary>
class OutroState : AGameState
{
    const int STATE_RESULT = 1005;

    /// <summary>
    /// Seconds the outro lasts.
    /// </summary>
    public float duration = 3f;

    private float m_timer;
    private IStateManager m_stateManager;

    internal override int StateId
    {
        get { return 1004; }
    }

    internal override void EnterState()
    {
        base.EnterState();
        m_timer = 0f;

        if (HudManager)
            HudManager.ShowPanel(HudManager.OutroPanel);

        m_stateManager = (IStateManager)GetComponent(typeof(IStateManager));
        m_stateManager.OnOutroStateEnter();
    }

    internal override int ResolveNextState()
    {
        m_timer += Time.deltaTime;
        if (m_timer < duration)
            return StateId;

        return OutState ? OutState.StateId : STATE_RESULT;
    }

    internal override void LeaveState()
    {
        base.LeaveState();
        m_stateManager.OnOutroStateExit();
    }
}
