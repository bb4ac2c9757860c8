/*
 * Runs the main menu: it validates references and restores the sound and joystick settings. On the
 * first entry of a session it plays the arrival animation with doors open, blocking input with
 * mainHitBlock until the animation ends. It also counts consecutive play days for achievements.
 * The start and rate-or-quit buttons play mover animations whose completion handlers unsubscribe
 * themselves, then either load the shop through Loading or deactivate exitHitBlock.
 */
using System;
using UnityEngine;

public class MainGUI : MonoBehaviour 
{
	public UIToggle sound;

	public GameObject mainHitBlock;
	public GameObject exitHitBlock;

	public UIKeyBinding exitBtnBinding;
	public UIKeyBinding voteBtnBinding;

	public UIToggle Joystick;

	private PlayerView playerView;

	private String appURL = "https://play.google.com/store/apps/details?id=ru.CyteRex.GunslingerDay";
	
	void Start() 
	{
		if (sound == null || 
			mainHitBlock == null || 
			exitHitBlock == null ||
			exitBtnBinding == null ||
			voteBtnBinding == null ||
			Joystick == null)
		{
			throw new Exception("MainGUI: not all initialize!");
		}

		playerView = FindObjectOfType<PlayerView>();
		if (playerView == null)
		{
			throw new Exception("MainGUI: playerView not found on scene!");
		}

		sound.value = PlayerData.GetIsSound();
		NGUI_Sound(sound.value);

		Joystick.value = PlayerData.GetIsJoystick();
		NGUI_Joystick(Joystick.value);

		// PlayerData.inMain is set on the first entry; later entries skip the animation and only
		// release the input block.
		if (!PlayerData.inMain)
		{
			PlayerData.inMain = true;

			var doors = FindObjectsOfType<Door>();
			foreach (var door in doors)
			{
				door.OpenIn();
			}
			
			playerView.GetMover().OnMainFromShopComplete += FromShopComplete;
			playerView.GetMover().PlayMainFromShop();
		}
		else
		{
			mainHitBlock.SetActive(false);
		}

		// Achivements

		// Days

		var lastRunGameTime = PlayerData.GetLastRunGameTime();
		// DateTime.Today is midnight, so the gap is positive only when the last run was before
		// today. A last run yesterday at 20:00 gives 4 hours and adds a day, and a run earlier
		// today adds nothing. A gap of ten days or more adds nothing and does not reset the count.
		// Parse throws on a string it cannot read.
		var lastRunDate = DateTime.Parse(lastRunGameTime);
		var dt = DateTime.Today - lastRunDate;
		
		if (dt.Ticks > 0 && dt.Ticks < TimeSpan.TicksPerDay * 10)
		{
			PlayerData.SetDaysInARow(PlayerData.GetDaysInARow() + 1);
		}

		// Written after the check so the next start compares against this run.
		PlayerData.SetLastRunGameTime(DateTime.Now.ToString());

		var daysInARow = PlayerData.GetDaysInARow();

		// The checks are independent, so 10 days calls all three unlocks.
		if (daysInARow >= 1)
		{
			SocialController.Instance.UnlockEveryDay1Achivement();
		}
		if (daysInARow >= 5)
		{
			SocialController.Instance.UnlockEveryDay2Achivement();
		}
		if (daysInARow >= 10)
		{
			SocialController.Instance.UnlockEveryDay3Achivement();
		}
	}

	void Update()
	{
	}

	public void NGUI_StartGame()
	{
		// Blocks menu input for the animation; ToShopComplete then changes scene.
		mainHitBlock.SetActive(true);

		playerView.GetMover().OnMainToShopComplete += ToShopComplete;
		playerView.GetMover().PlayMainToShop();
	}

	public void NGUI_ShowAchivement()
	{
		SocialController.Instance.ShowAchivement();
	}

	public void NGUI_ShowScoresLeaderboard()
	{
		SocialController.Instance.ShowScoresLeaderboard();
	}

	public void NGUI_Sound(bool toggle)
	{
		AudioListener.volume = toggle ? 1f : 0f;
		
		PlayerData.SetIsSound(toggle);
	}

	public void NGUI_Joystick(bool toggle)
	{
		PlayerData.SetIsJoystick(toggle);
	}

	public void NGUI_RateOrQuit()
	{
		exitBtnBinding.enabled = false;
		voteBtnBinding.enabled = true;

		// If rating was already handled, the app quits at once; otherwise the exit animation plays
		// while input stays blocked.
		bool isVote = PlayerData.GetIsVote();
		if (isVote)
		{
			Quit();
		}
		else
		{
			mainHitBlock.SetActive(true);

			playerView.GetMover().OnMainToExitComplete += ToExitComplete;
			playerView.GetMover().PlayMainToExit();
		}
	}

	public void NGUI_RateNow()
	{
		// Both rating choices set the vote flag so the next rate-or-quit quits directly.
		PlayerData.SetIsVote(true);
		Application.OpenURL(appURL);
	}

	public void NGUI_DontRate()
	{
		PlayerData.SetIsVote(true);
		Quit();
	}

	public void NGUI_Quit()
	{
		Quit();
	}

	private void Quit()
	{
		Application.Quit();
	}
	
	private void ToShopComplete()
	{
		playerView.GetMover().OnMainToShopComplete -= ToShopComplete;

		PlayerData.SetCurrentScene("Shop");
		Application.LoadLevel("Loading");
	}
	
	private void ToExitComplete()
	{
		playerView.GetMover().OnMainToExitComplete -= ToExitComplete;

		exitHitBlock.SetActive(false);
	}

	private void FromShopComplete()
	{
		playerView.GetMover().OnMainFromShopComplete -= FromShopComplete;

		var doors = FindObjectsOfType<Door>();
		foreach (var door in doors)
		{
			door.Close();
		}

		// Deactivate
		mainHitBlock.SetActive(false);
	}
}
