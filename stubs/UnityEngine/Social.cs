// Stand-in for Unity's Social: passes every call to Social.Active, by default a local platform that never signs in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		private static readonly ISocialPlatform localPlatform = new LocalPlatform();

		static Social()
		{
			Engine.Resetting += () => { Active = localPlatform; };
		}

		public static ISocialPlatform Active { get; set; } = localPlatform;

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}

		// The platform before any other is activated: its user is never signed in and every call fails.
		private class LocalPlatform : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser
			{
				get { return this; }
			}

			public bool authenticated
			{
				get { return false; }
			}

			public void Authenticate(Action<bool> callback)
			{
				callback(false);
			}

			public void ReportProgress(string achievementID, double progress, Action<bool> callback)
			{
				callback(false);
			}

			public void ReportScore(long score, string board, Action<bool> callback)
			{
				callback(false);
			}

			public void ShowAchievementsUI()
			{
			}

			public void ShowLeaderboardUI()
			{
			}
		}
	}
}
