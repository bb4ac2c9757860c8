/*
 * Keeps a lazily created single instance that, on its first Initialize, adds an analytics
 * component to a new GameObject and copies the tracking codes and app identity into it. Each Log
 * method sends one fixed screen name through that component and does nothing until Initialize has
 * run. The isTesting argument is not read.
 */
using UnityEngine;

public class GoogleAnalyticsController
{
	private static GoogleAnalyticsController _instance;

	private GoogleAnalyticsV3 googleAnalyticsV3;

	private bool isInitialized;

	private string androidTrackingCode = "YOUR_ANDROID_TRACKING_CODE";

	private string IOSTrackingCode = "YOUR_IOS_TRACKING_CODE";

	private string productName = "GunslingerDay";

	private string bundleIdentifier = "ru.CyteRex.GunslingerDay";

	private string bundleVersion = "1.0";

	public static GoogleAnalyticsController Instance
	{
		get { return _instance ?? (_instance = new GoogleAnalyticsController()); }
	}

	/// <summary>
	/// Only the first call builds the component; later calls return at once.
	/// </summary>
	public void Initialize(bool isTesting)
	{
		if (isInitialized)
		{
			return;
		}
		isInitialized = true;
		// The component is attached to a new, unnamed GameObject created for it.
		googleAnalyticsV3 = new GameObject().AddComponent<GoogleAnalyticsV3>();
		googleAnalyticsV3.androidTrackingCode = androidTrackingCode;
		googleAnalyticsV3.IOSTrackingCode = IOSTrackingCode;
		googleAnalyticsV3.productName = productName;
		googleAnalyticsV3.bundleIdentifier = bundleIdentifier;
		googleAnalyticsV3.bundleVersion = bundleVersion;
	}

	public void LogPreloadingScreen()
	{
		if (isInitialized)
		{
			googleAnalyticsV3.LogScreen("Preloading");
		}
	}

	public void LogResultScreen()
	{
		if (isInitialized)
		{
			googleAnalyticsV3.LogScreen("Result");
		}
	}

	public void LogInterstitialScreen()
	{
		if (isInitialized)
		{
			googleAnalyticsV3.LogScreen("Interstitial");
		}
	}

	/// <summary>
	/// The screen name sent is LoadingBanner.
	/// </summary>
	public void LogLoadingBannedScreen()
	{
		if (isInitialized)
		{
			googleAnalyticsV3.LogScreen("LoadingBanner");
		}
	}

	/// <summary>
	/// The four BuyItem methods record purchases as screen views named BuyItem1 to BuyItem4.
	/// </summary>
	public void LogBuyItem1()
	{
		if (isInitialized)
		{
			googleAnalyticsV3.LogScreen("BuyItem1");
		}
	}

	public void LogBuyItem2()
	{
		if (isInitialized)
		{
			googleAnalyticsV3.LogScreen("BuyItem2");
		}
	}

	public void LogBuyItem3()
	{
		if (isInitialized)
		{
			googleAnalyticsV3.LogScreen("BuyItem3");
		}
	}

	public void LogBuyItem4()
	{
		if (isInitialized)
		{
			googleAnalyticsV3.LogScreen("BuyItem4");
		}
	}
}
