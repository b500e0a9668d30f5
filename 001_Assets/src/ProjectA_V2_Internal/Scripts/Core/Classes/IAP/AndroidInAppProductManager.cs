using GameCore;

namespace GameCore
{
	/// <summary>
	/// Class to expose Android in app nervices.
	/// </summary>
	internal class StoreHandle : InAppStoreBase, System.IDisposable
	{
		public StoreHandle(string[] a) : base(a)
		{
			base.IsAuthorized = true;
		}
		~StoreHandle()
		{
			if (!base.IsDisposed)
			{
				this.Dispose();
			}
		}
		public override void Dispose()
		{
			base.Dispose();
		}
	}
}
