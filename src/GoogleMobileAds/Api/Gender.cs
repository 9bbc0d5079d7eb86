namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This enum describes the gender for users to whom ad is being targeted.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown gender will not be sent to the Ad Network.
        /// </summary>
        Unknown,
        /// <summary>
        /// Sends male gender code to Ad Network.
        /// </summary>
        Male,
        /// <summary>
        /// Sends female gender code to Ad Network.
        /// </summary>
        Female
    };
}
