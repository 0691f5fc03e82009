// Stand-ins for Prime31's Google (GoogleIAB) and Amazon (AmazonIAP) billing plug-ins, not the SDKs:
// only the members that IAPPersistentObject calls. They answer through the managers' events, as the
// plug-ins do. No purchase is paid here: only a test's own call to confirmPurchase makes one succeed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
	}

	public class GoogleSkuInfo
	{
		public string productId;
		public override string ToString() => "sku " + productId;
	}

	public static class GoogleIABManager
	{
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent;
		public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static Action<string> queryInventoryFailedEvent;
		public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static Action<GooglePurchase> purchaseSucceededEvent;
		public static Action<string> purchaseFailedEvent;
		public static Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static Action<string> consumePurchaseFailedEvent;
	}

	public static class GoogleIAB
	{
		static readonly HashSet<string> owned = new HashSet<string>();

		/// <summary>
		/// This reports billing as supported at once and ignores the key, whereas the Prime31
		/// plug-in answers only after Google's billing service responds.
		/// </summary>
		public static void init(string publicKey) => GoogleIABManager.billingSupportedEvent?.Invoke();

		public static void queryInventory(string[] skus)
		{
			// Every sku asked for comes back as found, with no purchase owned, whatever the store
			// holds.
			var found = skus.Select(s => new GoogleSkuInfo { productId = s }).ToList();
			GoogleIABManager.queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), found);
		}

		public static void purchaseProduct(string sku) => GoogleIABManager.purchaseFailedEvent?.Invoke("not paid: " + sku);

		public static void consumeProduct(string sku)
		{
			if (owned.Remove(sku))
				GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
			else
				GoogleIABManager.consumePurchaseFailedEvent?.Invoke("not owned: " + sku);
		}

		// For tests only: the billing service confirms a paid purchase.
		public static void confirmPurchase(string sku)
		{
			owned.Add(sku);
			GoogleIABManager.purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
		}
	}

	public class AmazonItem
	{
		public string sku;
	}

	public class AmazonReceipt
	{
		public string sku;
	}

	public static class AmazonIAPManager
	{
		public static Action itemDataRequestFailedEvent;
		public static Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
		public static Action<string> purchaseFailedEvent;
		public static Action<AmazonReceipt> purchaseSuccessfulEvent;
		public static Action purchaseUpdatesRequestFailedEvent;
		public static Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
		public static Action<bool> onSdkAvailableEvent;
		public static Action<string> onGetUserIdResponseEvent;
	}

	public static class AmazonIAP
	{
		public static void initiateItemDataRequest(string[] skus)
		{
			var items = skus.Select(s => new AmazonItem { sku = s }).ToList();
			AmazonIAPManager.itemDataRequestFinishedEvent?.Invoke(new List<string>(), items);
		}

		public static void initiatePurchaseRequest(string sku) => AmazonIAPManager.purchaseFailedEvent?.Invoke("not paid: " + sku);
		public static void Log(string message) => Debug.Log("AmazonIAP: " + message);
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			foreach (object item in obj as IEnumerable ?? new[] { obj })
				Debug.Log(item);
		}
	}
}
