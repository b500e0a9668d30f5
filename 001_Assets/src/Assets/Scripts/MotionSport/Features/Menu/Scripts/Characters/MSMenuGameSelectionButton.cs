/*
 * Carousel button for one game mode, identified by matching its title to the localized mode names.
 * Its center-click handler either opens that mode with a random look or asks for a purchase.
 */
using GameCore;
using System.Collections.Generic;
using UnityEngine;



internal class MSMenuGameSelectionButton : CarouselButton
{
    public UISprite backgroundSprite;
    public UISprite logoSprite;
    public UILabel titleLabel;
    public GameObject highscorePanel;
    public UISprite highscoreMedal;
    public UILabel highscoreLabel;
    public UILabel TimeLeftLabel;
    public GameObject CountdownGo;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void CenterButtonClicked()
    {
        List<string> freeProducts = ServiceLocator<GameContext>.Instance.CharacterMgr.GetActiveFreeProducts();
        GameModeState profile = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();

        // The mode is playable when the whole game is bought, or when it is among the active free
        // products and has been bought by itself.
        if (profile.IsBought() ||
            (freeProducts.Contains( GetGameModeName() ) && profile.IsBought( GetGameModeName() )))
        {
            // Range(0, 2) with ints excludes 2, so each gender has an even chance. The float
            // ranges include both ends, giving skin and top from 0 to 1, and m_storeOption makes
            // the customization panel apply them.
            if (UnityEngine.Random.Range(0, 2) == 1)
                profile.byGameMode[GetGameModeName()].gender = EGender.Male;
            else
                profile.byGameMode[GetGameModeName()].gender = EGender.Female;

            profile.byGameMode[GetGameModeName()].maleLook.skin = UnityEngine.Random.Range(0f, 1f);
            profile.byGameMode[GetGameModeName()].maleLook.top = UnityEngine.Random.Range(0f, 1f);
            profile.byGameMode[GetGameModeName()].maleLook.m_storeOption = true;

            profile.byGameMode[GetGameModeName()].femaleLook.skin = UnityEngine.Random.Range(0f, 1f);
            profile.byGameMode[GetGameModeName()].femaleLook.top = UnityEngine.Random.Range(0f, 1f);
            profile.byGameMode[GetGameModeName()].femaleLook.m_storeOption = true;

            ServiceLocator<GameContext>.Instance.Profile.Save();

            ServiceLocator<GameContext>.Instance.CharacterMgr.SetRequestedGameMode( GetGameModeName() );
        }
        else
        {
            // The buy query gets "1" for a mode outside the free list and "0" for a free mode not
            // yet bought.
            if (!freeProducts.Contains(GetGameModeName()))
                SendMessageUpwards("GoToBuyQuery", "1");
            else
                SendMessageUpwards("GoToBuyQuery", "0");
        }
    }

    /// <summary>
    /// Relies on the title holding the text for the current language; when no name matches, it
    /// returns an empty string.
    /// </summary>
    string GetGameModeName()
    {
        string gameModeName = string.Empty;

        if (titleLabel.text.Equals(Localization.Get("MENU_POOLGAMEMODE_NAME")))
        {
            gameModeName = "PoolGameMode";
        }
        else if (titleLabel.text.Equals(Localization.Get("MENU_FOOTGAMEMODE_NAME")))
        {
            gameModeName = "FootGameMode";
        }
        else if (titleLabel.text.Equals(Localization.Get("MENU_RUNGAMEMODE_NAME")))
        {
            gameModeName = "RunGameMode";
        }
        else if (titleLabel.text.Equals(Localization.Get("MENU_SKIGAMEMODE_NAME")))
        {
            gameModeName = "SkiGameMode";
        }

        return gameModeName;
    }
}
