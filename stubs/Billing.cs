// Stand-in for the Google Play billing plug-in and a cross-platform IAP wrapper.
using System;
using System.Collections.Generic;

public class GooglePurchase
{
	public enum GooglePurchaseState
	{
		Purchased,
		Canceled,
		Refunded
	}

	public string productId;
	public GooglePurchaseState purchaseState;
}

public class GoogleSkuInfo
{
	public string productId;
}

public class IAPProduct
{
	public string productId;
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string> purchaseFailedEvent;

	internal static void RaiseBillingSupported()
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent();
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(purchases, skus);
	}

	internal static void RaiseQueryInventoryFailed(string error)
	{
		if (queryInventoryFailedEvent != null)
			queryInventoryFailedEvent(error);
	}

	internal static void RaisePurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(error);
	}
}

public static class GoogleIAB
{
	/// <summary>
	/// Results are raised inside the call, where the plug-in answers later through these events.
	/// Ownership comes from SetPaid rather than a store.
	/// </summary>
	public static void queryInventory(string[] skus)
	{
		skus = skus ?? new string[0];
		Console.WriteLine("Billing: queryInventory " + string.Join(", ", skus));
		if (IAP.Offline)
		{
			GoogleIABManager.RaiseQueryInventoryFailed("Unable to query inventory: no network connection");
			return;
		}

		List<GooglePurchase> purchases = new List<GooglePurchase>();
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			if (IAP.IsPaid(sku))
				purchases.Add(new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
			infos.Add(new GoogleSkuInfo { productId = sku });
		}
		GoogleIABManager.RaiseQueryInventorySucceeded(purchases, infos);
	}
}

public static class IAP
{
	public static bool Offline = Environment.GetEnvironmentVariable("BILLING_OFFLINE") == "1";

	private static HashSet<string> _paid = new HashSet<string>();
	private static HashSet<string> _owned = new HashSet<string>();

	// Tests only, the game never calls it: replaces the paid products and forgets what was bought.
	public static void SetPaid(params string[] productIds)
	{
		_paid = new HashSet<string>(productIds ?? new string[0]);
		_owned.Clear();
	}

	internal static bool IsPaid(string productId)
	{
		return productId != null && _paid.Contains(productId);
	}

	/// <summary>
	/// The key is ignored and billing is reported as supported at once, whereas the plug-in uses
	/// the key and reports support later.
	/// </summary>
	public static void init(string key)
	{
		Console.WriteLine("Billing: init");
		GoogleIABManager.RaiseBillingSupported();
	}

	public static void requestProductData(string[] iosProductIds, string[] androidSkus, Action<List<IAPProduct>> callback)
	{
		androidSkus = androidSkus ?? new string[0];
		Console.WriteLine("Billing: requestProductData " + string.Join(", ", androidSkus));
		List<IAPProduct> products = null;
		if (!Offline)
		{
			products = new List<IAPProduct>();
			foreach (string sku in androidSkus)
				products.Add(new IAPProduct { productId = sku });
		}
		if (callback != null)
			callback(products);
	}

	/// <summary>
	/// Success depends on SetPaid rather than a store dialog; an unpaid id reports a user cancel.
	/// </summary>
	public static void purchaseNonconsumableProduct(string productId, Action<bool> callback)
	{
		Console.WriteLine("Billing: purchaseNonconsumableProduct " + productId);
		bool bought = false;
		if (!IsPaid(productId))
			GoogleIABManager.RaisePurchaseFailed("User cancelled (response: 1:User Canceled)");
		else if (_owned.Add(productId))
			bought = true;
		else
			GoogleIABManager.RaisePurchaseFailed("Unable to buy item (response: 7:Item Already Owned)");
		if (callback != null)
			callback(bought);
	}
}
