// Tests the start of the program: Preloader, Main, Loading and Shop scenes, their buttons, labels and moves.
using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Wipes the prefs file and resets the engine and services through World.Fresh, then writes the
	/// money and any extra prefs. It saves them before Restart because Restart keeps only what is
	/// in the prefs file. It then clicks through to the Shop; the 1 + 8 seconds match the 2 + 6
	/// that StartGameGoesToShopThroughLoading needs to reach the Shop scene.
	/// </summary>
	static ShopGUI Shop(int money, Action setup = null)
	{
		World.Fresh();
		PlayerPrefs.SetInt("CurrentMoney", money);
		setup?.Invoke();
		PlayerPrefs.Save();
		World.Restart("wait 1", "click StartGame", "wait 8");
		return World.Find<ShopGUI>();
	}

	/// <summary>
	/// Checks the layer-0 Animator state of the given component, or of the PlayerView when none is
	/// passed; the door checks pass each Door.
	/// </summary>
	static bool Playing(string state, Component on = null)
	{
		return (on ?? World.Find<PlayerView>()).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
	}

	/// <summary>
	/// A button counts as shown when Host.Find returns its object, so hidden Use, Unlock and
	/// Upgrade buttons read as false.
	/// </summary>
	static bool Active(string name)
	{
		return Host.Find(name) != null;
	}

	[Fact]
	public void PreloaderLoadsMain()
	{
		World.Start("wait 3");
		Assert.Equal(new[] { "Main" }, Engine.LoadedScenes);
		Assert.NotNull(World.Find<MainGUI>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SettingsAreKeptAcrossStarts()
	{
		// One click each turns sound off and the joystick on. Restart keeps the prefs, so both
		// toggles and the zero volume must come back; a third Sound click sets volume to 1 again.
		World.Start("wait 1", "click Sound", "click Joystick");
		Assert.Equal(0f, AudioListener.volume);
		World.Restart("wait 1");
		var gui = World.Find<MainGUI>();
		Assert.False(gui.sound.value);
		Assert.True(gui.Joystick.value);
		Assert.Equal(0f, AudioListener.volume);
		World.Run("click Sound");
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(PlayerData.GetIsSound());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StartGameGoesToShopThroughLoading()
	{
		World.Start("wait 1", "click StartGame", "wait 2");
		Assert.Contains("Loading", Engine.LoadedScenes);
		World.Run("wait 6");
		Assert.Equal(new[] { "Shop" }, Engine.LoadedScenes);
		Assert.Null(World.Find<LoadingGUI>());
		Assert.NotNull(World.Find<ShopGUI>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RateDontRateAndQuit()
	{
		// With no vote stored, the first RateOrQuit click does not quit: it plays the exit
		// animation and swaps the exit binding for the vote binding.
		World.Start("wait 1", "click RateOrQuit");
		var gui = World.Find<MainGUI>();
		Assert.True(Playing("PlayerMainToExit"));
		Assert.False(gui.exitBtnBinding.enabled);
		Assert.True(gui.voteBtnBinding.enabled);
		// After two seconds the exit hit block is off, so the rate buttons can take clicks.
		World.Run("wait 2");
		Assert.False(gui.exitHitBlock.activeSelf);
		Assert.Contains("Open URL: ", World.Run("click RateNow"));
		Assert.True(PlayerData.GetIsVote());
		Assert.False(Engine.QuitRequested);
		Assert.Empty(Engine.Errors);

		// Restart keeps the vote stored by RateNow, so the same button now quits at once and skips
		// the animation.
		World.Restart("wait 1", "click RateOrQuit");
		Assert.True(Engine.QuitRequested);
		Assert.False(Playing("PlayerMainToExit"));

		// Start wipes prefs, so DontRate begins with no vote; it quits and still stores one, while
		// Quit quits and stores none.
		World.Start("wait 1", "click DontRate");
		Assert.True(Engine.QuitRequested);
		Assert.True(PlayerData.GetIsVote());

		World.Start("wait 1", "click Quit");
		Assert.True(Engine.QuitRequested);
		Assert.False(PlayerData.GetIsVote());
	}

	[Fact]
	public void DaysInARowCountOnceADay()
	{
		World.Fresh();
		// A last run dated yesterday is one day back, so the first restart counts 1 day. A second
		// restart on the same day must not raise the count.
		PlayerPrefs.SetString("LastRunGameTime", DateTime.Now.AddDays(-1).ToString());
		PlayerPrefs.Save();
		World.Restart("wait 1");
		Assert.Equal(1, PlayerData.GetDaysInARow());
		Assert.True(((PlayGamesPlatform)Social.Active).Achievements.ContainsKey("ACHIEVEMENT_ID_EVERY_DAY_1"));
		World.Restart("wait 1");
		Assert.Equal(1, PlayerData.GetDaysInARow());

		// A run of five days unlocks the second achievement; the third needs ten.
		PlayerPrefs.SetInt("DaysInARow", 4);
		// The stored 4, plus yesterday's date, is expected to reach 5 days on this restart.
		PlayerPrefs.SetString("LastRunGameTime", DateTime.Now.AddDays(-1).ToString());
		PlayerPrefs.Save();
		World.Restart("wait 1");
		var achievements = ((PlayGamesPlatform)Social.Active).Achievements;
		Assert.True(achievements.ContainsKey("ACHIEVEMENT_ID_EVERY_DAY_2"));
		Assert.False(achievements.ContainsKey("ACHIEVEMENT_ID_EVERY_DAY_3"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ShopLabelsShowPrefs()
	{
		// The labels show one more than the stored value: stage 2 shows "3" and AK47 level 4 shows
		// "5". PlayerLevel 1 shows 150 HP, with 200 as the upgrade.
		Shop(12345, () =>
		{
			PlayerPrefs.SetInt("CurrentStage", 2);
			PlayerPrefs.SetInt("IsWeaponUnlock_MP5", 1);
			PlayerPrefs.SetString("CurrentWeaponType", "MP5");
			PlayerPrefs.SetInt("WeaponLevel_AK47", 4);
			PlayerPrefs.SetInt("PlayerLevel", 1);
		});
		Assert.Equal("12345", World.Label("ShopGUI/currentMoney"));
		Assert.Equal("3", World.Label("ShopGUI/currentLevel"));
		Assert.True(Active("WeaponUse MP5") && !Active("WeaponUnlock MP5"));
		Assert.Equal("equipped", World.Label("WeaponBox MP5/current"));
		// Label returns null when no active object has that path, so an unequipped weapon has its
		// "current" label inactive.
		Assert.Null(World.Label("WeaponBox M9/current"));
		Assert.True(Active("WeaponUnlock AK47") && !Active("WeaponUpgrade AK47"));
		Assert.Equal(new[] { "5", "2880", "15000", "240", "64", "1.2" },
			new[] { "currentLevel", "currentCost", "unlockCost", "rate", "ammo", "reload" }.Select(l => World.Label("WeaponBox AK47/" + l)));
		Assert.Equal("150", World.Label("HPBox/currentHP"));
		Assert.Equal("200", World.Label("HPBox/upgradeHP"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UpgradeSpendsMoneyOrOpensStore()
	{
		// 100 money pays exactly for the M9 upgrade to level 2, leaving 0, and the back binding
		// stays off while the upgrade plays.
		var gui = Shop(100);
		World.Run("click WeaponUpgrade M9");
		Assert.Equal(0, PlayerData.GetCurrentMoney());
		Assert.True(gui.upgrade.isPlaying);
		Assert.Equal("2", World.Label("WeaponBox M9/currentLevel"));
		Assert.False(gui.backBtnBinding.enabled);

		// With 0 money, a second upgrade changes neither money nor level; instead it opens the
		// real-money store and enables back.
		World.Run("wait 1", "click WeaponUpgrade M9");
		Assert.Equal(0, PlayerData.GetCurrentMoney());
		Assert.Equal("2", World.Label("WeaponBox M9/currentLevel"));
		Assert.True(Playing("PlayerShopToBuyReal"));
		Assert.True(gui.backBtnBinding.enabled);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UnlockEquipsAndUseSwitches()
	{
		// 1500 pays exactly for the MP5 unlock, and unlocking also equips it, so only the MP5 box
		// shows "equipped" until Use M9 moves it.
		Shop(1500);
		World.Run("click WeaponUnlock MP5");
		Assert.Equal(0, PlayerData.GetCurrentMoney());
		Assert.True(PlayerData.GetIsWeaponUnlock(Weapon.Type.MP5));
		Assert.True(World.Find<ShopGUI>().unlock.isPlaying);
		Assert.Equal("equipped", World.Label("WeaponBox MP5/current"));
		World.Run("click WeaponUse M9");
		Assert.Equal(Weapon.Type.M9, PlayerData.GetCurrentWeaponType());
		Assert.Equal("equipped", World.Label("WeaponBox M9/current"));
		Assert.Null(World.Label("WeaponBox MP5/current"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StoreOpensAndCloses()
	{
		var gui = Shop(0);
		Assert.False(gui.shopHitBlock.activeSelf);
		World.Run("click ShowBuyReal");
		Assert.False(gui.toMainBtnBinding.enabled);
		Assert.True(gui.backBtnBinding.enabled);
		Assert.True(gui.shopHitBlock.activeSelf && gui.buyRealHitBlock.activeSelf);
		// Two seconds later the store idles and its own hit block is off, while the shop block
		// stays on to guard the shop behind it.
		World.Run("wait 2");
		Assert.True(Playing("PlayerBuyRealIdle"));
		Assert.False(gui.buyRealHitBlock.activeSelf);
		Assert.True(gui.shopHitBlock.activeSelf);

		World.Run("click HideBuyReal");
		Assert.True(gui.toMainBtnBinding.enabled);
		Assert.False(gui.backBtnBinding.enabled);
		Assert.True(gui.buyRealHitBlock.activeSelf && gui.shopHitBlock.activeSelf);
		World.Run("wait 2");
		Assert.True(Playing("PlayerShopIdle"));
		Assert.False(gui.shopHitBlock.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NeedMoreMoneyPanelButtons()
	{
		var gui = Shop(0);
		World.Run("click HideNeedMoreMoney");
		Assert.False(gui.needMoreMoneyPanel.activeSelf);
		Assert.False(gui.backBtnBinding.enabled);
		// The panel is switched on by hand so that the Buy button can be clicked; Buy hides it and
		// opens the store.
		gui.needMoreMoneyPanel.SetActive(true);
		World.Run("click NeedMoreMoneyBuy");
		Assert.False(gui.needMoreMoneyPanel.activeSelf);
		Assert.True(gui.backBtnBinding.enabled);
		Assert.True(Playing("PlayerShopToBuyReal"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PurchaseIsCreditedOnceAfterShopEnteredTwice()
	{
		Shop(0);
		// Leaves to Main and enters the Shop a second time before one completed purchase; Item1
		// from 0 must give 1000, not 2000.
		World.Run("click LeaveGame", "wait 10", "click StartGame", "wait 8");
		Assert.NotNull(World.Find<ShopGUI>());
		Unibill.Unibiller.CompleteNextPurchase();
		World.Run("click BuyReal Item1");
		Assert.Equal(1000, PlayerData.GetCurrentMoney());
		Assert.True(((PlayGamesPlatform)Social.Active).Achievements.ContainsKey("ACHIEVEMENT_ID_GENEROUS"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ShopLeadsToGameAndBackToMain()
	{
		Shop(0);
		// From the Shop, seven seconds is enough to reach the Game scene and record it as current.
		World.Run("click StartGame", "wait 7");
		Assert.Equal(new[] { "Game" }, Engine.LoadedScenes);
		Assert.Equal("Game", PlayerData.GetCurrentScene());
		Assert.Empty(Engine.Errors);

		Shop(0);
		World.Run("click LeaveGame");
		// Steps up to 300 frames until MainGUI exists, then one more frame so the doors have
		// started their animations.
		for (int i = 0; i < 300 && World.Find<MainGUI>() == null; i++)
		{
			Engine.Frame();
		}
		Engine.Frame();
		var gui = World.Find<MainGUI>();
		// All four doors play "Door Open In" while the main hit block is up; two seconds later
		// they idle and the block is off.
		var doors = UnityEngine.Object.FindObjectsOfType<Door>();
		Assert.Equal(new[] { "Main" }, Engine.LoadedScenes);
		Assert.Equal(4, doors.Length);
		Assert.True(gui.mainHitBlock.activeSelf);
		Assert.All(doors, d => Assert.True(Playing("Door Open In", d)));
		World.Run("wait 2");
		Assert.False(gui.mainHitBlock.activeSelf);
		Assert.All(doors, d => Assert.True(Playing("Door Idle", d)));
		Assert.Empty(Engine.Errors);
	}
}
