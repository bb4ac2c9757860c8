// Tests the Game scene's jobs as a player meets them: win, defeat, ammo, reload, joystick, pause, restart/exit/next, items, heart pulse.
using System.Linq;
using System.Text.RegularExpressions;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class GameTests
{
	/// <summary>
	/// The prefs are saved before World.Restart, so the new run starts on that stage and weapon.
	/// The Game scene is then loaded directly and given 2 s before the player is returned.
	/// </summary>
	static Player Play(int stage, string weapon = "M9")
	{
		PlayerPrefs.SetInt("CurrentStage", stage);
		PlayerPrefs.SetString("CurrentWeaponType", weapon);
		PlayerPrefs.Save();
		World.Restart("wait 3");
		PlayerData.SetCurrentScene("Game");
		Application.LoadLevel("Game");
		World.Run("wait 2");
		return World.Find<Player>();
	}

	/// <summary>
	/// Reads the collider list printed by the show command. Groups 1 and 2 are the screen x and y
	/// of the first collider whose path matches the pattern.
	/// </summary>
	static Match Collider(string pattern)
	{
		return Regex.Match(World.Run("show"), "collider " + pattern + @" at (\d+),(\d+)");
	}

	/// <summary>
	/// Finds the scene object whose path, as Host.PathOf prints it, matches exactly, and returns
	/// its Enemy. The path must therefore name the enemy object, not its Body.
	/// </summary>
	static Enemy EnemyAt(string path)
	{
		return Engine.SceneObjects.First(g => Host.PathOf(g.transform) == path).GetComponent<Enemy>();
	}

	// Taps the body of a living enemy of the given waves; false when none is in view.
	static bool Shoot(string waves = "1-9")
	{
		// waves goes inside a character class, so "23" means waves 2 and 3, and "1-9" means any
		// single digit from 1 to 9. Group 1 is the enemy's path without /Body, which EnemyAt uses
		// to skip dead enemies.
		var hit = Regex.Matches(World.Run("show"), @"collider (\S+Wave[" + waves + @"]/\w+)/Body at (\d+),(\d+)")
			.FirstOrDefault(m => !EnemyAt(m.Groups[1].Value).isDead);
		if (hit != null)
		{
			// The 0.3 s wait lets the shot finish, since a shot asked for during another shot is
			// dropped.
			World.Run("tap " + hit.Groups[2] + " " + hit.Groups[3], "wait 0.3");
		}
		return hit != null;
	}

	static void KillAll()
	{
		// Stops at the first Shoot that finds no living enemy in view, or after 100 shots.
		for (int i = 0; i < 100 && Shoot(); i++)
		{
		}
	}

	static void Tap(string name)
	{
		// The name is escaped so that any regex characters in it match literally.
		var m = Collider(Regex.Escape(name));
		World.Run("tap " + m.Groups[1] + " " + m.Groups[2]);
	}

	static Item Drop(int index, float x)
	{
		// Placed at height 1.6 and depth 3, with the current stage as its Level. One Engine.Frame
		// then runs before the caller taps it.
		var item = (Item)Object.Instantiate(World.Find<Enemy>().ItemPrefabs[index], new Vector3(x, 1.6f, 3f), Quaternion.identity);
		item.Level = PlayerData.GetCurrentStage();
		Engine.Frame();
		return item;
	}

	[Fact]
	public void WinByTappingEnemiesPaysBountyAndBonusAndKeepsAchievementsStreakAndScore()
	{
		World.Fresh();
		PlayerPrefs.SetInt("CurrentMoney", 1000);
		PlayerPrefs.SetInt("UnbreakableInARow", 2);
		Play(10, "MK11");
		// The dropped item is tapped before the fight, which adds to the money bonus.
		Tap(Drop(0, 0f).name);
		KillAll();
		World.Run("wait 15");
		// The win screen shows 10 kills and 400 money at stage 10. The bonus line is 45 plus the
		// collected money bonus, and all three amounts are added to the starting 1000.
		var bonus = 45 + PlayerData.moneyBonus;
		Assert.Equal(new[] { "10", "400", bonus.ToString() }, new[] { "winKillCount", "winMoneyCount", "winBonusCount" }.Select(n => World.Label("GameGUI/win/" + n)));
		Assert.True(PlayerData.moneyBonus >= 12);
		Assert.Equal(1000 + 400 + bonus, PlayerData.GetCurrentMoney());
		// This win raises the streak from 2 to 3. The next run, where the player takes 50 damage
		// before winning, sets it back to 0.
		Assert.Equal(3, PlayerData.GetUnbreakableInARow());
		var platform = (PlayGamesPlatform)Social.Active;
		Assert.Contains("ACHIEVEMENT_ID_NEWBIE", platform.Achievements.Keys);
		Assert.Contains("ACHIEVEMENT_ID_UNBREAKABLE_1", platform.Achievements.Keys);
		Assert.Equal(10, platform.Scores["LEADERBOARD_ID_SCORES"]);

		Play(9, "MK11").Damage(50);
		KillAll();
		World.Run("wait 15");
		Assert.Equal("10", World.Label("GameGUI/win/winKillCount"));
		Assert.Equal(0, PlayerData.GetUnbreakableInARow());
		Assert.DoesNotContain("ACHIEVEMENT_ID_NEWBIE", ((PlayGamesPlatform)Social.Active).Achievements.Keys);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DefeatByStandingStillPaysTheIntegerBountyPerKill()
	{
		World.Fresh();
		PlayerData.SetCurrentMapType(Map.Type.Map3);
		var player = Play(1, "MK11");
		// Shoots only into waves 2 and 3 until two enemies are dead, with at most 20 tries, then
		// stands still for 60 s until the player dies.
		for (int i = 0; i < 20 && PlayerData.killedEnemyCount < 2; i++)
		{
			Shoot("23");
		}
		World.Run("wait 60");
		Assert.True(player.isDead);
		Assert.Equal(0f, Time.timeScale);
		// Map3 at stage 1 counts 6 enemies. Two kills pay 42, a whole 21 per kill, and the money
		// shows it started from 0.
		Assert.Equal(6, PlayerData.enemyCount);
		Assert.Equal("2", World.Label("GameGUI/defeat/defeatKillCount"));
		Assert.Equal("42", World.Label("GameGUI/defeat/defeatMoneyCount"));
		Assert.Equal(42, PlayerData.GetCurrentMoney());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WeaponRunningDryChangesToStuff()
	{
		World.Fresh();
		PlayerData.SetPlayerLevel(20);
		var player = Play(100, "M16");
		var m16 = player.GetCurrentWeapon();
		// At stage 100 and level 20, the M16 starts with a full clip of 30 and no reserve, so once
		// the clip is empty there is nothing to reload.
		Assert.Equal(new[] { 30, 0 }, new[] { m16.clipCount, m16.bullets });
		for (int i = 0; i < 60 && m16.clipCount > 0; i++)
		{
			Shoot("2-5");
		}
		World.Run("wait 1");
		// One second after the last round, the player holds Stuff, the M16 object is inactive, and
		// the clip label reads 1.
		Assert.Equal(Weapon.Type.Stuff, player.GetCurrentWeapon().type);
		Assert.False(m16.gameObject.activeSelf);
		Assert.Equal("1", World.Label("GameGUI/content/clipCount"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ReloadButtonRefillsTheClipFromTheReserve()
	{
		World.Fresh();
		Play(0);
		Shoot();
		// One shot uses one of the 12 rounds. After Reload and 2 s the clip is full and the
		// reserve reads 24, the same drop from 36 to 24 as after emptying the whole clip.
		Assert.Equal("11", World.Label("GameGUI/content/clipCount"));
		World.Run("click Reload", "wait 2");
		Assert.Equal("12", World.Label("GameGUI/content/clipCount"));
		Assert.Equal("24", World.Label("GameGUI/content/bullets"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void JoystickModeShootsWithTheButtonAtTheCursorNotOnTap()
	{
		World.Fresh();
		var weapon = Play(0).GetCurrentWeapon();
		// Joystick mode is switched on from the pause menu.
		World.Run("click Pause", "click Joystick", "click UnPause");
		Assert.True(PlayerData.GetIsJoystick());
		var m = Collider(@"\S+Wave[2-5]/\w+/Body");
		int x = int.Parse(m.Groups[1].Value), y = int.Parse(m.Groups[2].Value);
		World.Run("tap " + x + " " + y, "wait 0.5");
		// A plain tap on an enemy body fires nothing in joystick mode, so the clip stays at 12.
		Assert.Equal(12, weapon.clipCount);
		// The drag offsets are the body's screen position measured from 400,240. ShotButton then
		// fires one round, taking the clip to 11.
		World.Run("drag MoveJoystick " + (x - 400) + " " + (y - 240), "wait 0.4", "release MoveJoystick", "press ShotButton", "wait 0.1", "release ShotButton", "wait 0.3");
		Assert.Equal(11, weapon.clipCount);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseFreezesTheEnemiesUntilUnPause()
	{
		World.Fresh();
		Play(0);
		var enemy = World.Find<Map>().EnemyStacks[0].Enemies.First(e => e != null).transform;
		World.Run("wait 1", "click Pause");
		// The z depth is read after pausing and must not change during 2 s. After UnPause, the
		// enemy's z drops by more than 0.5 within one second.
		var z = enemy.position.z;
		World.Run("wait 2");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(z, enemy.position.z);
		World.Run("click UnPause", "wait 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(enemy.position.z < z - 0.5f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RestartReloadsExitGoesToShopAndNextAdvancesTheStage()
	{
		World.Fresh();
		Play(0);
		var logic = World.Find<GameLogic>();
		// Restart makes a new GameLogic in a lone Game scene, with no defeat screen and timeScale
		// back at 1.
		World.Run("click Pause", "click Leave", "click Restart", "wait 2");
		Assert.NotSame(logic, World.Find<GameLogic>());
		Assert.Equal(new[] { "Game" }, Engine.LoadedScenes);
		Assert.Null(World.Label("GameGUI/defeat/defeatKillCount"));
		Assert.Equal(1f, Time.timeScale);

		// Exit goes through Loading, and after 6 more seconds only Shop is loaded.
		World.Run("click Pause", "click Leave", "click Exit", "wait 0.5");
		Assert.Contains("Loading", Engine.LoadedScenes);
		World.Run("wait 6");
		Assert.Equal(new[] { "Shop" }, Engine.LoadedScenes);

		// A stage 0 game started from the shop shows 5 kills once every enemy is shot. Next then
		// returns to Shop with stage 1, a different map, and money of 110 plus the bonus.
		World.Run("click StartGame", "wait 9");
		KillAll();
		World.Run("wait 15");
		Assert.Equal("5", World.Label("GameGUI/win/winKillCount"));
		World.Run("click Next", "wait 8");
		Assert.Equal(new[] { "Shop" }, Engine.LoadedScenes);
		Assert.Equal(1, PlayerData.GetCurrentStage());
		Assert.NotEqual(Map.Type.Map1, PlayerData.GetCurrentMapType());
		Assert.Equal(110 + PlayerData.moneyBonus, PlayerData.GetCurrentMoney());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NextNeverPicksTheCurrentMap()
	{
		World.Fresh();
		Play(0);
		var gui = World.Find<GameGUI>();
		foreach (Map.Type map in System.Enum.GetValues(typeof(Map.Type)))
		{
			// Twelve seeds per starting map must reach every other map and never the starting one.
			// Distinct and OrderBy turn the picks into a sorted set for the comparison.
			var picked = Enumerable.Range(0, 12).Select(seed =>
			{
				PlayerData.SetCurrentMapType(map);
				Random.seed = seed;
				gui.NGUI_Next();
				return PlayerData.GetCurrentMapType();
			}).Distinct().OrderBy(t => t);
			Assert.Equal(System.Enum.GetValues(typeof(Map.Type)).Cast<Map.Type>().Where(t => t != map), picked);
		}
	}

	[Fact]
	public void PickedItemsAddMoneyBonusAndHealUpToTheMaximum()
	{
		World.Fresh();
		var player = Play(0);
		// Damage of 15 leaves 85. The first item 1 heals to 95, the second stops at the 100
		// maximum instead of 105, and item 0 adds 5 to the money bonus.
		player.Damage(15);
		Tap(Drop(1, -0.5f).name);
		Assert.Equal(95f, player.hp);
		Tap(Drop(1, 0.5f).name);
		Assert.Equal(100f, player.hp);
		Tap(Drop(0, 0f).name);
		Assert.Equal(5, PlayerData.moneyBonus);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HeartPulseFollowsTheShareOfMaximumHp()
	{
		World.Fresh();
		PlayerData.SetPlayerLevel(2);
		var player = Play(0);
		var pulse = World.Find<GameGUI>().HeartPulse;
		// The damage adds up. At 79 the pulse is off, at 80 and 139 it beats every 1 s, at 140 and
		// 169 every 0.5 s, and at 170 every 0.25 s.
		foreach (var (damage, on, duration) in new[] { (79f, false, 0f), (1f, true, 1f), (59f, true, 1f), (1f, true, 0.5f), (29f, true, 0.5f), (1f, true, 0.25f) })
		{
			player.Damage(damage);
			Engine.Frame();
			Assert.Equal(on, pulse.enabled);
			if (on)
			{
				Assert.Equal(duration, pulse.duration);
			}
		}
		// Healing 200 turns the pulse off and resets its value to from.
		player.AddHP(200);
		Engine.Frame();
		Assert.False(pulse.enabled);
		Assert.Equal(pulse.from, pulse.value);
	}
}
