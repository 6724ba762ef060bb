/*
 * Shows Unity Ads placements and handles the result of rewarded ones. Both show methods do nothing
 * unless their placement reports ready. A finished rewarded ad adds 100 to the saved "Coins"
 * count, the same key the menu and the game's end-of-run code read and write.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Ads : MonoBehaviour {

	public static void ShowAd(){
		if (Advertisement.IsReady ("defaultZone")) {
			Advertisement.Show ("defaultZone");
		}
	}

	public static void ShowRewardedAd () {
		if (Advertisement.IsReady("rewardedVideoZone"))
		{
			// The callback fires only for rewarded ads; plain ads from ShowAd get no result
			// handling.
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideoZone", options);
		}
	}

	static void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			int rewardCoins = 100;
			// Read-add-write on the saved total, so with 250 saved the result is 350.
			int currentCoins = PlayerPrefs.GetInt ("Coins");
			PlayerPrefs.SetInt ("Coins", rewardCoins + currentCoins);
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			// Skipped and failed results set normal game speed back to 1.
			Time.timeScale = 1f;
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			Time.timeScale = 1f;
			break;
		}

	}



}
