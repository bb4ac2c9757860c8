/*
 * A pickup that heals the scene's Player by an amount looked up from its Level, spawns an effect
 * at its position and then destroys itself.
 */
using System;
using UnityEngine;

public class HPItem : Item
{
	public GameObject EffectPrefab;
	public Info info;

	private Player _player;

	void Start()
	{
		if (EffectPrefab == null)
		{
			throw new Exception("HPItem: not all initialize!");
		}
		_player = FindObjectOfType<Player>();
		if (_player == null)
		{
			throw new Exception("HPItem: player not found on scene!");
		}
		// Level must be set before Start runs, since the heal amount is read from it here.
		info = Leveling.GetHPItemInfo(Level);
	}
	
	void Update()
	{
		
	}

	public override void Apply()
	{
		_player.AddHP(info.hp);
		Instantiate(EffectPrefab, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
	
	[Serializable]
	public class Info
	{
		public float hp = 10;
	}
}
