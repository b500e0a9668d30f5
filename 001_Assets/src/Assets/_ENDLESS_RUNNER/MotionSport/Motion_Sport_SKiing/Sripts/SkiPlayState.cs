using UnityEngine;

/// <summary>
/// The ski play state (1002): the skier starts (if the intro did not start it at GO) and the run goes on
/// until the skier crosses the finish; then the medal and the high score are decided and the outro follows.
/// </summary>
internal class SkiPlayState : GamePlayState
{
    const int STATE_OUTRO = 1004;

    private SkiGameMode m_gameMode;

    internal override void EnterState()
    {
        base.EnterState();
        pausesImmediately = true;

        m_gameMode = GetComponent<SkiGameMode>();
        m_gameMode.StartCooldown();
        m_gameMode.playerVehicle.StartAnimation();
        m_gameMode.OnPlayStateEnter();
    }

    internal override int ResolveNextState()
    {
        if (!m_gameMode.playerVehicle.IsFinished)
            return StateId;

        m_gameMode.RefreshScore();
        return OutState ? OutState.StateId : STATE_OUTRO;
    }

    internal override void LeaveState()
    {
        base.LeaveState();
        m_gameMode.OnPlayStateExit();
    }
}
