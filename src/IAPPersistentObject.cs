/*
 * Keeps one object alive across scenes that handles in-app purchasing for the store named in
 * PlayerPrefs. For Google it initialises billing and queries inventory once billing is reported
 * supported. For Amazon it requests item data five seconds after start. Successful purchases and
 * Google consumes all funnel into DoPurchaseSuccessfulImplementation.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class IAPPersistentObject : MonoBehaviour {
	
	/// <summary>
	/// Inspector-set product lists: the Google list feeds queryInventory and the Amazon list feeds
	/// the item data request.
	/// </summary>
	[SerializeField] public string[] googleIABProductIDs;
	[SerializeField] public string[] iTunesProductIDs;
	[SerializeField] public string[] amazonProductIDs;
	
	bool billingIsSupported;
	public string googleBase64Key = string.Empty;
	
	void Start () {
		// Runs for every store value, so the object and its event subscriptions persist through
		// scene loads.
		DontDestroyOnLoad (gameObject);
		
		if(PlayerPrefs.GetString("appstore")=="google")
		{
			GoogleIAB.init( googleBase64Key );
		}
		else if(PlayerPrefs.GetString("appstore") == "amazon")//amazon
		{
			// Invoked by name after five seconds; renaming GetListOfSKUsFromAmazonServer breaks
			// the request silently.
			Invoke("GetListOfSKUsFromAmazonServer",5f);
		}
	}

	
	/// <summary>
	/// Both stores' handlers attach whatever the selected store is. Each += here needs its matching
	/// -= in OnDisable, or the static events keep referencing this component after it is destroyed.
	/// </summary>
	void OnEnable()
	{
		//for Google
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
		
		//for amazon
		AmazonIAPManager.itemDataRequestFailedEvent += itemDataRequestFailedEvent;
		AmazonIAPManager.itemDataRequestFinishedEvent += itemDataRequestFinishedEvent;
		AmazonIAPManager.purchaseFailedEvent += purchaseFailedEvent_amazon;
		AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulEvent;
		AmazonIAPManager.purchaseUpdatesRequestFailedEvent += purchaseUpdatesRequestFailedEvent;
		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += purchaseUpdatesRequestSuccessfulEvent;
		AmazonIAPManager.onSdkAvailableEvent += onSdkAvailableEvent;
		AmazonIAPManager.onGetUserIdResponseEvent += onGetUserIdResponseEvent;
		
	}
	
	
	void OnDisable()
	{
		//for Google
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
		
		//for amazon
		AmazonIAPManager.itemDataRequestFailedEvent -= itemDataRequestFailedEvent;
		AmazonIAPManager.itemDataRequestFinishedEvent -= itemDataRequestFinishedEvent;
		AmazonIAPManager.purchaseFailedEvent -= purchaseFailedEvent_amazon;
		AmazonIAPManager.purchaseSuccessfulEvent -= purchaseSuccessfulEvent;
		AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= purchaseUpdatesRequestFailedEvent;
		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= purchaseUpdatesRequestSuccessfulEvent;
		AmazonIAPManager.onSdkAvailableEvent -= onSdkAvailableEvent;
		AmazonIAPManager.onGetUserIdResponseEvent -= onGetUserIdResponseEvent;
	}
	
	/// <summary>
	/// A null ID throws at the log line. For Google, purchase and consume are requested back to
	/// back. Any other store value only logs.
	/// </summary>
	void TryToConsumeProduct(string productIDIN)
	{
		Debug.Log("############"+productIDIN.ToString());
		if(PlayerPrefs.GetString("appstore") == "amazon")
		{
			AmazonIAP.initiatePurchaseRequest(productIDIN);
		}
		else if(PlayerPrefs.GetString("appstore")=="google")
		{
			GoogleIAB.purchaseProduct(productIDIN);
			//test comsume
			GoogleIAB.consumeProduct(productIDIN);
		}
	}
	
	void TryToRestorePurchases()
	{
		Debug.Log("TryToRestorePurchases() called");
	}
	
	#region Event_handlers
	/// <summary>
	/// Records billing support and queries inventory for googleIABProductIDs; the result arrives in
	/// queryInventorySucceededEvent or queryInventoryFailedEvent.
	/// </summary>
	void billingSupportedEvent()
	{
		Debug.Log( "######################### billingSupportedEvent" );
		billingIsSupported = true;
		GoogleIAB.queryInventory ( googleIABProductIDs );
	}
	
	
	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "######################## billingNotSupportedEvent: " + error );
		billingIsSupported = false;
	}
	
	
	/// <summary>
	/// Logs the counts and objects only; no state changes here.
	/// </summary>
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( string.Format( "################# queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		Utils.logObject( purchases );
		Utils.logObject( skus );
	}
	
	
	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error );
	}
	
	
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
	}
	
	
	/// <summary>
	/// This handler and consumePurchaseSucceededEvent both route to
	/// DoPurchaseSuccessfulImplementation, which adds cash each time it runs.
	/// </summary>
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "########################## purchaseSucceededEvent: " + purchase );
		DoPurchaseSuccessfulImplementation(purchase.productId);
	}
	
	
	/// <summary>
	/// Only logs; unlike the Amazon failure handler it does not call
	/// DoThingsWhenIAPUnsuccessfulOrCancelled.
	/// </summary>
	void purchaseFailedEvent( string error )
	{
		Debug.Log( "purchaseFailedEvent: " + error );
	}
	
	
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
		DoPurchaseSuccessfulImplementation(purchase.productId);
	}
	
	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
	}
	
	//-----------------Amazon IAP Event Handlers-------------------
	
	void GetListOfSKUsFromAmazonServer()
	{
		// The answer comes back in itemDataRequestFinishedEvent or itemDataRequestFailedEvent.
		AmazonIAP.initiateItemDataRequest(amazonProductIDs);
	}
	
	void itemDataRequestFailedEvent()
	{
		Debug.Log("############# itemDataRequestFailedEvent() called");
		AmazonIAP.Log( "itemDataRequestFailedEvent" );
	}
	
	void itemDataRequestFinishedEvent(List<string> unavailableSkus, List<AmazonItem> availableItems)
	{
		Debug.Log("############# itemDataRequestFinishedEvent() called");
		AmazonIAP.Log( "itemDataRequestFinishedEvent. unavailable skus: " + unavailableSkus.Count + ", avaiable items: " + availableItems.Count );
	}
	
	
	/// <summary>
	/// Suffixed because the Google handler already uses the name purchaseFailedEvent with the same
	/// string signature.
	/// </summary>
	void purchaseFailedEvent_amazon( string reason )
	{
		AmazonIAP.Log( "purchaseFailedEvent: " + reason );
		DoThingsWhenIAPUnsuccessfulOrCancelled();
	}
	
	
	void purchaseSuccessfulEvent( AmazonReceipt receipt )
	{
		AmazonIAP.Log( "purchaseSuccessfulEvent: " + receipt );
		DoPurchaseSuccessfulImplementation(receipt.sku);
	}
	
	
	void purchaseUpdatesRequestFailedEvent()
	{
		AmazonIAP.Log( "purchaseUpdatesRequestFailedEvent" );
	}
	
	/// <summary>
	/// Revoked SKUs and receipts are only logged; no purchase state changes.
	/// </summary>
	void purchaseUpdatesRequestSuccessfulEvent(List<string> revokedSkus, List<AmazonReceipt> receipts)
	{
		AmazonIAP.Log( "purchaseUpdatesRequestSuccessfulEvent. revoked skus: " + revokedSkus.Count );
		foreach( var receipt in receipts )
			AmazonIAP.Log( receipt.ToString() );
	}
	
	void onSdkAvailableEvent( bool isTestMode )
	{
		AmazonIAP.Log( "################### onSdkAvailableEvent. isTestMode: " + isTestMode );
	}
	
	void onGetUserIdResponseEvent( string userId )
	{
		AmazonIAP.Log( "onGetUserIdResponseEvent: " + userId );
	}
	
	#endregion
	
	/// <summary>
	/// Sets the purchase flag, which makes AmazonAdsPersistentObject skip its banner on later
	/// starts. It hides the Amazon banner and destroys the AdMob banner for any ID. It then adds
	/// cash only for the four listed IDs: totalCash 1200 plus the 50000 product gives 51200. An
	/// unknown ID adds nothing.
	/// </summary>
	void DoPurchaseSuccessfulImplementation(string productIDIN)
	{
		PlayerPrefs.SetInt("playerMadeAPurchase",1);
		EasyAmazonAdsManager.HideBanner();
		AdMobAndroid.destroyBanner();
		
		if(productIDIN == "5000wrongwaydodge")
			PlayerPrefs.SetInt("totalCash",PlayerPrefs.GetInt("totalCash")+5000);
		else if(productIDIN == "50000wrongwaydodge")
			PlayerPrefs.SetInt("totalCash",PlayerPrefs.GetInt("totalCash")+50000);
		else if(productIDIN == "500000wrongwaydodge")
			PlayerPrefs.SetInt("totalCash",PlayerPrefs.GetInt("totalCash")+500000);
		else if(productIDIN == "5000000wrongwaydodge")
			PlayerPrefs.SetInt("totalCash",PlayerPrefs.GetInt("totalCash")+5000000);
	}
	void DoThingsWhenIAPUnsuccessfulOrCancelled()
	{
		
	}
}
