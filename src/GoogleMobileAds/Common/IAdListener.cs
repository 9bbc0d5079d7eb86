namespace GoogleMobileAds.Common
{
    /// <summary>
    /// The IAdListener interface describes all the methods that needs are required to be called based on the corresponding events
    /// </summary>
    internal interface IAdListener
    {
        /// <summary>
        /// OnAdLoaded() is called when an ad request has successfully loaded an ad.
        /// </summary>
        void FireAdLoaded();

        /// <summary>
        /// OnAdFailedToLoad() is called when an ad request failed.The error code argument is used to
        /// determine the cause:
        ///  ERROR_CODE_INVALID_REQUEST -- The ad request was invalid; for instance, the ad unit ID was
        /// incorrect.
        ///
        /// ERROR_CODE_NETWORK_ERROR -- The ad request was unsuccessful due to network connectivity.
        ///
        /// ERROR_CODE_NO_FILL -- The ad request was successful, but no ad was returned due to lack of
        /// ad inventory.
        /// </summary>
        /// <param name="message">Error message describing why the ad failed to load.</param>
        void FireAdFailedToLoad(string message);

        /// <summary>
        /// OnAdOpened() is called when an ad opens an overlay that covers the screen.
        /// </summary>
        void FireAdOpened();

        /// <summary>
        /// OnAdClosing() is called when an ad opens an two/three button full-screen 'browser' view as a
        /// result of the user clicking on an ad. This will be followed by onAdClosed().
        /// </summary>
        void FireAdClosing();

        /// <summary>
        /// OnAdClosed() is called when the user is about to return to the application
        /// after clicking on an ad.
        /// </summary>
        void FireAdClosed();

        /// <summary>
        /// OnAdLeftApplication() is called when an user click on an ad which takes them out of the
        /// apps. It calls before onAdOpened().
        /// </summary>
        void FireAdLeftApplication();
    }
}
