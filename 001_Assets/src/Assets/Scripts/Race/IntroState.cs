/// <summary>
/// The intro and countdown state (1001) of a game mode; the modes' own intro states derive from it.
/// </summary>
abstract class IntroState : AGameState
{
    internal override int StateId
    {
        get { return 1001; }
    }
}
