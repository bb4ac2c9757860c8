/*
 * Wraps the mobile ads plugin in a lazily created single instance that builds one ad request,
 * creates a bottom banner and an interstitial, and starts loading both in Initialize. Initialize
 * must run first; until then the banner and interstitial are null, and the show, hide and destroy
 * methods return without effect. Load results come back through the plugin's event handlers. These
 * set completion flags and call CheckInitializeComplete, which raises OnInitializeComplete once
 * both ads have reported a result, success or failure. The shared request is reused for every
 * reload, and isShowBanner keeps the caller's wish for banner visibility so that a late banner
 * load can honour it.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class GoogleAdMobController
{
	/// <summary>
	/// Backing field for Instance; it is created on first access and then shared.
	/// </summary>
	private static GoogleAdMobController _instance;

	private BannerView banner;

	private InterstitialAd interstitial;

	/// <summary>
	/// Set by the first banner load result, success or failure, and never cleared; together with
	/// the interstitial flag it gates OnInitializeComplete.
	/// </summary>
	private bool isBannerLoadComplete;

	private bool isIntersitialLoadComplete;

	/// <summary>
	/// True only while the latest banner load succeeded; BannerShow shows the banner only when this
	/// is set and otherwise starts a reload.
	/// </summary>
	private bool isBannerLoad;

	private bool isInitialized;

	/// <summary>
	/// Set by BannerShow and cleared by BannerHide; BannerHandleAdLoaded applies it when a load
	/// finishes.
	/// </summary>
	private bool isShowBanner;

	/// <summary>
	/// Built once in Initialize and reused for every banner and interstitial load; it is null until
	/// then.
	/// </summary>
	private AdRequest request;

	private string bannerAdID = "YOUR_BANNER_AD_UNIT_ID";

	private string interstitialAdID = "YOUR_INTERSTITIAL_AD_UNIT_ID";

	/// <summary>
	/// Because the completion flags stay set, this fires again on each later load result, such as
	/// the interstitial reload after it closes.
	/// </summary>
	public event Action OnInitializeComplete;

	public static GoogleAdMobController Instance
	{
		get { return _instance ?? (_instance = new GoogleAdMobController()); }
	}

	/// <summary>
	/// Runs once per process; later calls return at once, whatever isTesting is. Outside test mode
	/// the request carries content keywords, and in test mode it only registers test devices.
	/// </summary>
	public void Initialize(bool isTesting)
	{
		if (isInitialized)
		{
			return;
		}
		isInitialized = true;
		if (!isTesting)
		{
			request = new AdRequest.Builder().AddKeyword("Games").AddKeyword("Action").AddKeyword("Arcade").AddKeyword("Shooter")
				.AddKeyword("Zombie")
				.Build();
		}
		else
		{
			// Test mode reads the Android device id through Java calls and registers it with
			// SIMULATOR as a test device, as the ad service knows it (the id's MD5 in upper-case
			// hex), so this device gets test ads.
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
			AndroidJavaClass settingsSecure = new AndroidJavaClass("android.provider.Settings$Secure");
			string androidId = settingsSecure.CallStatic<string>("getString", contentResolver, "android_id");
			string deviceId = BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(androidId))).Replace("-", string.Empty);
			request = new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice(deviceId)
				.Build();
		}
		if (banner != null)
		{
			banner.AdLoaded -= BannerHandleAdLoaded;
			banner.AdFailedToLoad -= BannerHandleAdFailedToLoad;
			banner.AdOpened -= BannerHandleAdOpened;
			banner.AdClosing -= BannerHandleAdClosing;
			banner.AdClosed -= BannerHandleAdClosed;
			banner.AdLeftApplication -= BannerHandleAdLeftApplication;
		}
		// Handlers are attached before LoadAd so that the load result reaches them.
		banner = new BannerView(bannerAdID, AdSize.Banner, AdPosition.Bottom);
		banner.AdLoaded += BannerHandleAdLoaded;
		banner.AdFailedToLoad += BannerHandleAdFailedToLoad;
		banner.AdOpened += BannerHandleAdOpened;
		banner.AdClosing += BannerHandleAdClosing;
		banner.AdClosed += BannerHandleAdClosed;
		banner.AdLeftApplication += BannerHandleAdLeftApplication;
		BannerLoad(request);
		if (interstitial != null)
		{
			interstitial.AdLoaded -= InterstitialHandleAdLoaded;
			interstitial.AdFailedToLoad -= InterstitialHandleAdFailedToLoad;
			interstitial.AdOpened -= InterstitialHandleAdOpened;
			interstitial.AdClosing -= InterstitialHandleAdClosing;
			interstitial.AdClosed -= InterstitialHandleAdClosed;
			interstitial.AdLeftApplication -= InterstitialHandleAdLeftApplication;
		}
		interstitial = new InterstitialAd(interstitialAdID);
		interstitial.AdLoaded += InterstitialHandleAdLoaded;
		interstitial.AdFailedToLoad += InterstitialHandleAdFailedToLoad;
		interstitial.AdOpened += InterstitialHandleAdOpened;
		interstitial.AdClosing += InterstitialHandleAdClosing;
		interstitial.AdClosed += InterstitialHandleAdClosed;
		interstitial.AdLeftApplication += InterstitialHandleAdLeftApplication;
		// Both loads start without waiting on each other, and OnInitializeComplete needs a result
		// from each.
		InterstitialLoad(request);
	}

	private void BannerLoad(AdRequest request)
	{
		banner.LoadAd(request);
	}

	public void BannerShow()
	{
		if (banner == null)
		{
			return;
		}
		isShowBanner = true;
		// With no successful load recorded, this requests one instead of showing;
		// BannerHandleAdLoaded then shows the banner, because isShowBanner is now set.
		if (isBannerLoad)
		{
			banner.Show();
		}
		else
		{
			BannerLoad(request);
		}
	}

	public void BannerHide()
	{
		if (banner != null)
		{
			isShowBanner = false;
			banner.Hide();
		}
	}

	public void BannerDestroy()
	{
		if (banner != null)
		{
			banner.Destroy();
		}
	}

	private void BannerHandleAdLeftApplication(object sender, EventArgs e)
	{
	}

	private void BannerHandleAdClosed(object sender, EventArgs e)
	{
	}

	private void BannerHandleAdClosing(object sender, EventArgs e)
	{
	}

	private void BannerHandleAdOpened(object sender, EventArgs e)
	{
	}

	private void BannerHandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		// A failure still counts as a finished load, so a failed banner does not hold back
		// OnInitializeComplete.
		isBannerLoadComplete = true;
		CheckInitializeComplete();
		isBannerLoad = false;
	}

	private void BannerHandleAdLoaded(object sender, EventArgs e)
	{
		isBannerLoadComplete = true;
		CheckInitializeComplete();
		// This is set before BannerShow runs, so that call shows the banner instead of requesting
		// another load.
		isBannerLoad = true;
		if (isShowBanner)
		{
			BannerShow();
		}
		else
		{
			// Keeps a freshly loaded banner hidden when no show was requested.
			BannerHide();
		}
	}

	private void InterstitialLoad(AdRequest request)
	{
		interstitial.LoadAd(request);
	}

	public void InterstitialShow()
	{
		if (interstitial == null)
		{
			return;
		}
		// Only a loaded interstitial is shown; otherwise this call starts a load and shows
		// nothing, so a later call is needed.
		if (interstitial.IsLoaded())
		{
			interstitial.Show();
		}
		else
		{
			InterstitialLoad(request);
		}
	}

	public void InterstitialDestroy()
	{
		if (interstitial != null)
		{
			interstitial.Destroy();
		}
	}

	private void InterstitialHandleAdLeftApplication(object sender, EventArgs e)
	{
	}

	private void InterstitialHandleAdClosed(object sender, EventArgs e)
	{
		// Loads the next interstitial once the shown one closes, so the following InterstitialShow
		// can find one ready.
		InterstitialLoad(request);
	}

	private void InterstitialHandleAdClosing(object sender, EventArgs e)
	{
	}

	private void InterstitialHandleAdOpened(object sender, EventArgs e)
	{
	}

	private void InterstitialHandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		isIntersitialLoadComplete = true;
		CheckInitializeComplete();
	}

	private void InterstitialHandleAdLoaded(object sender, EventArgs e)
	{
		isIntersitialLoadComplete = true;
		CheckInitializeComplete();
	}

	private void CheckInitializeComplete()
	{
		// Both flags must be set and a subscriber present; with no subscriber the event is dropped
		// until the next load result calls this again.
		if (isBannerLoadComplete && isIntersitialLoadComplete && OnInitializeComplete != null)
		{
			OnInitializeComplete();
		}
	}
}
