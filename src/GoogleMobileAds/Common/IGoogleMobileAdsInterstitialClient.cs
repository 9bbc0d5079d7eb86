using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// This interface describes all the events for interstitial clients.
    /// </summary>
    internal interface IGoogleMobileAdsInterstitialClient
    {
        /// <summary>
        /// This function creates ad interstitial object.
        /// </summary>
        /// <param name="adUnitId">The ad unit id obtained from AdMob.</param>
        void CreateInterstitialAd(string adUnitId);

        /// <summary>
        /// This function used to get new ad with request state.
        /// </summary>
        /// <param name="request"></param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// This function returns whether the ad is loaded or not.
        /// </summary>
        /// <returns></returns>
        bool IsLoaded();

        /// <summary>
        /// This function launches the created interstitial ad.
        /// </summary>
        void ShowInterstitial();

        /// <summary>
        /// This function destroys the interstitial ad.
        /// </summary>
        void DestroyInterstitial();
    }
}
