/// <summary>
/// The language the player chose (empty until chosen) and the extension of the profile's face-mask files.
/// </summary>
internal class LanguageService
{
	/// <summary>
	/// Extension of the face-mask files named by ProfileManager.FacemaskPath.
	/// </summary>
	internal string fileExtension = ".mask";

	internal string language = string.Empty;

	/// <summary>
	/// Keeps the chosen language; empty clears the choice.
	/// </summary>
	internal void SetLanguage(string languageCode)
	{
		// Null is stored as empty, so IsLanguageDef meets no null through this method.
		language = languageCode ?? string.Empty;
	}

	/// <summary>
	/// Whether a language has been chosen.
	/// </summary>
	internal bool IsLanguageDef()
	{
		// Empty means no choice.
		return language.Length > 0;
	}
}
