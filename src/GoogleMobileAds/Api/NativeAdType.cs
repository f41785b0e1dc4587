namespace GoogleMobileAds.Api
{
    // Native ad types
    public enum NativeAdType : int
    {
        /// Custom native ad type.
        CustomTemplate = 0
    }
}
