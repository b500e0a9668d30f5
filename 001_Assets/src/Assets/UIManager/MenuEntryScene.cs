/*
 * On start, routes to language selection when no language is defined; otherwise it routes to the
 * mode selection scene for pad/phone or for TV devices.
 */
using UnityEngine;
using GameCore;

public class MenuEntryScene : BasePanel
{
    	
	public string	MenuMainScene = "MenuGameModeSelection";
    public string MenuMainSceneTV = "MenuGameModeSelection";
    public string MenuLanguageScene = "MenuLanguageSelection";

    void Start()
    {
        // Without an initialised context, no scene is chosen and the menu stays where it is.
        if (!ServiceLocator<GameContext>.IsInit)
        {
            return;
        }
		
		if(ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().IsLanguageDef())

		{
            if (ServiceLocator<GameContext>.Instance.DeviceMgr.IsPadOrPhone())
            {
                GoToNextPage(MenuMainScene);
            }
            else
            {
                GoToNextPage(MenuMainSceneTV);
            }
        }
        else
        {
            GoToNextPage(MenuLanguageScene);
        }
    }

}	
