// Stands in for the Google IAB (Play billing) plugin's GoogleIABManager: the events through which the
// store answers GoogleIAB's requests. The billing stand-in answers unpaid (see GoogleIAB).
using System;
using System.Collections.Generic;
using UnityEngine;

/// The store's answers come as the plugin's messages do in Unity: a handler's exception is logged and
/// does not reach the code that made the request.
public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void BillingSupported ()
	{
		var handler = billingSupportedEvent;
		if (handler != null)
			Host.SafeCall (() => handler ());
	}

	internal static void QueryInventorySucceeded (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		var handler = queryInventorySucceededEvent;
		if (handler != null)
			Host.SafeCall (() => handler (purchases, skus));
	}

	internal static void QueryInventoryFailed (string error)
	{
		var handler = queryInventoryFailedEvent;
		if (handler != null)
			Host.SafeCall (() => handler (error));
	}

	internal static void PurchaseSucceeded (GooglePurchase purchase)
	{
		var handler = purchaseSucceededEvent;
		if (handler != null)
			Host.SafeCall (() => handler (purchase));
	}

	internal static void PurchaseFailed (string error)
	{
		var handler = purchaseFailedEvent;
		if (handler != null)
			Host.SafeCall (() => handler (error));
	}

	internal static void ConsumePurchaseSucceeded (GooglePurchase purchase)
	{
		var handler = consumePurchaseSucceededEvent;
		if (handler != null)
			Host.SafeCall (() => handler (purchase));
	}

	internal static void ConsumePurchaseFailed (string error)
	{
		var handler = consumePurchaseFailedEvent;
		if (handler != null)
			Host.SafeCall (() => handler (error));
	}
}
