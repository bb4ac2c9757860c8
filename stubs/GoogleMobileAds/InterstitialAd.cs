// Stand-in for the mobile ads plug-in's InterstitialAd: loads at once; Show prints, then opens and closes the ad.
using System;
using UnityEngine;

#pragma warning disable 67 // the events a real network raises are attached to but never raised here

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Handlers of AdClosed run before Show returns, right after AdOpened; the real plug-in raises
	/// AdClosed later, when the user dismisses the ad.
	/// </summary>
	public class InterstitialAd
	{
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		private bool loaded;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			if (AdLoaded != null)
			{
				AdLoaded(this, EventArgs.Empty);
			}
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			Debug.Log("Interstitial shown");
			loaded = false;
			if (AdOpened != null)
			{
				AdOpened(this, EventArgs.Empty);
			}
			if (AdClosed != null)
			{
				AdClosed(this, EventArgs.Empty);
			}
		}

		public void Destroy()
		{
			loaded = false;
		}
	}
}
