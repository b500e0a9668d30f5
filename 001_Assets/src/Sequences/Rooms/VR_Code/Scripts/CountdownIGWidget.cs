using UnityEngine;
using GameCore;

/// <summary>
/// Class which disable or enable the replay button
/// </summary>
class CountdownIGWidget : MonoBehaviour
{
    /// <summary>
    /// Picto of the butto
    /// </summary>
    public UISprite replayMaskBtnResultPanel;
    public UISprite replayMaskBtnPausePanel;

    /// <summary>
    /// datamodel containing the data of the game
    /// </summary>
    private GameModeState dataModel;
    
    /// <summary>
    /// string with the current mode
    /// </summary>
    private string currentModeName;

    /// <summary>
    /// function which get the current game mode
    /// </summary>
    void Awake()
    {
        // Read once, so the widget keeps this mode name for its lifetime.
        dataModel = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();
        currentModeName = ServiceLocator<GameContext>.Instance.Modes.GetCurrentModeName();
    }
	
    /// <summary>
    /// function which refresh the value of the game mode
    /// </summary>
	void Update()
	{
		// Alpha 0 hides a mask and frees the replay button; opaque grey (128, 128, 128) shows it.
		// The pause mask is cleared only when IsBought() is true.
		if(dataModel.IsBought())
		{
            // Either mask may be left unassigned.
            if (replayMaskBtnPausePanel != null)
			    replayMaskBtnPausePanel.color = new Color(1f, 1f, 1f, 0f);
            if(replayMaskBtnResultPanel != null)
    			 replayMaskBtnResultPanel.color = new Color(1f, 1f, 1f, 0f);

		}
        else
		{
		    // on autorise le replay ou non en fonction de la game mode
            if (dataModel.IsBought(currentModeName))
            {
                if (replayMaskBtnResultPanel != null)
			        replayMaskBtnResultPanel.color = new Color(1f, 1f, 1f, 0f);
            }
            else
            {
                if (replayMaskBtnResultPanel != null)
			 	    replayMaskBtnResultPanel.color = new Color32(128, 128, 128, 255);
            }

            if (replayMaskBtnPausePanel != null)
			 	replayMaskBtnPausePanel.color = new Color32(128, 128, 128, 255);

		}
	}

}
