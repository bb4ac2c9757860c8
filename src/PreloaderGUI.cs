/*
 * Starts the analytics, ad, social and Unibill controllers at launch, then loads Main once the
 * last three report completion, or once MaxLoadTime seconds have passed regardless. Start also
 * applies the stored sound volume, keeps the screen awake and unlocks two starting weapons. Update
 * shows elapsed time as a percentage. Each completion handler unsubscribes itself, sets its flag
 * and pushes the timer forward by 15 percent of MaxLoadTime, so the bar jumps as services finish.
 */
using System;
using System.Collections;
using UnityEngine;

public class PreloaderGUI : MonoBehaviour 
{
	public bool isTesting = false;
	public bool IsPreview;

	public GameObject PreviewCopyright;
	public UILabel LoadProgress;
	public float MaxLoadTime = 60f;

	public bool IsSkipWaitAd;

	private bool isSocialLoaded;
	private bool isAdlLoaded;
	private bool isUnibillLoaded;
	private float _currentTime;

	private IEnumerator Start() 
	{
		if (LoadProgress == null || 
		    PreviewCopyright == null)
		{
			throw new Exception("PreloaderGUI: not all initialize!");
		}

		PreviewCopyright.gameObject.SetActive(IsPreview);

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.runInBackground = false;

		PlayerData.SetIsWeaponUnlock(Weapon.Type.Stuff, true);
		PlayerData.SetIsWeaponUnlock(Weapon.Type.M9, true);

		AudioListener.volume = PlayerData.GetIsSound() ? 1f : 0f;

		GoogleAnalyticsController.Instance.Initialize(isTesting);
		GoogleAnalyticsController.Instance.LogPreloadingScreen();
		
		// Handlers are attached before Initialize so a completion raised during the call is still
		// received; IsSkipWaitAd marks ads done without waiting.
		GoogleAdMobController.Instance.OnInitializeComplete += GoogleAdMobController_OnInitializeComplete;
		GoogleAdMobController.Instance.Initialize(isTesting);
		if (IsSkipWaitAd)
		{
			GoogleAdMobController_OnInitializeComplete();
		}
		
		SocialController.Instance.OnInitializeComplete += SocialController_OnInitializeComplete;
		SocialController.Instance.Initialize(isTesting);
	
		UnibillController.Instance.OnInitializeComplete += UnibillController_OnInitializeComplete;
		UnibillController.Instance.Initialize(isTesting);

		yield return null;
	}

	void Update () 
	{
		// With MaxLoadTime 60, the label reads 10 at 6 s; the cap holds it at 100 once time
		// overshoots.
		var progress = 100f / MaxLoadTime * _currentTime;
		if (progress > 100f)
		{
			progress = 100f;
		}
		
		LoadProgress.text = progress.ToString("0");
		
		_currentTime += Time.deltaTime;
		// On timeout the handlers are detached, so a late completion cannot call LoadMain again,
		// and Main loads with whatever has finished.
		if (_currentTime > MaxLoadTime)
		{
			// Force load
			_currentTime = 0;
			
			SocialController.Instance.OnInitializeComplete -= SocialController_OnInitializeComplete;
			GoogleAdMobController.Instance.OnInitializeComplete -= GoogleAdMobController_OnInitializeComplete;
			UnibillController.Instance.OnInitializeComplete -= UnibillController_OnInitializeComplete;
			
			ForceLoadMain();
		}
	}

	private void SocialController_OnInitializeComplete()
	{
		SocialController.Instance.OnInitializeComplete -= SocialController_OnInitializeComplete;

		isSocialLoaded = true;
		// With MaxLoadTime 60, each completion adds 9 s, so all three together add 27 s.
		_currentTime += MaxLoadTime / 100f * 15f;
		LoadMain();
	}

	private void GoogleAdMobController_OnInitializeComplete()
	{
		GoogleAdMobController.Instance.OnInitializeComplete -= GoogleAdMobController_OnInitializeComplete;

		isAdlLoaded = true;
		_currentTime += MaxLoadTime / 100f * 15f;
		LoadMain();
	}

	private void UnibillController_OnInitializeComplete()
	{
		UnibillController.Instance.OnInitializeComplete -= UnibillController_OnInitializeComplete;

		isUnibillLoaded = true;
		_currentTime += MaxLoadTime / 100f * 15f;
		LoadMain();
	}

	private void LoadMain()
	{
		// Only the third completion to arrive goes on to load Main.
		if (!isSocialLoaded || !isAdlLoaded || !isUnibillLoaded)
		{
			return;
		}
		
		ForceLoadMain();
	}

	private void ForceLoadMain()
	{
		Application.LoadLevel("Main");
	}
}
