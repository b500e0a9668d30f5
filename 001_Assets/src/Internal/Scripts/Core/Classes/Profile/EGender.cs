/// <summary>
/// Gender of the player's character.
/// </summary>
internal enum EGender
{
	/// <summary>
	/// Saved as an int (Male 0, Female 1); reordering changes the meaning of saved profiles.
	/// </summary>
	Male,
	Female
}
