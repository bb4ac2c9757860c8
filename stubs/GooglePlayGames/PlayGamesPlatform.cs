// Stand-in for the game services plug-in's PlayGamesPlatform: signs a local player in at once, keeps and prints what is reported.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static bool DebugLogEnabled;

		private static PlayGamesPlatform instance;

		static PlayGamesPlatform()
		{
			Engine.Resetting += () =>
			{
				instance = null;
				DebugLogEnabled = false;
			};
		}

		public static PlayGamesPlatform Activate()
		{
			if (instance == null)
			{
				instance = new PlayGamesPlatform();
			}
			Social.Active = instance;
			return instance;
		}

		private readonly LocalUser user = new LocalUser();
		private readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		private readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		private readonly Dictionary<int, byte[]> states = new Dictionary<int, byte[]>();

		private PlayGamesPlatform()
		{
			Achievements = new ReadOnlyDictionary<string, double>(achievements);
			Scores = new ReadOnlyDictionary<string, long>(scores);
		}

		// Reported achievements: id to the highest progress reported (100 = unlocked).
		public IReadOnlyDictionary<string, double> Achievements { get; private set; }

		// Reported scores: leaderboard id to the best score reported.
		public IReadOnlyDictionary<string, long> Scores { get; private set; }

		public ILocalUser localUser
		{
			get { return user; }
		}

		/// <summary>
		/// The real plug-in sends progress to the game service; this stub only keeps the highest
		/// value locally and calls back true at once.
		/// </summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			double kept;
			achievements[achievementID] = achievements.TryGetValue(achievementID, out kept) ? Math.Max(kept, progress) : progress;
			Debug.Log("Achievement reported: " + achievementID + " " + progress + "%");
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long kept;
			scores[board] = scores.TryGetValue(board, out kept) ? Math.Max(kept, score) : score;
			Debug.Log("Score reported: " + score + " to " + board);
			callback(true);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Achievements: " + Describe(achievements.Select(a => a.Key + " " + a.Value + "%")));
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("Leaderboards: " + Describe(scores.Select(s => s.Key + " " + s.Value)));
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			long score;
			Debug.Log("Leaderboard " + leaderboardId + ": " + (scores.TryGetValue(leaderboardId, out score) ? score.ToString() : "none"));
		}

		public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener)
		{
			states[slot] = data;
			listener.OnStateSaved(true, slot);
		}

		public void LoadState(int slot, OnStateLoadedListener listener)
		{
			byte[] data;
			listener.OnStateLoaded(true, slot, states.TryGetValue(slot, out data) ? data : new byte[0]);
		}

		private static string Describe(IEnumerable<string> entries)
		{
			string text = string.Join(", ", entries);
			return text.Length > 0 ? text : "none";
		}

		private class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			/// <summary>
			/// Signs in at once with no sign-in screen and always reports success, unlike the real
			/// plug-in.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Debug.Log("Signed in: local player");
				callback(true);
			}
		}
	}
}
