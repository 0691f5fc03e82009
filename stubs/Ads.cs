// Stand-ins for the ad SDKs, not the SDKs: Amazon's banner (EasyAmazonAdsManager), AdMob's Android
// banner, and AppLovin's and Chartboost's interstitials. Each prints what it would show or hide.
using UnityEngine;

public enum AmazonBannerSize { BANNER_320x50 }

public enum AmazonBannerPlacement { BOTTOM_CENTER }

public static class EasyAmazonAdsManager
{
	public static bool isFixedSize;
	public static bool bannerShown;

	public static void Init(string adsID, AmazonBannerSize size, AmazonBannerPlacement placement)
	{
		Debug.Log("Amazon banner " + size + " at " + placement + " set up with ads ID " + adsID);
	}

	public static void ShowBanner()
	{
		bannerShown = true;
		Debug.Log("Amazon banner shown");
	}

	public static void HideBanner()
	{
		bannerShown = false;
		Debug.Log("Amazon banner hidden");
	}
}

public static class AdMobAndroid
{
	public static void destroyBanner() => Debug.Log("AdMob banner destroyed");
}

public static class AppLovin
{
	public static void ShowInterstitial() => Debug.Log("AppLovin interstitial shown");
}

public static class Chartboost
{
	public static void ShowInterstitial() => Debug.Log("Chartboost interstitial shown");
}
