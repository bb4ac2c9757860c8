/*
 * Holds the player's health and weapons and copies the PlayerView's position and rotation every
 * frame. Start hides all weapons, picks the Stuff weapon as the fallback and loads max hp from the
 * player level. When the current weapon reports empty, it is hidden and Stuff is shown in its
 * place. Damage sets isDead once hp reaches zero, and GameLogic polls that flag to end the level.
 */
using System;
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{
	public Camera Camera;
	public GameBGMusic gameMusic;
	public GameObject HitEffectPrefab;
	public ParticleSystem DeathEffect;
	public Weapon[] weapons = new Weapon[0];
	public float hp { get; private set; }
	public Info info;
	public bool isDead { get; private set; }

	private Weapon currentWeapon;
	private PlayerView playerView;

	void Start()
	{
		if (Camera == null || gameMusic == null || HitEffectPrefab == null || DeathEffect == null)
		{
			throw new Exception("Player: not all initialize!");
		}
		playerView = FindObjectOfType<PlayerView>();
		if (playerView == null)
		{
			throw new Exception("GameLogic: player not found on scene!");
		}

		foreach (var weapon in weapons)
		{
			weapon.gameObject.SetActive(false);
		}

		foreach (var weapon in weapons)
		{
			if (weapon.type == Weapon.Type.Stuff)
			{
				currentWeapon = weapon;
				break;
			}
		}
		if (currentWeapon == null)
		{
			throw new Exception("Player: not all initialize!");
		}

		var level = PlayerData.GetPlayerLevel();
		info = Leveling.GetPlayerInfo(level);
		hp = info.hp;
	}
	
	void Update()
	{
		transform.position = playerView.transform.position;
		transform.rotation = playerView.transform.rotation;
		if (isDead)
		{
			return;
		}
		
		TryUseMelee();
	}

	public void ShowWeapon(Weapon.Type type)
	{
		// The coroutine captures the weapon shown before the switch and hides it 0.01 s later only
		// if a different weapon was chosen, so showing the same type keeps it visible.
		StartCoroutine(DeactivateWeaponDelayed());
		
		foreach (var weapon in weapons)
		{
			if (weapon.type == type)
			{
				currentWeapon = weapon;
				break;
			}
		}
		// If no weapon has the requested type, the previous currentWeapon is shown again.
		currentWeapon.gameObject.SetActive(true);
		currentWeapon.PlayShow();
	}

	IEnumerator DeactivateWeaponDelayed()
	{
		var lastWeapon = currentWeapon;
		yield return new WaitForSeconds(.01f);
		if (lastWeapon != currentWeapon)
		{
			lastWeapon.gameObject.SetActive(false);
		}
	}

	public void HideWeapon()
	{
		currentWeapon.gameObject.SetActive(false);
	}

	public Weapon GetCurrentWeapon()
	{
		return currentWeapon;
	}

	void TryUseMelee()
	{
		if (currentWeapon.IsEmpty())
		{
			// Removing before adding keeps a single subscription, even though this runs on every
			// frame while the weapon stays empty.
			currentWeapon.OnHideComplete -= OnHideComplete_TryUseMelee;
			currentWeapon.OnHideComplete += OnHideComplete_TryUseMelee;
			currentWeapon.PlayHide();
		}
	}

	public void AddHP(float addHP)
	{
		hp += addHP;
		// Clamped to the max from info; e.g. 95 + 10 with a max of 100 gives 100.
		if (hp > info.hp)
		{
			hp = info.hp;
		}
	}

	public void Damage(float dmg)
	{
		if (isDead)
		{
			return;
		}
		hp -= dmg;
		// While hp stays positive, a hit effect is attached at the player's origin; at zero or
		// below, hp is clamped to 0 and the death effect plays.
		if (hp > 0)
		{
			var effect = (GameObject) Instantiate(HitEffectPrefab);
			effect.transform.parent = transform;
			effect.transform.localPosition = Vector3.zero;
			effect.transform.localRotation = Quaternion.identity;
		}
		else
		{
			hp = 0;
			DeathEffect.Clear();
			DeathEffect.Play();
			isDead = true;
		}
	}

	public void Shot(Collider obj, Vector3 hitPosition)
	{
		currentWeapon.Shot(obj, hitPosition);
	}

	void OnHideComplete_TryUseMelee()
	{
		// Unsubscribes from the empty weapon before switching back to Stuff.
		currentWeapon.OnHideComplete -= OnHideComplete_TryUseMelee;

		ShowWeapon(Weapon.Type.Stuff);
	}
	
	[Serializable]
	public class Info
	{
		public float hp = 100;
	}
}
