using UnityEngine;

/// <summary>
/// Class which is the custom game mode selection button
/// </summary>
public class GameModeSelectionButton : CarouselButton
{
	/// <summary>
	/// Will be called when the center button of the carousel is clicked
	/// </summary>
    protected override void CenterButtonClicked()
    {
        // we initialize the game mode selection
        MessageToSend = "LoadNextGameMode";
        // The label text must equal a mode name checked by LoadNextGameMode, or nothing loads.
        VariableToSend = FirstLabel.text;
    }
}
