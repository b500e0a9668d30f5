#define DEBUG_MGR
using System;
using System.Collections.Generic;

namespace GameCore
{
	/// <summary>
	/// Platform side of the game: the application focus and buying through the app store.
	/// A product is bought only when the store reports it; it is then recorded in the profile.
	/// </summary>
	public class PlatformMgr
	{
		/// <summary>Raised when the application gets the focus back (e.g. the store's dialog closed).</summary>
		public event Action EventGotFocus;
		/// <summary>Raised when the application loses the focus.</summary>
		public event Action EventLostFocus;

		private InAppPurchaseController m_iap;

		/// <summary>
		/// True while the store can take a purchase (connected and internet reachable).
		/// </summary>
		public bool buying
		{
			// Reading this creates and connects the store on first use.
			get { return this.Store.IsInternetAvailable; }
		}

		/// <summary>
		/// Asks the store to buy a product.
		/// </summary>
		public void RequestPurchase(string a_productId)
		{
			DebugMgr.Log("Purchase requested: " + a_productId);
			this.Store.Purchase(a_productId);
		}

		/// <summary>
		/// Asks the store which products the user owns and records them.
		/// </summary>
		public void RestorePurchases()
		{
			this.Store.Restore();
		}

		/// <summary>
		/// The application got or lost the focus.
		/// </summary>
		public void OnApplicationFocus(bool a_hasFocus)
		{
			// Copied to a local before the null test, so a subscriber leaving between the test and
			// the call cannot make it null.
			Action handler = a_hasFocus ? this.EventGotFocus : this.EventLostFocus;
			if (handler != null)
				handler();
		}

		/// <summary>
		/// The purchase controller, connected to the store on first use.
		/// </summary>
		private InAppPurchaseController Store
		{
			get
			{
				if (this.m_iap == null)
				{
					List<string> ids = new List<string>();
					// The ids asked of the store are exactly the store ids of the StoreServices
					// packages.
					foreach (KeyValuePair<string, StorePackage> pkg in ServiceLocator<StoreServices>.Instance.Packages)
						ids.Add(pkg.Value.StoreProductID);

					this.m_iap = new InAppPurchaseController(string.Empty);
					this.m_iap.OnProductsLoaded += this.OnProductsLoaded;
					this.m_iap.purchaseHandler += this.OnPurchased;
					this.m_iap.failureHandler += this.OnPurchaseFailed;
					// Handlers are attached before Initialize, which already asks for the list, so
					// products owned at start are recorded from that first answer.
					this.m_iap.Initialize(ids.ToArray());
				}
				return this.m_iap;
			}
		}

		private void OnProductsLoaded(List<InAppProductData> a_products)
		{
			foreach (InAppProductData product in a_products)
			{
				// Owned products go through the same path as a new purchase, so each list answer
				// (at start or from Restore) saves the profile and raises EventPurchase again.
				if (product.IsOwned)
					this.OnPurchased(product.ProductId);
			}
		}

		private void OnPurchased(string a_productId)
		{
			DebugMgr.Log("Purchase done: " + a_productId);
			// Recorded and saved before NotifyPurchase, so EventPurchase listeners find the
			// profile already written.
			ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().SetBought(a_productId);
			ServiceLocator<GameContext>.Instance.Profile.Save();
			ServiceLocator<StoreServices>.Instance.NotifyPurchase(a_productId);
		}

		private void OnPurchaseFailed(string a_productId)
		{
			DebugMgr.LogWarning("Purchase failed or cancelled: " + a_productId);
		}
	}
}
