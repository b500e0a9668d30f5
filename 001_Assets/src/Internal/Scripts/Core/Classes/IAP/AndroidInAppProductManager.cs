using GameCore;

namespace GameCore
{
	/// <summary>
	/// Class to expose Android in app services.
	/// </summary>
	internal class StoreHandle : InAppStoreBase, System.IDisposable
	{
		public StoreHandle(string[] pProductIds) : base(pProductIds)
		{
			// Authorized at once, so IsReady is true as soon as the handle exists.
			base.IsAuthorized = true;
		}
		/// <summary>Asks the billing service to buy a product; it answers through OnPurchased or OnPurchaseFailed.</summary>
		public override void StartPurchase(string pProductId)
		{
			// The lambdas read the callbacks when the answer comes, so a handler attached after
			// this call still receives it.
			BillingStore.Purchase(pProductId,
				(string id) => { if (this.OnPurchased != null) this.OnPurchased(id); },
				(string id) => { if (this.OnPurchaseFailed != null) this.OnPurchaseFailed(id); });
		}
		/// <summary>Asks the billing service for the products, answered through OnProductListReceived.</summary>
		public override void RequestProductList()
		{
			System.Collections.Generic.List<InAppProductData> list = new System.Collections.Generic.List<InAppProductData>();
			// The whole list is built before OnProductListReceived is raised once; an empty answer
			// still raises it with an empty list.
			foreach (BillingProduct product in BillingStore.QueryProducts(base.ProductIds))
			{
				list.Add(new InAppProductData { ProductId = product.productId, IsOwned = product.owned });
			}
			if (this.OnProductListReceived != null)
			{
				this.OnProductListReceived(list);
			}
		}
		/// <summary>
		/// Dispose only sets IsDisposed, and this guard keeps it from running again.
		/// </summary>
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
