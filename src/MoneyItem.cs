/*
 * A pickup that adds a Level-dependent amount to PlayerData.moneyBonus, which GameLogic pays out
 * only on a win, then spawns an effect and destroys itself.
 */
using System;
using UnityEngine;

public class MoneyItem : Item
{
	public GameObject EffectPrefab;
	public Info info;

	void Start()
	{
		if (EffectPrefab == null)
		{
			throw new Exception("MoneyItem: not all initialize!");
		}
		info = Leveling.GetMoneyItemInfo(Level);
	}
	
	void Update()
	{
		
	}

	public override void Apply()
	{
		PlayerData.moneyBonus += info.money;
		Instantiate(EffectPrefab, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
	
	[Serializable]
	public class Info
	{
		public int money = 10;
	}
}
