namespace GameCore
{
	/// <summary>
	/// The devices the game can be played with
	/// </summary>
	internal enum DeviceFeature
	{
		Camera,
		SmartWatch,
		Touch
	}

	/// <summary>
	/// An axis of a device's accelerometer
	/// </summary>
	internal enum GestureAxis
	{
		X,
		Y,
		Z
	}
}
