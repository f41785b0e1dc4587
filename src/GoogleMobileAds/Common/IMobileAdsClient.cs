namespace GoogleMobileAds.Common
{
    // This is an interface for a client for interacting with the native Mobile Ads SDK.
    public interface IMobileAdsClient
    {
        // Initializes the native Mobile Ads SDK.
        void Initialize(string appId);

        // Sets the app's volume
        void SetApplicationVolume(float volume);

        // Sets the app's muted state, where muted == true means the app will be silent.
        void SetApplicationMuted(bool muted);
    }
}
