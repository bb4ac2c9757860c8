/*
 * Controls a level's flow. Awake resets the shared PlayerData counters and activates the Map
 * matching the saved map type. Run starts that map's current enemy stack, and MovePlayerTo walks
 * the player to the next stack and restarts the map when the move completes. The level ends when
 * the player dies or the map runs out of stacks; both endings pay money into PlayerData and show
 * the result through GameGui, and isFinish stops Update from reporting defeat again.
 */
using System;
using UnityEngine;
using System.Collections;

public class GameLogic : MonoBehaviour
{
	public GameGUI GameGui;
	public AudioSource defeat;
	public AudioSource win;
	public Map[] Maps = new Map[0];
	public float timeBeforeFinish = 2;
	public Info info;
	public Player player;

	private Map currentMap;
	private bool isFinish;
	private PlayerView playerView;

	void Awake()
	{
		// Cleared in Awake so the counters are reset before any EnemyStack.Start adds its kept
		// enemies to enemyCount.
		PlayerData.killedEnemyCount = 0;
		PlayerData.enemyCount = 0;
		PlayerData.moneyBonus = 0;
 		
		var type = PlayerData.GetCurrentMapType();
		foreach (var map in Maps)
		{
			if (map.type == type)
			{
				currentMap = map;
				break;
			}
		}
		if (currentMap == null)
		{
			throw new Exception("GameLogic: not all initialize!");
		}
		currentMap.gameObject.SetActive(true);
	}
	
	void Start()
	{
		if (GameGui == null || defeat == null || win == null || player == null)
		{
			throw new Exception("GameLogic: not all initialize!");
		}
		playerView = FindObjectOfType<PlayerView>();
		if (playerView == null)
		{
			throw new Exception("GameLogic: player not found on scene!");
		}

		var stage = PlayerData.GetCurrentStage();
		info = Leveling.GetGameInfo(stage);
	}

	void Update()
	{
		if (isFinish)
		{
			return;
		}
		if (player.isDead)
		{
			FinishDefeat();
		}
	}

	public void ShowPlayerWeapon()
	{
		var type = PlayerData.GetCurrentWeaponType();
		player.ShowWeapon(type);
	}

	public void HidePlayerWeapon()
	{
		player.HideWeapon();
	}

	public void Run()
	{
		currentMap.RunCurrentStack();
	}

	public void MovePlayerTo(Map.Type type, int currentStack)
	{
		// The handler removes itself in MoveToComplete, so each move restarts the map exactly
		// once.
		playerView.GetMover().OnGameMoveToComplete += MoveToComplete;
		playerView.GetMover().MoveTo(type, currentStack);
	}

	public void FinishDefeat()
	{
		isFinish = true;
		// Integer division, guarded against zero enemies. Example: bounty 100 over 7 enemies gives
		// 14 each, so 3 kills pay 42.
		var bountyPerEnemy = PlayerData.enemyCount == 0 ? 0 : (info.bounty / PlayerData.enemyCount);
		var currentMoney = bountyPerEnemy * PlayerData.killedEnemyCount;
		PlayerData.SetCurrentMoney(PlayerData.GetCurrentMoney() + currentMoney);
		GameGui.ShowDefeat(PlayerData.killedEnemyCount, currentMoney);
	}

	public void FinishWin()
	{
		isFinish = true;
		StartCoroutine(FinishWinDelayed());
	}

	IEnumerator FinishWinDelayed()
	{
		// Waits timeBeforeFinish seconds of frame time before paying out.
		var currentTime = timeBeforeFinish;
		while (currentTime > 0)
		{
			currentTime -= Time.deltaTime;
			yield return null;
		}

		// A win pays the full bounty plus the stage bonus plus money collected from items this
		// level.
		var bonus = info.bonus + PlayerData.moneyBonus;
		PlayerData.SetCurrentMoney(PlayerData.GetCurrentMoney() + info.bounty + bonus);
		GameGui.ShowWin(PlayerData.killedEnemyCount, info.bounty, bonus);
	}

	public Map.Type GetCurrentMapType()
	{
		return currentMap.type;
	}

	void MoveToComplete()
	{
		playerView.GetMover().OnGameMoveToComplete -= MoveToComplete;
		
		currentMap.RunCurrentStack();
	}
	
	[Serializable]
	public class Info
	{
		public int bounty = 100;
		public int bonus = 10;
	}
}
