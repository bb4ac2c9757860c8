/*
 * Wraps Unity's Social API, backed by Google Play Games, behind one lazily created instance.
 * Initialize activates the Play Games platform, starts local-user sign-in, and raises
 * OnInitializeComplete when the sign-in callback runs, whether or not it succeeded. The
 * achievement and score methods check Social.localUser.authenticated and return silently if the
 * user is not signed in, so nothing is queued for later. ShowScoresLeaderboard instead checks
 * isInitialized, which becomes true before sign-in finishes. The nested listener class works with
 * cloud-save slot 0 through the platform's state API.
 */
using UnityEngine;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.Multiplayer;

public class SocialController
{
	/// <summary>
	/// Raised from inside the authentication callback, at most once for each Initialize call that
	/// gets past the guard; isSuccess is not passed on, so subscribers cannot tell success from
	/// failure.
	/// </summary>
	public event Action OnInitializeComplete;

	private static SocialController _instance;
	/// <summary>
	/// Set at the start of Initialize, before sign-in completes, so true means activation was
	/// requested, not that a user is signed in.
	/// </summary>
	private bool isInitialized = false;

	public static SocialController Instance
	{
		// Creates the instance on first access; there is no locking, so first access is expected
		// from a single thread.
		get { return _instance ?? (_instance = new SocialController()); }
	}

	/// <summary>
	/// Used both by ReportScore and by the Play Games overload of ShowLeaderboardUI, so both refer
	/// to the same board.
	/// </summary>
	private string scoresLeaderboardID = "LEADERBOARD_ID_SCORES";
	private string newbieAchivementID = "ACHIEVEMENT_ID_NEWBIE";
	private string gamerAchivementID = "ACHIEVEMENT_ID_GAMER";
	private string masterAchivementID = "ACHIEVEMENT_ID_MASTER";
	private string unbreakable1AchivementID = "ACHIEVEMENT_ID_UNBREAKABLE_1";
	private string unbreakable2AchivementID = "ACHIEVEMENT_ID_UNBREAKABLE_2";
	private string unbreakable3AchivementID = "ACHIEVEMENT_ID_UNBREAKABLE_3";
	private string generousAchivementID = "ACHIEVEMENT_ID_GENEROUS";
	private string everyDay1AchivementID = "ACHIEVEMENT_ID_EVERY_DAY_1";
	private string everyDay2AchivementID = "ACHIEVEMENT_ID_EVERY_DAY_2";
	private string everyDay3AchivementID = "ACHIEVEMENT_ID_EVERY_DAY_3";

	/// <summary>
	/// Casts Social.Active to PlayGamesPlatform, which holds only after Initialize has called
	/// PlayGamesPlatform.Activate; before that the cast throws InvalidCastException.
	/// </summary>
	private class GooglePlayGamesCloudController : OnStateLoadedListener
	{
		private void SaveState()
		{
			byte[] stateToSave = new byte[0];
			int slot = 0;
			((PlayGamesPlatform)Social.Active).UpdateState(slot, stateToSave, this);
		}
		
		public void OnStateSaved(bool success, int slot)
		{
		}

		private void LoadState()
		{
			int slot = 0;
			((PlayGamesPlatform)Social.Active).LoadState(slot, this);
		}
		
		public void OnStateLoaded(bool success, int slot, byte[] data)
		{
			if (success)
			{
			}
		}
		public byte[] OnStateConflict(int slot, byte[] local, byte[] server)
		{
			return new byte[0];
		}

		private byte[] MyEncrypter(bool encrypt, byte[] data)
		{
			if (encrypt)
			{
				byte[] encrypted = new byte[0];
				return encrypted;
			}
			else
			{
				byte[] decrypted = new byte[0];
				return decrypted;
			}
		}
	}

	public void ShowAchivement()
	{
		Social.ShowAchievementsUI();
	}

	/// <summary>
	/// Each Unlock method reports 100f, which marks the achievement fully complete in one call, and
	/// ignores the callback's success flag.
	/// </summary>
	public void UnlockNewbieAchivement()
	{
		if (!Social.localUser.authenticated)
		{
			return;
		}
		
		Social.ReportProgress(newbieAchivementID, 100f, (bool success) => {
		});
	}
	
	public void UnlockGamerAchivement()
	{
		if (!Social.localUser.authenticated)
		{
			return;
		}
		
		Social.ReportProgress(gamerAchivementID, 100f, (bool success) => {
		});
	}
	
	public void UnlockMasterAchivement()
	{
		if (!Social.localUser.authenticated)
		{
			return;
		}
		
		Social.ReportProgress(masterAchivementID, 100f, (bool success) => {
		});
	}
	
	public void UnlockUnbreakable1Achivement()
	{
		if (!Social.localUser.authenticated)
		{
			return;
		}
		
		Social.ReportProgress(unbreakable1AchivementID, 100f, (bool success) => {
		});
	}
	
	public void UnlockUnbreakable2Achivement()
	{
		if (!Social.localUser.authenticated)
		{
			return;
		}
		
		Social.ReportProgress(unbreakable2AchivementID, 100f, (bool success) => {
		});
	}
	
	public void UnlockGenerousAchivement() {
		if (!Social.localUser.authenticated)
		{
			return;
		}
		
		Social.ReportProgress(generousAchivementID, 100f, (bool success) => {
		});
	}

	public void UnlockUnbreakable3Achivement()
	{
		if (!Social.localUser.authenticated)
		{
			return;
		}
		
		Social.ReportProgress(unbreakable3AchivementID, 100f, (bool success) => {
		});
	}
	
	public void UnlockEveryDay1Achivement()
	{
		if (!Social.localUser.authenticated)
		{
			return;
		}
		
		Social.ReportProgress(everyDay1AchivementID, 100f, (bool success) => {
		});
	}
	
	public void UnlockEveryDay2Achivement()
	{
		if (!Social.localUser.authenticated)
		{
			return;
		}
		
		Social.ReportProgress(everyDay2AchivementID, 100f, (bool success) => {
		});
	}
	
	public void UnlockEveryDay3Achivement()
	{
		if (!Social.localUser.authenticated)
		{
			return;
		}
		
		Social.ReportProgress(everyDay3AchivementID, 100f, (bool success) => {
		});
	}

	/// <summary>
	/// Opens the generic leaderboard list through Social, with no initialization or sign-in check.
	/// </summary>
	public void ShowLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}

	/// <summary>
	/// Uses the Play Games overload to open only the scores board directly.
	/// </summary>
	public void ShowScoresLeaderboard()
	{
		// Checks isInitialized rather than authentication, so after Initialize has been called
		// this may run before sign-in finishes.
		if (!isInitialized)
		{
			return;
		}
		
		((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(scoresLeaderboardID);
	}

	public void PostScoreToScoresLeaderbord(int score)
	{
		if (!Social.localUser.authenticated)
		{
			return;
		}

		// The int score widens to the long that ReportScore expects; the result of the report is
		// ignored.
		Social.ReportScore(score, scoresLeaderboardID, (bool success) => {
		});
	}

	/// <summary>
	/// isTesting only turns on plugin debug logging; it does not change which calls are made.
	/// </summary>
	public void Initialize(bool isTesting)
	{
		// A second call returns here even if the first sign-in failed, so this method gives no way
		// to retry sign-in.
		if (isInitialized)
		{
			return;
		}

		isInitialized = true;

		if (isTesting)
		{
			PlayGamesPlatform.DebugLogEnabled = true;
		}
		
		// Activate must run before Social.localUser is used, so that Authenticate goes through
		// Play Games.
		PlayGamesPlatform.Activate();
		
		Social.localUser.Authenticate((bool isSuccess) => {
			if (OnInitializeComplete != null)
			{
				OnInitializeComplete();
			}
		});
	}
}
