/*
 * Passes hits on this zone to its Enemy with damage scaled by zoneHitRate; for example, a rate of
 * 2 turns 10 into 20.
 */
using System;
using UnityEngine;

public class EnemyHitZone : HitZone 
{
	public Enemy enemy;
	
	public float zoneHitRate = 1;

	void Start ()
	{
		if(enemy == null)
		{
			throw new System.Exception("EnemyHitZone: not all initialize!");
		}
	}
	
	void Update ()
	{
	
	}
	
	public override void Damage (Vector3 hitPosition, float dmg)
	{
		enemy.Damage(dmg * zoneHitRate, hitPosition);
	}
}
