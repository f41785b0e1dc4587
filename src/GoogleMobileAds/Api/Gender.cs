namespace GoogleMobileAds.Api
{
    // The gender AdMob uses to determine which ads to display.
    public enum Gender
    {
        /// <summary>
        /// Unknown comes first, so it is the default value 0.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
