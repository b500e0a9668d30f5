/// <summary>
/// Hooks of a game mode that its states call when they are entered and left.
/// </summary>
interface IStateManager
{
    void OnIntroStateEnter();
    void OnPlayStateEnter();
    void OnOutroStateEnter();
    void OnResultStateEnter();
    void OnPauseStateEnter();
    void OnIntroStateExit();
    void OnPlayStateExit();
    void OnOutroStateExit();
    void OnResultStateExit();
    void OnPauseStateExit();
}
