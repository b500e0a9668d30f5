/*
 * A game mode that only reports mode id 2.
 */
using UnityEngine;

public class MainMenuMode
	: GameMode
{
    #region abstract

	internal override int ModeId
	{
        get { return 2; }
    }

    #endregion
}
