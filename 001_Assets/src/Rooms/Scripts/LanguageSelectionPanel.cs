using UnityEngine;
using System.Collections.Generic;
using GameCore;

/// <summary>
/// Class which is the language selection panel with different buttons
/// </summary>
public class LanguageSelectionPanel : CarouselBase
{
	//List of the selectable language element (en fr , en,.....) for the carousel
	List<LanguageSelectionButtonData> languageElements = new List<LanguageSelectionButtonData>();
	#region MonoBehaviour

    /// <summary>
    /// function which fill the languageelementlist and at the end it changes the language of the carousel
    /// </summary>
    protected override void InitializeElementList()
    {
        // on empeche le back
        MenuRootInstance.ExitButtonObject.SetActive(false);

		//Current Language
		string cl = Localization.language;

		LanguageSelectionButtonData ldb = null;

		// Stays -1 when the current language is not in knownLanguages, and then no element is put
		// first.
		int firstIndex = -1;
		for(var i = 0; i < Localization.knownLanguages.Length ; i++)
		{
			if(Localization.knownLanguages[i] == cl)
			{
				firstIndex = i;
				break;
			}
		}

        // the current language is one of the languageElementList language
		if(firstIndex >= 0)
		{
			// The current language goes first, and the others follow in knownLanguages order.
			ldb = new LanguageSelectionButtonData();


            //Internally non-capitalized languages can be used this way.
			Localization.language = Localization.knownLanguages[firstIndex];
			ldb.languageCode = Localization.knownLanguages[firstIndex] ;
			ldb.flagLabel = Localization.Get("Flag");
			languageElements.Add(ldb);
		}


        //we add the other language in the list
		for(var i = 0; i < Localization.knownLanguages.Length ; i++)
		{
            if (i != firstIndex)
			{
				ldb = new LanguageSelectionButtonData();

				// Switched only so that Get("Flag") returns this language's flag text.
				Localization.language = Localization.knownLanguages[i];
				ldb.languageCode = Localization.knownLanguages[i] ;
				ldb.flagLabel = Localization.Get("Flag");
				languageElements.Add(ldb);
			}
		}

		// Restores the language that was active before the loops.
		Localization.language = cl;
    }

	#endregion

    /// <summary>
    /// function from the carousel
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
    }

	/// <summary>
	/// function from the carousel
	/// </summary>
    protected override int GetElementCount()
    {
		return languageElements.Count;
    }

	/// <summary>
	/// function from the carousel
	/// </summary>
    protected override void SetButton(int ButtonIndex, int CurrentElement)
    {
		//we set the value of the button, is the variable which will pass in the function of the button is clicked
		//find Set selected language.
		if (CurrentElement < languageElements.Count)
		{
			// we display the flag and save the value of the button which will be executed when it is clicked
			((LanguageSelectionButton)Buttons[ButtonIndex]).ApplyData(languageElements[CurrentElement]);

			// selected language
			if(ButtonIndex == 2)
			{
               	// ButtonIndex 2 is treated as the selected slot. Its language is applied at once
               	// and the title refreshed, but only when a LanguageService exists.
               	LanguageService lsb = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();
				if(lsb != null)
				{
					// change the current language selected
					Localization.language = languageElements[CurrentElement].languageCode;

					if (MenuRootInstance.MenuTitle != null)
					{
						MenuRootInstance.MenuTitle.SendMessage("SetTitle", TitleLocKey);   
					}
	
				}
			}
		}
    }

	/// <summary>
	/// function which cancel the "go back" and we go in the game mode selection menu
	/// </summary>
	/// <param name="a_selectedLanguage"></param>
	internal void SelectLanguage(string a_selectedLanguage)
	{
		// Applied before saving. The exit button is then restored and the current mode is changed
		// to again.
		Localization.language = a_selectedLanguage;
		
		DebugMgr.Log("SelectLanguage:" + a_selectedLanguage);
		
		// on valide la selection en passant a la game mode selection.
		LanguageService lsb = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();
		if(lsb != null)
		{
			lsb.SetLanguage(a_selectedLanguage);	
			ServiceLocator<GameContext>.Instance.Profile.Save();	
		}

		// on re active le back
		MenuRootInstance.ExitButtonObject.SetActive(true);
		ServiceLocator<GameContext>.Instance.Modes.ChangeMode(ServiceLocator<GameContext>.Instance.Modes.GetCurrentModeName());	
	}
}
