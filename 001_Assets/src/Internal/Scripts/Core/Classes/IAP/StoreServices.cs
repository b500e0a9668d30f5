using System;
using System.Collections.Generic;

namespace GameCore
{
	/// <summary>
	/// A package the game sells: its product id in the store.
	/// </summary>
	internal class StorePackage
	{
		/// <summary>
		/// The id the store knows; GameModeState.IsBought compares purchases against it.
		/// </summary>
		internal string StoreProductID;
	}

	/// <summary>
	/// The packages the game sells and the news of a bought one.
	/// </summary>
	internal class StoreServices : ServiceLocator<StoreServices>
	{
		/// <summary>Raised with the package key when a package has been bought and recorded in the profile.</summary>
		public event Action<string> EventPurchase;

		/// <summary>Packages by key; the one package unlocks every game.</summary>
		public Dictionary<string, StorePackage> Packages = new Dictionary<string, StorePackage>()
		{
			{ "FullGame", new StorePackage { StoreProductID = "com.selmelix.motionsport.fullgame" } }
		};

		/// <summary>
		/// Raises EventPurchase for the package sold under this product id.
		/// </summary>
		internal void NotifyPurchase(string a_productId)
		{
			foreach (KeyValuePair<string, StorePackage> pkg in this.Packages)
			{
				// Every package with this product id raises the event once; an unknown id raises
				// nothing, as does having no subscriber.
				if (pkg.Value.StoreProductID == a_productId && this.EventPurchase != null)
					this.EventPurchase(pkg.Key);
			}
		}
	}
}
