/*
 * Runs one wave of enemies on a map. At start it culls the placed enemies down to a stage-defined
 * percentage and adds the survivors to the level's enemy count. Run then wakes the remaining
 * enemies nearest first at short intervals. Once every enemy is destroyed or dead, it waits
 * nextTime seconds and asks the Map to move on. Update checks nothing until Run has been called.
 */
using System;
using UnityEngine;
using System.Collections;
using Random = System.Random;
using System.Collections.Generic;
using System.Linq;

public class EnemyStack : MonoBehaviour
{
	public Map Map;
	public Enemy[] Enemies = new Enemy[0];
	public float nextTime = .5f;
	public Info info;

	/// <summary>
	/// Guards the all-dead branch so the Next coroutine, and with it Map.MoveNext, starts only once
	/// per stack.
	/// </summary>
	private bool _once = true;
	private bool isRun;

	void Start()
	{
		if (Map == null)
		{
			throw new Exception("EnemyStack: not all initialize!");
		}

		var stage = PlayerData.GetCurrentStage();
		info = Leveling.GetEnemyStackInfo(stage);
		var destroyed = 0;
		if (Enemies.Length > 0)
		{
			// Shuffling first makes the set of enemies removed by the cull below random.
			Shuffle(Enemies);
			var percentPerEnemy = 100f / Enemies.Length;
			// Example: 4 enemies at 50% gives 25 per enemy and residue 50, which goes to 25 and 0
			// (two destroyed) and then -25 (stop), so 2 are kept. At 100% nothing is destroyed,
			// and the floor of 1 keeps the residue below 100.
			var residue = (100 - Mathf.Max(1f, info.enemyCountPercent));
			foreach (var enemy in Enemies)
			{
				residue -= percentPerEnemy;
				if (residue < 0)
				{
					break;
				}
				Destroy(enemy.gameObject);
				destroyed++;
			}
		}
		// Destroy takes effect at the frame's end, so the destroyed enemies are taken off by count
		// and only the kept ones are added to the level total.
		PlayerData.enemyCount += Enemies.Length - destroyed;
	}

	void Update()
	{
		if (!isRun)
		{
			return;
		}
		// A destroyed enemy compares equal to null, so culled enemies count as dead here.
		var isAllEnemyDead = Enemies.All(enemy => enemy == null || enemy.isDead);
		if (isAllEnemyDead && _once)
		{
			_once = false;
			StartCoroutine(Next());
		}
	}

	IEnumerator Next()
	{
		var currentTime = nextTime;
		while (currentTime > 0)
		{
			currentTime -= Time.deltaTime;
			yield return null;
		}

		Map.MoveNext();
	}

	public void Run()
	{
		isRun = true;
		if (this == null)
		{
			return;
		}
		StartCoroutine(RunWaited());
	}

	IEnumerator RunWaited()
	{
		// Sorts ascending by GetDistance so nearer enemies start first; a null on either side
		// compares as equal.
		Array.Sort(Enemies, (e1, e2) =>
		{
			if (e1 == null || e2 == null)
			{
				return 0;
			}
			var d1 = e1.GetDistance();
			var d2 = e2.GetDistance();
			if (d1 < d2)
			{
				return -1;
			}
			if (d1 > d2)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		});

		foreach (var enemy in Enemies)
		{
			if (enemy == null)
			{
				continue;
			}
			enemy.Run();
			yield return new WaitForSeconds(.1f);
		}
	}

	static void Shuffle(IList<Enemy> list)
	{
		// Fisher-Yates shuffle: each step swaps position n with a random index from 0 to n.
		Random rnd = new Random();
		var n = list.Count;
		while (n > 1)
		{
			n--;
			var k = rnd.Next(n + 1);
			var value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}
	
	[Serializable]
	public class Info
	{
		[Range(1, 100)]
		public float enemyCountPercent = 100;
	}
}
