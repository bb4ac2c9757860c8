// Stand-in for the mobile ads plug-in's AdRequest, AdSize, AdPosition and AdFailedToLoadEventArgs.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public Builder AddKeyword(string keyword)
			{
				return this;
			}

			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition
	{
		Bottom
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}
}
