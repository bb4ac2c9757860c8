/*
 * Each frame shows the player's health at the stored level and at the next level, both from
 * Leveling.GetPlayerInfo, so the box reflects an upgrade immediately.
 */
using System;
using UnityEngine;

public class HPBox : MonoBehaviour 
{
	public UILabel currentHP;
	public UILabel upgradeHP;
	
	void Start()
	{
		if (currentHP == null || upgradeHP == null)
		{
			throw new Exception("HPBox: not all initialize!");
		}
	}
	
	void Update () 
	{
		int level = PlayerData.GetPlayerLevel();
		Player.Info info = Leveling.GetPlayerInfo(level);
		currentHP.text = info.hp.ToString();

		level++;
		Player.Info upgradeInfo = Leveling.GetPlayerInfo(level);
		upgradeHP.text = upgradeInfo.hp.ToString();
	}
}
