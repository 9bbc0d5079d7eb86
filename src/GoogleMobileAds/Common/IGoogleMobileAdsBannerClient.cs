using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// These are all the events basically from which we decide we can create display and
    /// interactive states.
    /// </summary>
    internal interface IGoogleMobileAdsBannerClient
    {
        /// <summary>
        /// This function creates banner view based on the initial state that is set using
        /// BannerBuilder.
        /// </summary>
        /// <param name="adUnitId">The ad unit id obtained from AdMob.</param>
        /// <param name="adSize">Size of the banner view.</param>
        /// <param name="position">enum passed to determine position of the Ad onscreen.</param>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// This function need's to be used to request new ad.
        /// </summary>
        /// <param name="request">This object has the state with which a request for a new ad should be done.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// This function allows you to display the already created banner view.
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// This function helps to hide the initialized banner view.
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Destroys the banner view.
        /// </summary>
        void DestroyBannerView();
    }
}
