/*
 * Main menu state with an added action that quits the application.
 */
using UnityEngine;

internal class MSMenuState : MainMenuState
{
    internal override void RefreshState()
    {
        base.RefreshState();
    }

    public void CloseApplication()
    {
        Application.Quit();
    }
}
