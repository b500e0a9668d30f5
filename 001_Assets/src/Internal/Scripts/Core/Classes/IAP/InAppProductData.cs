namespace GameCore
{
	/// <summary>
	/// A product of the store as the store lists it.
	/// </summary>
	internal class InAppProductData
	{
		internal string ProductId;
		/// <summary>
		/// True when the store reports the product already bought; PlatformMgr then records it as a
		/// purchase.
		/// </summary>
		internal bool IsOwned;
	}
}
