/// <summary>
/// Navigation actions raised by the device manager
/// </summary>
internal enum InputAction
{
	SubmitNavig
}

/// <summary>
/// Game inputs read through the input manager (values mostly 0..1; Horizontal 0.5 = centre)
/// </summary>
internal enum EInputAction
{
	Horizontal,
	Vertical,
	Activity
}
