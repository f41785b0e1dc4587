using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // This is an interface for a client for a native custom template ad.
    public interface ICustomNativeTemplateClient
    {
        // Gets the id of the ad's template.
        string GetTemplateId();

        // Gets an image for the given template key.
        byte[] GetImageByteArray(string key);

        // Gets the names of the available image assets.
        List<string> GetAvailableAssetNames();

        // Gets a string for the given template key.
        string GetText(string key);

        // Performs a click on a template asset.
        void PerformClick(string assetName);

        // Records the ad's impression.
        void RecordImpression();
    }
}
