// Stand-in for the mobile ads plug-in's BannerView: loads at once and prints when it is shown or hidden.
using System;
using UnityEngine;

#pragma warning disable 67 // the events a real network raises are attached to but never raised here

namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public void LoadAd(AdRequest request)
		{
			if (AdLoaded != null)
			{
				AdLoaded(this, EventArgs.Empty);
			}
		}

		public void Show()
		{
			Debug.Log("Banner shown");
		}

		public void Hide()
		{
			Debug.Log("Banner hidden");
		}

		public void Destroy()
		{
		}
	}
}
