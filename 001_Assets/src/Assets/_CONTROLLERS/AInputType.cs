/// <summary>
/// An input device that the device manager registers by its feature and switches on and off
/// </summary>
internal abstract class AInputType {
	/// <summary>
	/// Whether the input is switched on
	/// </summary>
	internal bool IsActive { get; private set; }

	internal abstract GameCore.DeviceFeature InputKind { get; }

	/// <summary>
	/// Switch the input on or off
	/// </summary>
	internal void SetActive(bool active) {
		if (active == IsActive)
			return;
		IsActive = active;
		if (active)
			Activate();
		else
			Deactivate();
	}

	protected virtual void Activate() {
	}

	protected virtual void Deactivate() {
	}
}
