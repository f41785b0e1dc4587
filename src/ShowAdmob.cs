/*
 * Wraps the Google Mobile Ads banner, interstitial and rewarded video, plus Facebook SDK start-up,
 * behind a scene singleton. Awake sets the instance and either starts Facebook or reports an app
 * activation. Start then requests all three ad kinds. ShowAd stores a UnityEvent that the reward
 * handler invokes, which is how callers such as shop tiles learn that an ad was watched through.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class ShowAdmob : MonoBehaviour
{
	private static ShowAdmob instance = null;
	BannerView bannerView;
	InterstitialAd interstitial;
	RewardBasedVideoAd rewardBasedVideo;
	float timecountshowad;
	private bool haveReward;
	private UnityEngine.Events.UnityEvent OnAdWatched;

	public void settimeshowad(float timeshowAd)
	{
		timecountshowad = timeshowAd;
	}

	/// <summary>
	/// Awake sets the instance; before that runs, the getter searches the scene for one.
	/// </summary>
	public static ShowAdmob Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<ShowAdmob>();
			}
			return instance;
		}
	}

	void Awake()
	{
		// The newest ShowAdmob to wake replaces any earlier instance.
		instance = this;
		timecountshowad = Time.time;
		if (!Facebook.Unity.FB.IsInitialized)
		{
			// Initialize the Facebook SDK
			Facebook.Unity.FB.Init(OnInitComplete, OnHideUnity, null);

		}
		else
		{
			// Already initialized, signal an app activation App Event
			Facebook.Unity.FB.ActivateApp();
		}
	}

	private void OnInitComplete()
	{
	}

	private void OnHideUnity(bool isGameShown)
	{
		Debug.Log("OnHideUnity");
	}

	void Start()
	{
		SetAdmobGoogle();
	}
	public void SetAdmobGoogle()
	{
		this.RequestBanner();
		this.RequestInterstitial();
		// The rewarded video is one shared SDK instance, so its reward handler is attached here,
		// once per SetAdmobGoogle call.
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		this.RequestRewardVideoAds();
	}

	//Update là phương thức mặc định chạy liên tụ trong game
	void Update()
	{
	}


	private void RequestBanner()
	{

		// The banner sits at the bottom, and HandleAdLoaded hides it as soon as it loads, so it
		// appears only through showBanner.
		bannerView = new BannerView(GlobalVariable.BANNER_ADS, AdSize.SmartBanner, AdPosition.Bottom);
		// Called when an ad request has successfully loaded.
		bannerView.OnAdLoaded += this.HandleAdLoaded;

		// Load a banner ad.
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}

	public void RequestInterstitial()
	{
		if (GlobalVariable.testads)
		{
			// Each request builds a new InterstitialAd and attaches its own load handler.
			interstitial = new InterstitialAd(GlobalVariable.testinter);

		}
		else
		{
			interstitial = new InterstitialAd(GlobalVariable.OVER_ADS);

		}
		// Called when an ad request has successfully loaded.
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		AdRequest request = createAdRequest();

		// Load the interstitial with the request.
		interstitial.LoadAd(request);
	}

	public void RequestRewardVideoAds()
	{
		rewardBasedVideo.LoadAd(createAdRequest(), GlobalVariable.REWARD_ADS);
	}

	private void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		// Runs the callback stored by the latest ShowAd, so only the most recent caller is
		// rewarded.
		OnAdWatched.Invoke();
	}

	public void ShowAd(UnityEngine.Events.UnityEvent _onadwatched)
	{
		OnAdWatched = _onadwatched;
		// If no ad is ready, a load is started, and Show is still called right away.
		if (!rewardBasedVideo.IsLoaded())
			RequestRewardVideoAds();
		rewardBasedVideo.Show();
	}

	private AdRequest createAdRequest()
	{
		return new AdRequest.Builder().Build();
	}
	public void hideBanner()
	{
		if (bannerView != null)
			bannerView.Hide();
	}
	public void showBanner()
	{
		if (bannerView != null)
			bannerView.Show();
	}

	public void ShowInterstitial()
	{
		// An interstitial is shown only when loaded, and it is replaced by a fresh request right
		// after showing. With none ready, nothing happens.
		if (interstitial.IsLoaded())
		{
			interstitial.Show();
			RequestInterstitial();
		}
	}
	public void HandleAdLoaded(object sender, EventArgs args)
	{
		// Keeps the banner hidden until showBanner is called.
		bannerView.Hide();
		print("HandleAdLoaded event received.");
	}
	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		print("HandleInterstitialLoaded event received.");
	}
}
