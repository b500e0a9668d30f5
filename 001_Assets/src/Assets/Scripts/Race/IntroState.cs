/// <summary>
/// The intro and countdown state (1001) of a game mode: it shows the HUD's intro panel; the modes' own intro
/// states derive from it.
/// </summary>
abstract class IntroState : AGameState
{
    internal override int StateId
    {
        get { return 1001; }
    }

    internal override void EnterState()
    {
        base.EnterState();

        if (HudManager)
            HudManager.ShowPanel(HudManager.IntroPanel);
    }
}
