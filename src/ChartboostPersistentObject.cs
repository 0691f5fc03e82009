/*
 * Keeps its object across level loads and shows a Chartboost interstitial when either message
 * method is called.
 */
using UnityEngine;

public class ChartboostPersistentObject : MonoBehaviour {

	void Start () {
		DontDestroyOnLoad(gameObject);
	}

	void ShowChartboostAd()
	{
		Chartboost.ShowInterstitial();
	}

	void ShowChartboostAd_invoked()
	{
		Chartboost.ShowInterstitial();
	}
}
