/// <summary>
/// Category of a sound; the real categories index BaseOptionData.Volume
/// </summary>
public enum AudioCategory
{
	None = -1,
	Sfx = 0,
	Voice = 1,
	Ambient = 3
}
