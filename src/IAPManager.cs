/*
 * Keeps the app's purchased product IDs as static state, saved with PlayerPrefsX as Base64 of
 * UTF-8. The static constructor reloads them once, hooks the Google billing events and calls
 * IAP.init. Purchases, restores and inventory queries are asynchronous and report back through the
 * static events. AddProduct is the only place the owned list grows and is saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IAPManager
{
	const string PREF_NAME = "products";
	
	public static event Action OnRestoreProductsInitialized;
	public static event Action OnRestoreProductsCompleted;
	public static event Action OnRestoreProductsFailed;
	
	public static event Action OnBuyProductInitialized;
	public static event Action<string> OnBuyProductCompleted;
	public static event Action<string> OnBuyProductFailed;
	public static event Action<string> OnBuyProductCancelled;
	
	public static event Action OnBillingNotSupported;

	/// <summary>
	/// Starts true and turns false only on billingNotSupportedEvent; while it is false, BuyProduct
	/// and RestorePurchases raise OnBillingNotSupported and stop.
	/// </summary>
	public static bool BillingSupported = true;
	/// <summary>
	/// True once three or more IDs are owned, or when the one hard-coded ID that unlocks everything
	/// in IsProductUnlocked is owned; recomputed on load and in AddProduct.
	/// </summary>
	public static bool MajorityBought = false;

	private static bool _hasReceivedProducts = false;
	
	private static List<string> _boughtProductsIDs;
	private static List<IAPProduct> _products;

	static IAPManager()
	{
		_boughtProductsIDs = new List<string>(PlayerPrefsX.GetStringArray(PREF_NAME));
		
		// Each stored entry is the Base64 of an ID's UTF-8 bytes, as AddProduct writes it; this
		// loop replaces each entry with the decoded ID.
		int count = 0;
		foreach(string s in _boughtProductsIDs)
		{
			byte[] decbuff = Convert.FromBase64String (s);
			string res = System.Text.Encoding.UTF8.GetString (decbuff);
			_boughtProductsIDs[count] = res;
			count++;
		}
		
		MajorityBought = _boughtProductsIDs.Count >= 3 || _boughtProductsIDs.Contains("moviestars_all_sets");
		
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
		
		IAP.init(Config.ANDROID_PUBLIC_KEY);
	}

#region PUBLIC METHODS

	/*
	 * Call this method when wanting to know if a product is bought and unlocked
	 */
	public static bool IsProductUnlocked(string productID)
	{
		// A null or empty ID counts as unlocked, so items with no IAP_ID are free; owning the
		// hard-coded ID also checked for MajorityBought unlocks any ID.
		if(String.IsNullOrEmpty(productID) || _boughtProductsIDs.Contains("moviestars_all_sets")) { return true; }
		return _boughtProductsIDs.Contains(productID);
	}
	
	/*
	 * Call this method when wanting to buy a product
	 */
	public static void BuyProduct(string productID)
	{
		if(!BillingSupported) {
			if(OnBillingNotSupported != null) {
				OnBillingNotSupported();
			}
			return;
		}
		
		if(OnBuyProductInitialized != null) {
			OnBuyProductInitialized();
		}
		
		// The first purchase fetches product data and buys from inside the callback. A null list
		// reports a localized message through OnBuyProductFailed and buys nothing, leaving the
		// flag false so the next call retries.
		if(!_hasReceivedProducts)
		{
			IAP.requestProductData( Config.iosProductIds, Config.androidSkus, new Action<List<IAPProduct>>( productList =>
			{
				if( productList == null )
				{
					Debug.Log("Product list failed");
					if(OnBuyProductFailed != null) {
						OnBuyProductFailed(tk2dLocalization.instance.Get("Internet1"));
					}
				}
				else
				{
					Debug.Log("Product list received successfully");
					_products = productList;
					_hasReceivedProducts = true;
					PurchaseNonconsumableProduct(productID);
				}
			}));
		}
		else
		{
			PurchaseNonconsumableProduct(productID);
		}
	}
	
	/*
	 * Call this method to restore previous transactions
	 */
	public static void RestorePurchases()
	{
		if(!BillingSupported) {
			if(OnBillingNotSupported != null) {
				OnBillingNotSupported();
			}
			return;
		}
		
		if(OnRestoreProductsInitialized != null) {
			OnRestoreProductsInitialized();
		}
		
		// Results arrive later in queryInventorySucceededEvent or queryInventoryFailedEvent, which
		// raise the restore completed or failed events.
		GoogleIAB.queryInventory(Config.androidSkus);
	}
	
	/// <summary>
	/// Same query as RestorePurchases but without the billing check or
	/// OnRestoreProductsInitialized; its success still raises the buy and restore completed events.
	/// </summary>
	public static void QueryInventory()
	{
		GoogleIAB.queryInventory(Config.androidSkus);
	}
	
	public static IAPProduct GetIAPProduct(string productID)
	{
		foreach(IAPProduct product in _products) {
			if(product.productId == productID) {
				return product;
			}
		}
		
		return null;
	}

#endregion

#region PRIVATE METHODS
	
	private static void PurchaseNonconsumableProduct(string productID)
	{
		// A false result is reported as a cancel, not a failure; billing errors come separately
		// through purchaseFailedEvent into OnPurchaseFailed.
		IAP.purchaseNonconsumableProduct(productID, new Action<bool>( didSucceed =>
		{
			if( didSucceed )
			{
				Debug.Log("Buy product completed! " + productID);
				AddProduct(productID);
				if(OnBuyProductCompleted != null) {
					OnBuyProductCompleted(productID);
				}
			}
			else
			{
				Debug.Log("Buy product cancelled! " + productID);
				if(OnBuyProductCancelled != null) {
					OnBuyProductCancelled(productID);
				}
			}
		}));
	}

	private static void AddProduct(string productID)
	{
		// A duplicate is not added again, but the whole list is still re-encoded and written.
		// Example: with two IDs owned, adding a new third one makes MajorityBought true.
		if(_boughtProductsIDs.Contains(productID)) {
			Debug.LogWarning("Product was already purchased!");
		} else {
			_boughtProductsIDs.Add(productID);
			MajorityBought = _boughtProductsIDs.Count >= 3 || _boughtProductsIDs.Contains("moviestars_all_sets");
		}
		List<string> encoded = new List<string>();
		foreach(string id in _boughtProductsIDs) {
			byte[] encbuff = System.Text.Encoding.UTF8.GetBytes (id);
			string normalString = System.Convert.ToBase64String (encbuff);
			encoded.Add(normalString);
		}
		PlayerPrefsX.SetStringArray(PREF_NAME, encoded.ToArray());
	}
	
	private static void OnPurchaseFailed(string error)
	{
		// Errors whose text contains "cancelled" in any letter case are dropped, so they never
		// raise OnBuyProductFailed.
		if(error.ToLower().Contains("cancelled")) { return; }

		if(OnBuyProductFailed != null) {
			OnBuyProductFailed(error);
		}
	}
	
	private static void OnRestoreTransactionsFinished()
	{
		Debug.Log("Restore transactions finished!");
		if(OnRestoreProductsCompleted != null) {
			OnRestoreProductsCompleted();
		}
	}
	
	private static void OnRestoreTransactionsFailed(string error)
	{
		Debug.Log("Restore Transactions failed: " + error);
		if(OnRestoreProductsFailed != null) {
			OnRestoreProductsFailed();
		}
	}
	
	/***********************************
	* phone billing iap callbacks
	***********************************/
	//Android
	static void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
		BillingSupported = true;
	}
	
	static void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error );
		BillingSupported = false;
	}
	
	static void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		foreach(GooglePurchase purchase in purchases)
		{
			// Only purchases in the Purchased state are stored, and each also raises
			// OnBuyProductCompleted so listeners such as ItemButton unlock. The restore completed
			// event then fires once, even when there are no purchases.
			if(purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
				AddProduct(purchase.productId);
				if(OnBuyProductCompleted != null) {
					OnBuyProductCompleted(purchase.productId);
				}
			}
		}
		if(OnRestoreProductsCompleted != null) {
			OnRestoreProductsCompleted();
		}
	}
	
	static void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error );
		if(OnRestoreProductsFailed != null) {
			OnRestoreProductsFailed();
		}
	}

#endregion
}
