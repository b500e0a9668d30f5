namespace GameCore
{
	/// <summary>
	/// Base of the data saved in the option and profile files: each kind declares its own
	/// Load(TinyXmlReader) and Save(TinyXmlWriter).
	/// </summary>
	public class OptionsBase
	{
	}
}
