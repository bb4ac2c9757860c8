/*
 * Runs one zombie. Awake spawns the matching ZombieController as a child, and Start wires its
 * animation events and the EnemyWalker, then loads stage stats. Run walks toward the player; once
 * it arrives, Update triggers an attack every cooldown, and each finished attack damages the
 * player. Hits pause walking until the hit reaction ends; at zero hp the enemy dies, may drop an
 * item and is destroyed after its death animation.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(EnemyWalker))]
public class Enemy : MonoBehaviour
{
	public ZombieController[] ZombieControllerPrefabs = new ZombieController[0];
	public ZombieController.Type type;

	private Player player;
	
	public Item[] ItemPrefabs = new Item[0];
	public Vector3 itemOffset = Vector3.zero;

	[Serializable]
	public class Info
	{
		public float hp = 10;
		public float damage = 5;
		public float hitCoolDownTime = 1;
		public float walkSpeed = 1;
		
		[Range(0,1)]
		public float itemChanse = 0.25f;
	}
	public Info info;

	private float hp = 10;
	private ZombieController _currentZombieController;
	private float currentHitCoolDownTime;
	private bool _isWalkFinish;

	public bool isDead
	{
		get;
		private set;
	}

	private EnemyWalker walker;

	private int _level;

	void Awake()
	{
		walker = GetComponent<EnemyWalker>();
		
		// Every prefab whose type equals this enemy's type is instantiated under the enemy with a
		// zeroed local transform, so the model sits on it.
		foreach(ZombieController prefab in ZombieControllerPrefabs)
		{
			if(prefab.type == type)
			{
				_currentZombieController = Instantiate(prefab) as ZombieController;
				_currentZombieController.transform.parent = transform;
				_currentZombieController.transform.localPosition = Vector3.zero;
				_currentZombieController.transform.localRotation = Quaternion.identity;
			}
		}
		
		if(_currentZombieController == null)
		{
			throw new System.Exception("Enemy: not all initialize!");
		}
	}

	void Start()
	{
		if(ItemPrefabs.Length == 0)
		{
			throw new System.Exception("Enemy: not all initialize!");
		}
		
		player = FindObjectOfType<Player>();
		if(player == null)
		{
			throw new System.Exception("Enemy: player not found on scene!");
		}

		walker.OnMoveComplete += OnMoveComplete;
		
		_currentZombieController.OnAttackComplete += OnAttackFinish;
		_currentZombieController.OnDamageComplete += OnDamageFinish;
		_currentZombieController.OnDeathComplete += OnDeathFinish;
		_currentZombieController.OnDamage += OnDamage;

		_level = PlayerData.GetCurrentStage();

		// Overwrites the Inspector Info, and only hp and damage scale with the stage. For example,
		// a Civil at stage 2 gets 100 + 100*0.1*2 = 120 hp, while the other fields keep Info's
		// defaults.
		info = Leveling.GetEnemyInfo(type,_level);

		hp = info.hp;
		walker.speed = info.walkSpeed;
		// Starting the timer full makes the first attack fire on the first Update after arrival
		// rather than one cooldown later.
		currentHitCoolDownTime = info.hitCoolDownTime;
	}

	void Update()
	{
		if(isDead)
		{
			return;
		}

		if(!_isWalkFinish)
		{
			return;
		}
		
		currentHitCoolDownTime += Time.deltaTime;
		
		if(currentHitCoolDownTime >= info.hitCoolDownTime)
		{
			currentHitCoolDownTime = 0;
			_currentZombieController.PlayAttack();
		}
	}
	
	public void Damage(float dmg, Vector3 hitPosition)
	{
		if(isDead)
		{
			return;
		}

		hp -= dmg;

		if(!_isWalkFinish)
		{
			walker.Stop();
		}

		if(hp > 0)
		{
			_currentZombieController.PlayDamage(hitPosition);
		}
		else
		{
			isDead = true;
			PlayerData.killedEnemyCount++;
			_currentZombieController.PlayDeath(hitPosition);
			walker.Deactivate();

			// Spawn item
			if(info.itemChanse >= UnityEngine.Random.Range(0,1.0f))
			{
				// The integer overload of Random.Range excludes its upper bound, so the index
				// stays inside ItemPrefabs.
				Item itemPrefab = ItemPrefabs[UnityEngine.Random.Range(0, ItemPrefabs.Length)];
				Item itemInstance = Instantiate(itemPrefab, transform.position + itemOffset, Quaternion.identity) as Item;
				itemInstance.Level = _level;
			}
		}
	}
	
	public void Run()
	{
		if(isDead)
		{
			return;
		}

		_isWalkFinish = false;
		walker.Run(player.transform);
		_currentZombieController.PlayWalk();
	}

	public float GetDistance()
	{
		if(player == null)
		{
			return float.MaxValue;
		}

		return Vector3.Distance(transform.position, player.transform.position);
	}

	void OnDamage(float damage, Vector3 hitPosition)
	{
		Damage(damage, hitPosition);
	}
	
	void OnDamageFinish()
	{
		if(isDead)
		{
			return;
		}

		if(!_isWalkFinish)
		{
			walker.Resume();
			_currentZombieController.PlayWalk();
		}
	}
	
	void OnAttackFinish()
	{
		if(isDead)
		{
			return;
		}

		player.Damage(info.damage);
	}
	
	void OnDeathFinish()
	{
		Destroy(gameObject);
	}
	
	void OnMoveComplete()
	{
		// Unsubscribing makes the arrival handling run only once.
		walker.OnMoveComplete -= OnMoveComplete;
		
		walker.Deactivate();
		
		_isWalkFinish = true;
		
		if(isDead)
		{
			return;
		}
		
		_currentZombieController.PlayIdle();
	}
}
