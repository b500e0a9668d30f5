using UnityEngine;

/// <summary>
/// Class which is the custom button to select a language
/// </summary>
public class LanguageSelectionButton : CarouselButton 
{
    /// <summary>
    /// name of the language
    /// </summary>
	private string language;

    /// <summary>
    /// sprite of the button
    /// </summary>
    private UISprite sprite;

    /// <summary>
    /// function called when the button awakes
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
    }

	/// <summary>
	/// Will be called when the center button of the carousel is clicked
	/// </summary>
	/// 
	protected override void CenterButtonClicked()
	{
		MessageToSend = "SelectLanguage";	
		// Null until ApplyData has run; this is the code SelectLanguage receives.
		VariableToSend = language ;
	}

    /// <summary>
    /// function which change the button with it's variable from it's data
    /// </summary>
    /// <param name="a_data"></param>
	internal void ApplyData(LanguageSelectionButtonData a_data)
	{
		// flagLabel is the "Flag" text of that language, used here as the sprite name.
		SetSprite(a_data.flagLabel);
		language= a_data.languageCode ;
	}
}

/// <summary>
/// class which conatin the data of a button langage selection
/// </summary>
public class LanguageSelectionButtonData 
{
    /// <summary>
    /// language variable
    /// </summary>
    internal string languageCode;

    /// <summary>
    /// flag variable
    /// </summary>
	internal string flagLabel;
}
