#define DEBUG_MGR
using System.Collections.Generic;

namespace GameCore
{
	/// <summary>
	/// Second half of the in app purchase controller: connects the store and forwards its answers.
	/// </summary>
	internal partial class InAppPurchaseController
	{
		/// <summary>Called with the product id when a purchase failed or was cancelled.</summary>
		internal InAppStoreBase.ProductIdCallback failureHandler;

		/// <summary>
		/// Product of the purchase in flight, null when none. Cancel and error report this id
		/// because their callbacks carry none.
		/// </summary>
		private string m_pendingProductId;

		/// <summary>
		/// Creates the store for these products and asks it for their list.
		/// </summary>
		internal void Initialize(string[] a_productIds)
		{
			// A second call is ignored, even with other ids.
			if (this.isInitialized)
				return;
			this.productIds = a_productIds;
			this.store = new StoreHandle(a_productIds);
			this.store.OnProductListReceived += this.OnStoreProductList;
			this.store.OnPurchased += this.OnStorePurchased;
			this.store.OnPurchaseFailed += this.OnStorePurchaseFailed;
			this.store.OnVerified += this.OnStoreVerified;
			this.store.OnCancelled += this.OnStoreCancelled;
			this.store.OnError += this.OnStoreError;
			this.isInitialized = true;
			// Every handler is attached before this request, so an answer raised during the call
			// is still handled.
			this.store.RequestProductList();
		}

		/// <summary>
		/// Asks the store to buy a product.
		/// </summary>
		internal void Purchase(string a_productId)
		{
			// Set before the call, because the answer may arrive inside StartPurchase and clear
			// it.
			this.m_pendingProductId = a_productId;
			this.store.StartPurchase(a_productId);
		}

		/// <summary>
		/// Asks the store again which products are owned.
		/// </summary>
		internal void Restore()
		{
			this.store.RequestProductList();
		}

		private void OnStoreProductList(List<InAppProductData> a_products)
		{
			this.products = a_products;
			if (this.OnProductsLoaded != null)
				this.OnProductsLoaded(a_products);
		}

		private void OnStorePurchased(string a_productId)
		{
			this.m_pendingProductId = null;
			if (this.purchaseHandler != null)
				this.purchaseHandler(a_productId);
		}

		private void OnStoreVerified(string a_productId)
		{
			// A verification counts as a purchase, so one product may reach purchaseHandler twice;
			// GameModeState.SetBought ignores the repeat.
			this.OnStorePurchased(a_productId);
		}

		private void OnStorePurchaseFailed(string a_productId)
		{
			this.m_pendingProductId = null;
			if (this.failureHandler != null)
				this.failureHandler(a_productId);
		}

		private void OnStoreCancelled()
		{
			// The id is null when no purchase is pending.
			this.OnStorePurchaseFailed(this.m_pendingProductId);
		}

		private void OnStoreError(string a_error)
		{
			DebugMgr.LogError("Store error: " + a_error);
			// Reported as a failure of the pending purchase, whose id may be null.
			this.OnStorePurchaseFailed(this.m_pendingProductId);
		}
	}
}
