/*
 * Routes menu and game-over buttons to ad and store services. Interstitials go through a scene
 * object found by name or a static call, and the more-games and rate buttons pick a link from
 * PlayerPrefs by the stored "appstore" value.
 */
using UnityEngine;

public class AdsCaller : MonoBehaviour {

	public void ShowChartBoost()
	{
		GameObject.Find("ChartboostPersistentObject").BroadcastMessage("ShowChartboostAd");
	}
	
	public void ShowChartBoostOnExit()
	{
		Debug.Log("exit game tapped");
		GameObject.Find("ChartboostPersistentObject").BroadcastMessage("ShowChartboostAd_invoked");
		// Invoke calls ExitGameNow by name two seconds later, after the ad request has been
		// broadcast, so renaming that method breaks the exit without a compile error.
		Invoke("ExitGameNow",2f);
	}
	
	void ExitGameNow()
	{
		Debug.Log("Exiting the game");
		Application.Quit();
	}

	public void ShowAppLovin()
	{
		AppLovin.ShowInterstitial();
	}

	public void MoreGame()
	{
		// An unset or unknown store value opens no link and only logs that value.
		if(PlayerPrefs.GetString("appstore") == "google")
			Application.OpenURL(PlayerPrefs.GetString("moreGamesPage_googlePlay"));
		else if(PlayerPrefs.GetString("appstore") == "amazon")
			Application.OpenURL(PlayerPrefs.GetString("moreGamesPage_amazon"));
		else if(PlayerPrefs.GetString("appstore") == "ios")
			Application.OpenURL(PlayerPrefs.GetString("moreGamesPage_ios"));
		else
			Debug.Log(PlayerPrefs.GetString("appstore"));
	}
	public void RateGame()
	{
		if(PlayerPrefs.GetString("appstore") == "google")
			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_googlePlay"));
		else if(PlayerPrefs.GetString("appstore") == "amazon")
			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_amazon"));
		else if(PlayerPrefs.GetString("appstore") == "ios")
			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_ios"));
		else
			Debug.Log(PlayerPrefs.GetString("appstore"));
	}
}
