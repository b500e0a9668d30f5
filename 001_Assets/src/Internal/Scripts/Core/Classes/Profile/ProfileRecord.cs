/// <summary>
/// What the profile keeps for one game mode: the character (gender, male and female looks) and the best score.
/// </summary>
internal class ProfileRecord
{
	/// <summary>
	/// Both looks are kept, so changing gender keeps the other gender's look.
	/// </summary>
	internal EGender gender = EGender.Male;

	/// <summary>
	/// The male look.
	/// </summary>
	internal CharacterLook maleLook = new CharacterLook(0.5f, 0.5f);

	/// <summary>
	/// The female look.
	/// </summary>
	internal CharacterLook femaleLook = new CharacterLook(0.5f, 0.5f);

	/// <summary>
	/// An empty score means no medal sprite.
	/// </summary>
	internal ScoreEntry bestScore = new ScoreEntry(string.Empty, 0);
}
