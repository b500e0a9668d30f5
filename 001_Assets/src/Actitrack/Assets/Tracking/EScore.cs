/// <summary>
/// Score of a TrackAction by its timing window
/// </summary>
public enum EScore
{
	/// <summary>
	/// Also given when the counter event is done, whatever the timing.
	/// </summary>
	Miss,
	Nice,
	Hot,
	Mellatro
}
