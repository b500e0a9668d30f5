/*
 * Settings panel: the restore action asks the platform manager to restore purchases. Selecting a
 * language resets the stored language with an empty value, saves the profile and opens the given
 * page.
 */
using GameCore;
using UnityEngine;

internal class MenuSettingsPanel : BasePanel
{
    public TabManager tabManager;

    void RestorePushed()
    {
        // Try to restore this user purchases
        ServiceLocator<GameContext>.Instance.PlatformMgr.RestorePurchases();

        DebugMgr.Log("Try to restore purchases");
    }

    public void SelectLanguage(string nextMenu)
    {
        LanguageService languageService = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();

        if (languageService != null)
        {
            languageService.SetLanguage(string.Empty);
            ServiceLocator<GameContext>.Instance.Profile.Save();
        }

        // The page opens even when no language service was found.
        GoToNextPage(nextMenu);
    }
}
