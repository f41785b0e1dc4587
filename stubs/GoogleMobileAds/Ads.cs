// Stand-in for the Google Mobile Ads SDK (not the SDK itself): ads that load at once and log what they show.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class BannerView
    {
        readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public event EventHandler<EventArgs> OnAdLoaded;

        public void LoadAd(AdRequest request)
        {
            UnityEngine.Debug.Log("Banner loaded: " + adUnitId);
            // Loading succeeds at once and raises OnAdLoaded inside this call; the Google Mobile
            // Ads SDK loads later over the network and can fail.
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            UnityEngine.Debug.Log("Banner shown: " + adUnitId);
        }

        public void Hide()
        {
            UnityEngine.Debug.Log("Banner hidden: " + adUnitId);
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public event EventHandler<EventArgs> OnAdLoaded;

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            UnityEngine.Debug.Log("Interstitial loaded: " + adUnitId);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                UnityEngine.Debug.Log("Interstitial shown");
            }
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        bool loaded;

        RewardBasedVideoAd() { }

        public static RewardBasedVideoAd Instance
        {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            UnityEngine.Debug.Log("Rewarded video loaded: " + adUnitId);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        // The player watches the whole video and is rewarded.
        public void Show()
        {
            // Every Show here rewards at once; with the real SDK a reward comes only after the
            // user watches the video.
            if (loaded)
            {
                loaded = false;
                UnityEngine.Debug.Log("Rewarded video shown");
                // A listener whose object was destroyed (a scene built again in one process) is skipped.
                foreach (EventHandler<Reward> h in OnAdRewarded?.GetInvocationList() ?? new Delegate[0])
                {
                    if (!(h.Target is UnityEngine.Object o && o == null)) h(this, new Reward());
                }
            }
        }
    }
}
