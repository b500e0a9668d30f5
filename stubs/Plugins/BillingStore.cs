// Stand-in for the app store's billing service (Google Play in-app billing) behind the game's StoreHandle: it
// answers at once and unpaid. A purchase request fails, and the product list shows every product not owned,
// unless a test has called TestMarkBought(productId): then that product is owned and its purchase succeeds.
using System;
using System.Collections.Generic;

/// <summary>A product as the store lists it.</summary>
public class BillingProduct
{
	public string productId;
	public bool owned;
}

public static class BillingStore
{
	private static readonly HashSet<string> s_owned = new HashSet<string>();

	/// <summary>Asks the store to buy a product; onPurchased or onFailed is called at once with the product id.</summary>
	public static void Purchase(string productId, Action<string> onPurchased, Action<string> onFailed)
	{
		if (productId != null && s_owned.Contains(productId))
			onPurchased(productId);
		else
			onFailed(productId);
	}

	/// <summary>Lists the asked products with whether the user owns them.</summary>
	public static List<BillingProduct> QueryProducts(string[] productIds)
	{
		List<BillingProduct> list = new List<BillingProduct>();
		foreach (string id in productIds)
			list.Add(new BillingProduct { productId = id, owned = s_owned.Contains(id) });
		return list;
	}

	/// <summary>Test only: the user owns (pays for) this product from now on.</summary>
	public static void TestMarkBought(string productId)
	{
		s_owned.Add(productId);
	}

	/// <summary>Test only: forgets every owned product.</summary>
	public static void TestReset()
	{
		s_owned.Clear();
	}
}
