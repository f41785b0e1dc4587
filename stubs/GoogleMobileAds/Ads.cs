// Stand-in for the Google Mobile Ads SDK (not the SDK itself): ads that load at once and log what they show.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize SmartBanner = new AdSize(-1, -2);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public class AdRequest
    {
        public List<string> TestDevices { get; } = new List<string>();
        public List<string> Keywords { get; } = new List<string>();

        AdRequest() { }

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId)
            {
                request.TestDevices.Add(deviceId);
                return this;
            }

            public Builder AddKeyword(string keyword)
            {
                request.Keywords.Add(keyword);
                return this;
            }

            public AdRequest Build()
            {
                AdRequest r = new AdRequest();
                r.TestDevices.AddRange(request.TestDevices);
                r.Keywords.AddRange(request.Keywords);
                return r;
            }
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class BannerView
    {
        readonly string adUnitId;
        bool destroyed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            Size = adSize;
            Position = position;
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public AdSize Size { get; }
        public AdPosition Position { get; }
        public bool IsShowing { get; private set; }

        // A loaded banner is on screen, as on the device.
        public void LoadAd(AdRequest request)
        {
            if (destroyed)
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Banner destroyed" });
                return;
            }
            IsShowing = true;
            UnityEngine.Debug.Log("Banner loaded: " + adUnitId);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (!destroyed)
            {
                IsShowing = true;
                UnityEngine.Debug.Log("Banner shown: " + adUnitId);
            }
        }

        public void Hide()
        {
            IsShowing = false;
            UnityEngine.Debug.Log("Banner hidden: " + adUnitId);
        }

        public void Destroy()
        {
            destroyed = true;
            IsShowing = false;
            UnityEngine.Debug.Log("Banner destroyed: " + adUnitId);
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
        public event EventHandler<EventArgs> OnAdClosed;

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
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
            loaded = false;
            UnityEngine.Debug.Log("Interstitial destroyed: " + adUnitId);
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

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            UnityEngine.Debug.Log("Rewarded video loaded: " + adUnitId);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        // The player watches the whole video: rewarded, then closed.
        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                UnityEngine.Debug.Log("Rewarded video shown");
                // A listener whose object was destroyed (a scene built again in one process) is skipped.
                foreach (EventHandler<Reward> h in OnAdRewarded?.GetInvocationList() ?? new Delegate[0])
                {
                    if (!(h.Target is UnityEngine.Object o && o == null)) h(this, new Reward { Type = "reward", Amount = 1 });
                }
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
