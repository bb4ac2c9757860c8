/*
 * Drives the in-game HUD and the pause, defeat and win screens, and hands control between the
 * PlayerView camera and the playing Player. Start checks every inspector reference, restores the
 * sound and joystick settings, opens doors outward and plays the mover's intro. When the intro
 * completes, its handler switches to the player, starts GameLogic and closes the doors. Each frame
 * refreshes the health and ammo labels and the low-health pulse. The public NGUI_ methods pause
 * through PauseController and toggle ad banners. They leave either by loading a scene directly or
 * by storing the current scene and loading Loading, which reads that stored value.
 */
using System;
using UnityEngine;

public class GameGUI : MonoBehaviour 
{
	public Player player;
	public PauseController PauseController;
	public GameLogic GameLogic;

	public GameObject content;
	public GameObject pause;
	public GameObject defeat;
	public GameObject win;

	public UILabel defeatKillCount;
	public UILabel defeatMoneyCount;
	
	public UILabel winKillCount;
	public UILabel winMoneyCount;
	public UILabel winBonusCount;

	public UIToggle sound;

	public TweenColor HeartPulse;
	public UILabel hp;
	public UILabel clipCount;
	public UILabel bullets;

	public UIKeyBinding pauseBtnBinding;
	public UIKeyBinding unPauseBtnBinding;

	public UIToggle Joystick;
	public GameObject JoystickController;

	public Gestures Gestures;
	
	[Serializable]
	public class WeaponCursor {
		public UISprite Cursor;
		public Weapon.Type Type;
	}

	/// <summary>
	/// Pairs a crosshair sprite with a weapon type; ShowCurrentCursor lights only the entry that
	/// matches the current weapon.
	/// </summary>
	public WeaponCursor[] Cursors = new WeaponCursor[0];
	
	private PlayerView playerView;

	/// <summary>
	/// An interstitial shows on the first result screen and then whenever the shared result counter
	/// is a multiple of this value; with 3, that is results 1, 3, 6 and 9.
	/// </summary>
	public int resultCountBeforeInterstitial = 3;

	void Awake() 
	{
	}
	
	void Start() 
	{
		// Throws when any listed inspector field is unassigned, so the per-frame code below can
		// dereference them without checks.
		if (player == null || 
			PauseController == null ||
			GameLogic == null ||
			pause == null || 
			defeat == null ||
			win == null ||
			defeatKillCount == null ||
			defeatMoneyCount == null ||
			winKillCount == null ||
			winMoneyCount == null ||
			winBonusCount == null ||
			content == null ||
			sound == null ||
			HeartPulse == null ||
			hp == null ||
			clipCount == null ||
			bullets == null ||
			pauseBtnBinding == null ||
			unPauseBtnBinding == null ||
			Joystick == null || 
			JoystickController == null ||
			Gestures == null)
		{
			throw new Exception("GameGUI: not all initialize!");
		}

		playerView = FindObjectOfType<PlayerView>();
		if (playerView == null)
		{
			throw new Exception("GameGUI: player not found on scene!");
		}

		// NGUI_Sound is called with the restored value so AudioListener volume matches the stored
		// setting from the start.
		sound.value = PlayerData.GetIsSound();
		NGUI_Sound(sound.value);

		Joystick.value = PlayerData.GetIsJoystick();
		NGUI_Joystick(Joystick.value);

		var doors = FindObjectsOfType<Door>();
		foreach (var door in doors)
		{
			door.OpenOut();
		}

		// The intro plays from the view camera; the handler is attached before PlayGameToIdle so a
		// completion raised during the call is still received.
		ActivatePlayerView();
		playerView.GetMover().OnGameToIdleComplete += ToIdleComplete;
		playerView.GetMover().PlayGameToIdle();
	}
	
	void Update() 
	{
		// The cast truncates, so 12.9 hp shows as 12.
		hp.text = ((int) player.hp).ToString("D");

		clipCount.text = player.GetCurrentWeapon().clipCount.ToString("D");
		bullets.text = player.GetCurrentWeapon().bullets.ToString("D");

		CheckPulse();

		// Cursor visibility is re-evaluated every frame while the joystick is on, so a weapon
		// switch is reflected at once.
		if (PlayerData.GetIsJoystick())
		{
			ShowCurrentCursor();
		}
	}

	public void NGUI_Reload()
	{
		player.GetCurrentWeapon().Reload();
	}

	public void NGUI_Pause()
	{
		// Swaps the active key binding so that only the unpause binding responds while paused,
		// then shows the banner and freezes time.
		pauseBtnBinding.enabled = false;
		unPauseBtnBinding.enabled = true;
		GoogleAdMobController.Instance.BannerShow();

		PauseController.Pause();

		pause.SetActive(true);
	}

	public void NGUI_UnPause()
	{
		pauseBtnBinding.enabled = true;
		unPauseBtnBinding.enabled = false;

		PauseController.UnPause();
		GoogleAdMobController.Instance.BannerHide();

		pause.SetActive(false);
	}

	public void NGUI_Sound(bool toggle)
	{
		AudioListener.volume = toggle ? 1f : 0f;

		PlayerData.SetIsSound(toggle);
	}

	public void NGUI_Joystick(bool toggle)
	{
		// Hides every cursor first, then shows the current weapon's cursor only when the joystick
		// is on.
		PlayerData.SetIsJoystick(toggle);

		JoystickController.gameObject.SetActive(toggle);
		foreach (var cursor in Cursors)
		{
			cursor.Cursor.gameObject.SetActive(false);
		}

		if (toggle)
		{
			ShowCurrentCursor();
		}
	}

	private void ShowCurrentCursor()
	{
		foreach (var cursor in Cursors)
		{
			// A cursor shows only if its type is the current weapon's type and that weapon's
			// object is active.
			cursor.Cursor.gameObject.SetActive(cursor.Type == player.GetCurrentWeapon().type &&
				player.GetCurrentWeapon().gameObject.activeSelf);
		}
	}

	public void NGUI_Leave()
	{
		// Restores time and closes the pause panel before handing off to FinishDefeat.
		PauseController.UnPause();
		GoogleAdMobController.Instance.BannerHide();
		pause.SetActive(false);

		GameLogic.FinishDefeat();
	}

	public void NGUI_Restart()
	{
		// Restarts by loading Game directly rather than through Loading, after undoing this
		// session's doors, sounds and camera.
		PauseController.UnPause();

		var doors = FindObjectsOfType<Door>();
		foreach (var door in doors)
		{
			door.Close();
		}

		// Detaches the intro handler in case the intro has not completed, so ToIdleComplete cannot
		// fire once the restart begins.
		playerView.GetMover().OnGameToIdleComplete -= ToIdleComplete;
		GoogleAdMobController.Instance.BannerHide();

		player.GetCurrentWeapon().PlayHide();

		GameLogic.defeat.Stop();
		GameLogic.win.Stop();

		ActivatePlayerView();

		playerView.GetMover().PlayGamePreIdle();

		PlayerData.SetCurrentScene("Game");
		Application.LoadLevel("Game");
	}

	public void NGUI_Exit()
	{
		PauseController.UnPause();
		GoogleAdMobController.Instance.BannerHide();
		
		GameLogic.defeat.Stop();

		ActivatePlayerView();
		
		playerView.GetMover().PlayGameExit();

		// The shop is reached through the Loading scene, which loads whatever scene is stored
		// here.
		PlayerData.SetCurrentScene("Shop");
		Application.LoadLevel("Loading");
	}

	public void NGUI_Next()
	{
		PauseController.UnPause();
		GoogleAdMobController.Instance.BannerHide();

		win.SetActive(false);

		var types = Enum.GetValues(typeof (Map.Type));
		Map.Type currentMapType = PlayerData.GetCurrentMapType();
		// Picks a map other than the current one. Range's int upper bound is exclusive, so rnd
		// runs from 0 to Length-2. The loop counts down only on non-current types. Example with
		// types A, B, C and current B: rnd 0 picks A; rnd 1 passes A (0), skips B, then C (-1) is
		// picked.
		int rnd = UnityEngine.Random.Range(0, types.Length - 1);
		foreach (Map.Type type in types)
		{
			if (type != currentMapType)
			{
				rnd--;
			}
			if (rnd < 0)
			{
				PlayerData.SetCurrentMapType(type);
				break;
			}
		}

		// The stage advances only here, after the win screen, so ShowWin's achievement checks saw
		// the stage that was just cleared.
		int stage = PlayerData.GetCurrentStage();
		stage++;
		PlayerData.SetCurrentStage(stage);

		GameLogic.win.Stop();

		ActivatePlayerView();

		// The HUD content is hidden during the transition animation.
		content.SetActive(false);

		// The scene change waits for the exit animation; OnGameToExitComplete unsubscribes itself
		// and then loads Loading.
		playerView.GetMover().OnGameToExitComplete += OnGameToExitComplete;
		playerView.GetMover().PlayGameToNext(GameLogic.GetCurrentMapType());
	}

	private void OnGameToExitComplete()
	{
		playerView.GetMover().OnGameToExitComplete -= OnGameToExitComplete;

		PlayerData.SetCurrentScene("Shop");
		Application.LoadLevel("Loading");
	}

	public void ShowDefeat(int killed, int money)
	{
		// Shared counter example with resultCountBeforeInterstitial 3: counts 1, 3 and 6 show an
		// interstitial, while counts 2, 4 and 5 show only the banner.
		PlayerData.showResultCount++;
		if (PlayerData.showResultCount == 1 || PlayerData.showResultCount % resultCountBeforeInterstitial == 0)
		{
			GoogleAnalyticsController.Instance.LogInterstitialScreen();
			GoogleAdMobController.Instance.InterstitialShow();
		}

		GoogleAdMobController.Instance.BannerShow();

		player.gameMusic.Stop();

		GameLogic.defeat.Play();

		// Freezes time through PauseController; NGUI_Leave, NGUI_Restart, NGUI_Exit and NGUI_Next
		// each call UnPause.
		PauseController.Pause();
		defeat.SetActive(true);
		
		defeatKillCount.text = killed.ToString();
		defeatMoneyCount.text = money.ToString();
	}

	public void ShowWin(int killed, int money, int bonus)
	{
		PlayerData.showResultCount++;
		if (PlayerData.showResultCount == 1 || PlayerData.showResultCount % resultCountBeforeInterstitial == 0)
		{
			GoogleAnalyticsController.Instance.LogInterstitialScreen();
			GoogleAdMobController.Instance.InterstitialShow();
		}

		GoogleAdMobController.Instance.BannerShow();

		player.gameMusic.Stop();

		GameLogic.win.Play();

		PauseController.Pause();
		win.SetActive(true);
		
		winKillCount.text = killed.ToString();
		winMoneyCount.text = money.ToString();
		winBonusCount.text = bonus.ToString();
		
		// Achivements

		// Stage

		var stage = PlayerData.GetCurrentStage();

		// The thresholds are checked independently, so stage 120 calls all three unlocks on every
		// win.
		if (stage >= 10)
		{
			SocialController.Instance.UnlockNewbieAchivement();
		}
		if (stage >= 50)
		{
			SocialController.Instance.UnlockGamerAchivement();
		}
		if (stage >= 100)
		{
			SocialController.Instance.UnlockMasterAchivement();
		}

		// Unbreakable

		var hasDamage = player.hp < player.info.hp;
		// A win with hp still at the maximum from info extends the stored streak, and any damage
		// resets it to 0. Example: a streak of 4 plus an undamaged win gives 5, which calls the
		// first two unlocks.
		var unbreakableInARow = hasDamage ? 0 : PlayerData.GetUnbreakableInARow() + 1;
		PlayerData.SetUnbreakableInARow(unbreakableInARow);

		if (unbreakableInARow >= 3)
		{
			SocialController.Instance.UnlockUnbreakable1Achivement();
		}
		if (unbreakableInARow >= 5)
		{
			SocialController.Instance.UnlockUnbreakable2Achivement();
		}
		if (unbreakableInARow >= 10)
		{
			SocialController.Instance.UnlockUnbreakable3Achivement();
		}

		// Leaderboard stage

		SocialController.Instance.PostScoreToScoresLeaderbord(PlayerData.GetCurrentStage());
	}
	
	/// <summary>
	/// Runs once, when the intro ends: it unsubscribes itself, hands camera, weapon, music and
	/// listener to the player, starts GameLogic and closes the doors opened in Start.
	/// </summary>
	private void ToIdleComplete()
	{
		playerView.GetMover().OnGameToIdleComplete -= ToIdleComplete;
		ActivatePlayer();
		GameLogic.Run();

		var doors = FindObjectsOfType<Door>();
		foreach (var door in doors)
		{
			door.Close();
		}
	}

	private void CheckPulse()
	{
		// Health as a percent of the maximum; for example, 50 of 200 gives 25, which selects the
		// 0.5 s pulse. Lower health gives a faster pulse.
		var hpPercent = 100f / player.info.hp * player.hp;
		if (hpPercent > 60)
		{
			// Above 60 percent the tween is stopped and rewound so the heart rests on its start
			// value.
			HeartPulse.enabled = false;
			HeartPulse.ResetToBeginning();
			HeartPulse.value = HeartPulse.from;
		}
		else if (hpPercent > 30)
		{
			HeartPulse.enabled = true;
			HeartPulse.duration = 1f;
		}
		else if (hpPercent > 15)
		{
			HeartPulse.enabled = true;
			HeartPulse.duration = 0.5f;
		}
		else
		{
			HeartPulse.enabled = true;
			HeartPulse.duration = 0.25f;
		}
	}
	
	private void ActivatePlayerView()
	{
		// Makes the view camera the only active one of the two, swaps game music for menu music
		// and reparents the shared listener to the view at zero offset so audio follows the active
		// viewpoint.
		player.Camera.gameObject.SetActive(false);
		playerView.Camera.gameObject.SetActive(true);
		GameLogic.HidePlayerWeapon();
		player.gameMusic.Stop();
		playerView.menuMusic.Play();
		playerView.audioListener.transform.parent = playerView.transform;
		playerView.audioListener.transform.localPosition = Vector3.zero;
	}
	
	private void ActivatePlayer()
	{
		// Mirror of ActivatePlayerView: the player camera, weapon and game music go on, and the
		// listener moves onto the player.
		player.Camera.gameObject.SetActive(true);
		playerView.Camera.gameObject.SetActive(false);
		GameLogic.ShowPlayerWeapon();
		player.gameMusic.Play();
		playerView.menuMusic.Stop();
		playerView.audioListener.transform.parent = player.transform;
		playerView.audioListener.transform.localPosition = Vector3.zero;
	}
}
