namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Describes a position on the screen where an AdView can be placed.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Passed to CreateBannerView to place a banner on screen.
        /// </summary>
        Top,
        Bottom
    };
}
