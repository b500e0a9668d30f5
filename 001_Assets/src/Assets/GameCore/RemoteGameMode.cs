namespace GameCore
{
	/// <summary>
	/// The game selected, as told to the remote companion ("GameModeSelected" event, sent as its number)
	/// </summary>
	internal enum RemoteGameMode
	{
		/// <summary>
		/// Sent as its number (0 to 3 in this order), so reordering changes what the remote
		/// receives.
		/// </summary>
		OSModeSelected,
		RunModeSelected,
		FootModeSelected,
		SkiModeSelected
	}
}
