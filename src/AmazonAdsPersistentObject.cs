/*
 * Shows a fixed-size 320x50 Amazon banner at the chosen placement, but only when the stored store
 * is "amazon" and no purchase has been recorded; in that case the object then survives scene
 * loads.
 */
using UnityEngine;

public class AmazonAdsPersistentObject : MonoBehaviour {
	
	public AmazonBannerPlacement amazonBannerPlacement = AmazonBannerPlacement.BOTTOM_CENTER;
	
	
	
	// Use this for initialization
	void Start () {
		
		if(PlayerPrefs.GetString("appstore") != "amazon")
			return;
		
		if(PlayerPrefs.GetInt("playerMadeAPurchase")==1)
			return;

		DontDestroyOnLoad(gameObject);
		Debug.Log("Amazon ads ID: "+ PlayerPrefs.GetString("amazon_amazonAdsID"));
		EasyAmazonAdsManager.Init(PlayerPrefs.GetString("amazon_amazonAdsID"), AmazonBannerSize.BANNER_320x50, amazonBannerPlacement);

		EasyAmazonAdsManager.isFixedSize = true;
		EasyAmazonAdsManager.ShowBanner();
	}
}
