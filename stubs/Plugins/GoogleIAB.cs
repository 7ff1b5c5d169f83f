// Stands in for the Google IAB (Play billing) plugin's GoogleIAB: the requests to the store. It answers
// unpaid: billing is supported and the shop's products are listed, but a purchase fails ("unpaid");
// nothing is bought and no licence or purchase check is passed by itself. Only a test's own call to
// CompleteTestPurchase makes a purchase succeed. The answers come at once through GoogleIABManager's
// events.
using System.Collections.Generic;

public static class GoogleIAB
{
	/// The shop's products and what each pack brings (the store's description, which the game reads as
	/// the amount of coins or diamonds). The first commit holds no figures: these are plain round values.
	static readonly string[,] Products = {
		// id, description (amount)
		{ "coins1", "1000" },
		{ "coins2", "2500" },
		{ "coins3", "6000" },
		{ "coins4", "15000" },
		{ "diamonds1", "10" },
		{ "diamonds2", "25" },
		{ "diamonds3", "60" },
		{ "diamonds4", "150" },
	};

	static bool initialized;
	/// Purchases that a test completed and that are not consumed yet.
	static readonly List<GooglePurchase> owned = new List<GooglePurchase> ();

	/// Binds to the store: billingSupportedEvent.
	public static void init (string publicKey)
	{
		initialized = true;
		GoogleIABManager.BillingSupported ();
	}

	/// Lists the products asked for that the shop has, and the purchases owned and not consumed:
	/// queryInventorySucceededEvent.
	public static void queryInventory (string[] skus)
	{
		if (!initialized) {
			GoogleIABManager.QueryInventoryFailed ("billing not initialized");
			return;
		}
		List<GoogleSkuInfo> found = new List<GoogleSkuInfo> ();
		if (skus != null) {
			foreach (string sku in skus) {
				GoogleSkuInfo info = Find (sku);
				if (info != null)
					found.Add (info);
			}
		}
		GoogleIABManager.QueryInventorySucceeded (new List<GooglePurchase> (owned), found);
	}

	/// Nobody pays here: purchaseFailedEvent.
	public static void purchaseProduct (string sku, string developerPayload)
	{
		if (!initialized) {
			GoogleIABManager.PurchaseFailed ("billing not initialized");
			return;
		}
		if (Find (sku) == null) {
			GoogleIABManager.PurchaseFailed ("unknown product: " + sku);
			return;
		}
		GoogleIABManager.PurchaseFailed ("unpaid: " + sku + " was not bought");
	}

	/// Uses up an owned product (consumePurchaseSucceededEvent); one that is not owned fails
	/// (consumePurchaseFailedEvent).
	public static void consumeProduct (string sku)
	{
		for (int i = 0; i < owned.Count; i++) {
			if (owned [i].productId == sku) {
				GooglePurchase purchase = owned [i];
				owned.RemoveAt (i);
				GoogleIABManager.ConsumePurchaseSucceeded (purchase);
				return;
			}
		}
		GoogleIABManager.ConsumePurchaseFailed ("not owned: " + sku);
	}

	/// For tests only (not the plugin's API): a test's own call completes a purchase of sku, which then
	/// is owned, and raises purchaseSucceededEvent. Returns false for a product the shop does not have.
	public static bool CompleteTestPurchase (string sku)
	{
		if (Find (sku) == null)
			return false;
		GooglePurchase purchase = new GooglePurchase (sku);
		owned.Add (purchase);
		GoogleIABManager.PurchaseSucceeded (purchase);
		return true;
	}

	/// For the host (not the plugin's API): unbound, nothing owned, as when the program starts.
	public static void ResetForHost ()
	{
		initialized = false;
		owned.Clear ();
	}

	static GoogleSkuInfo Find (string sku)
	{
		for (int i = 0; i < Products.GetLength (0); i++)
			if (Products [i, 0] == sku)
				return new GoogleSkuInfo (Products [i, 0], Products [i, 1]);
		return null;
	}
}
