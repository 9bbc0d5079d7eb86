// Stand-in for the Google Mobile Ads SDK, which can't be had here: the request types and one
// interstitial client that prints the ad it would show.
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api {

	public class AdSize {
	}

	public class AdRequest {
	}
}

namespace GoogleMobileAds.Common {

	internal class InterstitialClient : IGoogleMobileAdsInterstitialClient {
		string adUnitId;
		bool loaded;

		public void CreateInterstitialAd (string adUnitId) {
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request) {
			loaded = true;
		}

		public bool IsLoaded () {
			return loaded;
		}

		public void ShowInterstitial () {
			Console.WriteLine ("AdMob interstitial shown for " + adUnitId);
			loaded = false;
		}

		public void DestroyInterstitial () {
			loaded = false;
		}
	}
}
