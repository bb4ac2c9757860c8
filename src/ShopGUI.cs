/*
 * Runs the shop scene around PlayerView's mover transitions. Start opens the doors and plays
 * shop-to-idle, and when that completes the doors close and shopHitBlock clears. Upgrade and
 * unlock buttons spend PlayerData money at Leveling prices and switch to the real-money panel when
 * money is short, while completed store purchases add money or a player level. Every transition
 * handler removes itself from the mover when it runs.
 */
using UnityEngine;
using System;

public class ShopGUI : MonoBehaviour
{
	public GameObject needMoreMoneyPanel;
	public AudioSource upgrade;
	public AudioSource unlock;
	public UILabel currentMoney;
	public UILabel currentLevel;
	public GameObject shopHitBlock;
	public GameObject buyRealHitBlock;
	public UIKeyBinding toMainBtnBinding;
	public UIKeyBinding backBtnBinding;

	PlayerView playerView;

	void Start ()
	{
		if(needMoreMoneyPanel == null ||
			currentMoney == null ||
			currentLevel == null ||
			shopHitBlock == null ||
			buyRealHitBlock == null ||
			toMainBtnBinding == null ||
			upgrade == null ||
			unlock == null ||
			backBtnBinding == null)
		{
			throw new Exception("ShopGUI: not all initialize!");
		}

		playerView = FindObjectOfType<PlayerView>();
		if(playerView == null)
		{
			throw new Exception("ShopGUI: playerView not found on scene!");
		}

		// Unsubscribed in OnDestroy, so purchase events stop reaching this object after it is
		// destroyed.
		UnibillController.Instance.OnBuyComplete += UnibillController_OnBuyComplete;

		// The label shows the stage plus one; for example, stage 0 shows as 1.
		currentLevel.text = (PlayerData.GetCurrentStage() + 1).ToString();
		PlayerData.inMain = false;

		Door[] doors = FindObjectsOfType<Door>();
		foreach(Door d in doors)
		{
			d.OpenOut();
		}
		playerView.GetMover().OnShopToIdleComplete += ToIdleComplete;
		playerView.GetMover().PlayShopToIdle();
	}
	
	void OnDestroy()
	{
		UnibillController.Instance.OnBuyComplete -= UnibillController_OnBuyComplete;
	}

	void Update ()
	{
		// Money is re-read every frame, so the label follows changes made through any path.
		currentMoney.text = PlayerData.GetCurrentMoney().ToString();
	}

	public void NGUI_WeaponUpgrade(Weapon.Type type)
	{
		int wlevel = PlayerData.GetWeaponLevel(type);
		Weapon.Info wInfo = Leveling.GetWeaponInfo(type, wlevel);

		int weaponUpgradeCost = wInfo.upgradeCost;
		int money = PlayerData.GetCurrentMoney();

		// The cost comes from the current level. For example, an M9 at level 0 costs 100; with 250
		// money the player is left with 150 and reaches level 1, whose next upgrade costs 155.
		if(weaponUpgradeCost > money)
		{
			NGUI_ShowBuyReal();
			return;
		}

		PlayerData.SetCurrentMoney(money - weaponUpgradeCost);
		wlevel = wlevel + 1;
		PlayerData.SetWeaponLevel(type, wlevel);
		upgrade.Play();
	}

	public void NGUI_WeaponUnlock(Weapon.Type type)
	{
		int wlevel = PlayerData.GetWeaponLevel(type);
		Weapon.Info wInfo = Leveling.GetWeaponInfo(type, wlevel);
		
		int weaponUnlockCost = wInfo.unlockCost;
		int money = PlayerData.GetCurrentMoney();
		
		if(weaponUnlockCost > money)
		{
			NGUI_ShowBuyReal();
			return;
		}

		PlayerData.SetCurrentMoney(money - weaponUnlockCost);
		// A successful unlock also equips the weapon right away.
		PlayerData.SetIsWeaponUnlock(type, true);
		unlock.Play();
		WeaponUse(type);
	}

	public void NGUI_WeaponUse(Weapon.Type type)
	{
		WeaponUse(type);
	}

	void WeaponUse(Weapon.Type type)
	{
		PlayerData.SetCurrentWeaponType(type);
	}

	public void NGUI_ShowBuyReal()
	{
		// Swaps which key binding is active while the purchase panel is open; HideBuyReal swaps
		// them back.
		toMainBtnBinding.enabled = false;
		backBtnBinding.enabled = true;
		// Blocks the shop side at once and unblocks the purchase side only when the move ends;
		// HideBuyReal mirrors this in the other direction.
		shopHitBlock.SetActive(true);
		playerView.GetMover().OnShopToBuyRealComplete += ToBuyRealComplete;
		playerView.GetMover().PlayShopToBuyReal();
	}

	public void NGUI_HideBuyReal()
	{
		toMainBtnBinding.enabled = true;
		backBtnBinding.enabled = false;
		buyRealHitBlock.SetActive(true);
		playerView.GetMover().OnShopFromBuyRealComplete += FromBuyRealComplete;
		playerView.GetMover().PlayShopFromBuyReal();
	}

	public void NGUI_BuyReal(UnibillController.ItemId itemId)
	{
		UnibillController.Instance.BuyItem(itemId);
	}

	void ToBuyRealComplete()
	{
		// Removing the handler keeps repeated openings from stacking extra calls.
		playerView.GetMover().OnShopToBuyRealComplete -= ToBuyRealComplete;
		buyRealHitBlock.SetActive(false);
	}

	void FromBuyRealComplete()
	{
		playerView.GetMover().OnShopFromBuyRealComplete -= FromBuyRealComplete;
		shopHitBlock.SetActive(false);
	}

	void UnibillController_OnBuyComplete (UnibillController.ItemId itemId)
	{
		SocialController.Instance.UnlockGenerousAchivement();
		
		switch(itemId)
		{
		case UnibillController.ItemId.Item1:
			GoogleAnalyticsController.Instance.LogBuyItem1();
			break;
			
		case UnibillController.ItemId.Item2:
			GoogleAnalyticsController.Instance.LogBuyItem2();
			break;
			
		case UnibillController.ItemId.Item3:
			GoogleAnalyticsController.Instance.LogBuyItem3();
			break;
			
		case UnibillController.ItemId.Item4:
			GoogleAnalyticsController.Instance.LogBuyItem4();
			break;
		}
		
		// Item4 buys one player level. Every other item adds its amount as money, and
		// Convert.ToInt32 rounds a fractional decimal to the nearest integer.
		if(itemId == UnibillController.ItemId.Item4)
		{
			int lvl = PlayerData.GetPlayerLevel();
			lvl = lvl + 1;
			PlayerData.SetPlayerLevel(lvl);
		}
		else
		{
			decimal itemAmount = UnibillController.Instance.GetItemAmount(itemId);
			int currentMoney = PlayerData.GetCurrentMoney();
			PlayerData.SetCurrentMoney(currentMoney + Convert.ToInt32(itemAmount));
		}
	}

	public void NGUI_HideNeedMoreMoney()
	{
		needMoreMoneyPanel.SetActive(false);
	}

	public void NGUI_NeedMoreMoneyBuy()
	{
		needMoreMoneyPanel.SetActive(false);
		NGUI_ShowBuyReal();
	}

	public void NGUI_StartGame()
	{
		playerView.GetMover().OnShopToPlayComplete += ToPlayComplete;
		playerView.GetMover().PlayShopToPlay();
	}

	void ToPlayComplete()
	{
		playerView.GetMover().OnShopToPlayComplete -= ToPlayComplete;

		PlayerData.SetCurrentScene("Game");
		Application.LoadLevel("Loading");
	}

	public void NGUI_LeaveGame()
	{
		playerView.GetMover().OnShopToMainComplete += ToMainComplete;
		playerView.GetMover().PlayShopToMain();
	}

	void ToMainComplete()
	{
		playerView.GetMover().OnShopToMainComplete -= ToMainComplete;

		PlayerData.SetCurrentScene("Main");
		Application.LoadLevel("Loading");
	}

	void ToIdleComplete()
	{
		playerView.GetMover().OnShopToIdleComplete -= ToIdleComplete;

		// The doors opened in Start close once the move into the shop has finished.
		Door[] doors = FindObjectsOfType<Door>();
		foreach(Door d in doors)
		{
			d.Close();
		}
		
		shopHitBlock.SetActive(false);
	}
}
