namespace GameCore
{
    /// <summary>
    /// Class game mode inherit to the game context
    /// </summary>
    class ConfigurableGameMode : GameContext
    {
        // code of the scénario
        ModeHandlerBase scenario;
    }
}
