using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

/// <summary>
/// Loads AdMob interstitials; the menu shows one before each button's action.
/// </summary>
public class AdmobManager : MonoBehaviour {

	public string interstitialAdUnitId = "YOUR_ADMOB_INTERSTITIAL_ID";

	private IGoogleMobileAdsInterstitialClient interstitial;

	void Start () {
		interstitial = new InterstitialClient();
		interstitial.CreateInterstitialAd(interstitialAdUnitId);
		interstitial.LoadAd(new AdRequest());
	}

	public void ShowInterstitialAd() {
		if (interstitial.IsLoaded()) {
			interstitial.ShowInterstitial();
		}
		interstitial.LoadAd(new AdRequest());
	}
}
