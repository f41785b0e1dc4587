using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    // This is an interface for a client that receives native ads.
    public interface IAdLoaderClient
    {
        // Called when the native ad request failed to load with an error.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Called when a NativeCustomTemplateAd has been successfully loaded.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads a specific type of ad.
        void LoadAd(AdRequest request);
    }
}
