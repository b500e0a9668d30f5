//! Kind of BKMessageBox.
public enum BKMessageBoxType {
	MBT_None,
	MBT_YesNo
}

//! Answer given to a BKMessageBox.
public enum BKMessageBoxResult {
	/// <summary>
	/// MBR_None is the first value, so it is the default of an unset field of this type.
	/// </summary>
	MBR_None,
	MBR_Yes,
	MBR_No
}
