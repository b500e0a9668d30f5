using UnityEngine;

/// <summary>
/// State of the menu mode while its menu is shown.
/// </summary>
internal class MainMenuState : AGameState
{
    internal override int StateId { get { return 1; } }

    internal override void EnterState()
    {
        base.EnterState();
        RefreshState();
    }

    /// <summary>
    /// Lets the menu be used again: game time runs and the buttons take clicks.
    /// </summary>
    internal virtual void RefreshState()
    {
        Time.timeScale = 1f;
        MenuRoot.CanNavigate = true;
    }
}
