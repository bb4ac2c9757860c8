// Tests the plug-in and service jobs: preloading, ads, billing, sign-in, menu taps, enemy walking and the plug-in test scene.
using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	/// <summary>
	/// Casts the active social platform so that tests can read the achievements and scores it
	/// recorded.
	/// </summary>
	static PlayGamesPlatform Platform
	{
		get { return (PlayGamesPlatform)Social.Active; }
	}

	/// <summary>
	/// Reaches Main, stores Game as the current scene and loads Game directly, skipping the Shop
	/// and Loading scenes.
	/// </summary>
	static GameGUI GameScene()
	{
		World.Start("wait 1");
		PlayerData.SetCurrentScene("Game");
		Application.LoadLevel("Game");
		World.Run("wait 1");
		return World.Find<GameGUI>();
	}

	[Fact]
	public void PreloaderLoadsMainOnceAllServicesReportElseAtItsTimeLimit()
	{
		// With no commands and a single frame, Main is already loaded and the preloader progress
		// label reads "45".
		World.Start();
		var progress = World.Find<PreloaderGUI>().LoadProgress;
		Engine.Frame();
		Assert.Equal(new[] { "Main" }, Engine.LoadedScenes);
		Assert.Equal("45", progress.text);

		World.Fresh();
		// Calls the billing initializer with false before the host starts. At 30 seconds the
		// Preloader is still up at 80; by 43 seconds Main loads anyway.
		UnibillController.Instance.Initialize(false);
		Host.Start();
		World.Run("wait 30");
		Assert.Equal(new[] { "Preloader" }, Engine.LoadedScenes);
		Assert.Equal("80", World.Label("PreloaderGUI/LoadProgress"));
		World.Run("wait 13");
		Assert.Equal(new[] { "Main" }, Engine.LoadedScenes);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ResultsShowTheInterstitialFirstThenEveryThird()
	{
		var gui = GameScene();
		// Six results alternate: odd n are defeats and even n are wins. The interstitial appears
		// on the 1st, 3rd and 6th, so the first result shows it and then every third one does.
		var shown = Enumerable.Range(1, 6).Where(n => World.Out(() =>
		{
			if (n % 2 == 0)
			{
				gui.ShowWin(1, 2, 3);
			}
			else
			{
				gui.ShowDefeat(1, 2);
			}
		}).Contains("Interstitial shown"));
		Assert.Equal(new[] { 1, 3, 6 }, shown);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LoadingShowsTheBannerUntilTheNextSceneIsIn()
	{
		World.Start("wait 1");
		// The banner shows during Loading and is hidden only in the five seconds that bring in the
		// Shop.
		var loading = World.Run("click StartGame", "wait 2");
		Assert.Equal(new[] { "Loading" }, Engine.LoadedScenes);
		Assert.Contains("Banner shown", loading);
		Assert.DoesNotContain("Banner hidden", loading);
		Assert.Contains("Banner hidden", World.Run("wait 5"));
		Assert.Equal(new[] { "Shop" }, Engine.LoadedScenes);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OnlyACompletedPurchaseOfAKnownItemPaysAndUnlocksGenerous()
	{
		World.Start("wait 3", "click StartGame", "wait 8");
		// Without CompleteNextPurchase, the click pays nothing and unlocks no achievement.
		World.Run("click BuyReal Item2");
		Assert.Equal(0, PlayerData.GetCurrentMoney());
		Assert.Empty(Platform.Achievements);

		Unibill.Unibiller.CompleteNextPurchase();
		World.Run("click BuyReal Item2");
		Assert.Equal(5000, PlayerData.GetCurrentMoney());
		Assert.Equal(100, Platform.Achievements["ACHIEVEMENT_ID_GENEROUS"]);

		int level = PlayerData.GetPlayerLevel();
		// Item4 raises the player level by one and leaves the money label at 5000.
		Unibill.Unibiller.CompleteNextPurchase();
		World.Run("click BuyReal Item4");
		Assert.Equal(level + 1, PlayerData.GetPlayerLevel());
		Assert.Equal("5000", World.Label("ShopGUI/currentMoney"));

		Unibill.Unibiller.CompleteNextPurchase();
		// A completed purchase of ItemId.None prints nothing containing "Billing".
		Assert.DoesNotContain("Billing", World.Out(() => World.Find<ShopGUI>().NGUI_BuyReal(UnibillController.ItemId.None)));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SocialReportsAreDroppedBeforeSignInAndKeptAfter()
	{
		World.Fresh();
		// Before Activate and Initialize, the reports are dropped; only after Initialize(false)
		// are the achievement and score kept.
		SocialController.Instance.ShowScoresLeaderboard();
		PlayGamesPlatform.Activate();
		SocialController.Instance.UnlockNewbieAchivement();
		SocialController.Instance.PostScoreToScoresLeaderbord(7);
		Assert.Empty(Platform.Achievements);
		Assert.Empty(Platform.Scores);

		SocialController.Instance.Initialize(false);
		SocialController.Instance.UnlockNewbieAchivement();
		SocialController.Instance.PostScoreToScoresLeaderbord(7);
		Assert.Equal(100, Platform.Achievements["ACHIEVEMENT_ID_NEWBIE"]);
		Assert.Contains("Leaderboard LEADERBOARD_ID_SCORES: 7", World.Out(SocialController.Instance.ShowScoresLeaderboard));
	}

	[Fact]
	public void WinsReportStageUnbrokenStreakAndScore()
	{
		var gui = GameScene();
		// Stage 9 posts a score of 9 with no achievement. Stage 10 unlocks the newbie achievement,
		// and the next clean win unlocks the first streak achievement. Damage before a win resets
		// the streak to 0.
		PlayerData.SetCurrentStage(9);
		gui.ShowWin(0, 0, 0);
		Assert.Empty(Platform.Achievements);
		Assert.Equal(9, Platform.Scores["LEADERBOARD_ID_SCORES"]);
		PlayerData.SetCurrentStage(10);
		gui.ShowWin(0, 0, 0);
		Assert.Equal(new[] { "ACHIEVEMENT_ID_NEWBIE" }, Platform.Achievements.Keys);
		gui.ShowWin(0, 0, 0);
		Assert.True(Platform.Achievements.ContainsKey("ACHIEVEMENT_ID_UNBREAKABLE_1"));
		gui.player.Damage(1f);
		gui.ShowWin(0, 0, 0);
		Assert.Equal(0, PlayerData.GetUnbreakableInARow());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MenuTapsClickOnlyObjectsOnTheMenuLayers()
	{
		World.Start("wait 1");
		// The "show" command lists the button's collider at 275,240. A tap there opens the
		// achievements, but once the button is moved to layer 0 neither tap prints anything.
		Assert.Contains("collider MenuGesture/ShowAchivement at 275,240", World.Run("show"));
		Assert.Contains("Achievements: ", World.Run("tap 275 240"));
		Host.Find("ShowAchivement").layer = 0;
		Assert.Equal("", World.Run("tap 275 240", "tap 10 10"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EnemyWalkerCompletesWithinStopDistanceOfItsTarget()
	{
		World.Fresh();
		Engine.RegisterScene("ServiceTestsWalk", () =>
		{
			new GameObject("Walker").AddComponent<EnemyWalker>();
			new GameObject("Target").transform.position = new Vector3(0f, 0f, 5f);
		});
		Application.LoadLevel("ServiceTestsWalk");
		Engine.Frame();
		var walker = World.Find<EnemyWalker>();
		int completed = 0;
		walker.OnMoveComplete += () => completed++;
		// At 3 units a second, the 5-unit trip can't be complete after one second, but it is after
		// two, ending within one unit of the target.
		walker.speed = 3f;
		walker.Run(Host.Find("Target").transform);
		Engine.Run(1f);
		Assert.Equal(0, completed);
		Engine.Run(1f);
		Assert.True(completed > 0);
		Assert.True(Vector3.Distance(walker.transform.position, new Vector3(0f, 0f, 5f)) < 1f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PluginsTestInitialisesAnalyticsAdsAndSignIn()
	{
		World.Fresh();
		Engine.RegisterScene("ServiceTestsPlugins", () => new GameObject("Init").AddComponent<GooglePluginsInit_Test>());
		Application.LoadLevel("ServiceTestsPlugins");
		// One frame of the plug-in test scene must log the analytics screen, hide the banner and
		// sign the local user in.
		var output = World.Out(() => Engine.Frame());
		Assert.Contains("Analytics screen: Preloading", output);
		Assert.Contains("Banner hidden", output);
		Assert.True(Social.localUser.authenticated);
		Assert.Empty(Engine.Errors);
	}
}
