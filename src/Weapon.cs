/*
 * A firearm that keeps two counts: rounds loaded in the clip and rounds held in reserve. It hands
 * all timing to WeaponAnimator. Shot starts an animation; the animator then calls back with
 * OnHitFinish to deal damage, OnShotFinish to end the shot and reload automatically, and
 * OnReloadFinish to refill the clip. The target hit zone is stored when Shot is called and cleared
 * when the shot finishes.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
	#region PublicData

	public enum Type
	{
		Stuff,
		AK47,
		MP5,
		M9,
		M16,
		MK11
	}
	
	public Type type;
	
	public WeaponAnimator weaponAnimator;
	
	[System.Serializable()]
	public class Info
	{
		public enum ShotType
		{
			Single,
			Tripple,
			Multiple
		}
		
		public ShotType type;
		public int unlockCost = 10;
		public int upgradeCost = 100;
		public int bulletsInShot = 1;
		public int clipMax = 5;
		public int bulletsMax = 10;
		public float damage = 5.0f;
		public float range = 1000.0f;
		public float reloadSpeed = 1.1025f;
		public float shotSpeed = 2.0f;
	}
	
	public Info info = new Info();
	
	public Transform pivot;
	
	public event System.Action OnHideComplete;
	
	#endregion
	
	
	
	#region Properties
	
	/// <summary>
	/// bullets is the reserve outside the clip, and clipCount is what can be fired before a reload.
	/// </summary>
	public int bullets { get; private set; }
	public int clipCount { get; private set; }
	
	#endregion
	

	
	#region PrivateData
	
	private HitZone hitZone;
	
	#endregion

	

	#region UnityMethods
		
	void Awake()
	{
		bullets = 0;
		clipCount = 1;
	}

	void Start ()
	{
		if(weaponAnimator == null || pivot == null)
		{
			throw new System.Exception("Weapon: not all initialize!");
		}
		
		// Start replaces the Inspector values of info with the stats for the saved level, so
		// Inspector edits to info are overwritten here.
		int level = PlayerData.GetWeaponLevel(type);
		info = Leveling.GetWeaponInfo(type, level);		
		
		bullets = info.bulletsMax;
		// With bulletsMax 10 and clipMax 5, the clip starts at 5 and the reserve at 5.
		Charge();
		
		weaponAnimator.SetSpeeds(info.reloadSpeed, info.shotSpeed);
	}

	void Update ()
	{	

	}

	#endregion
	

	
	#region ClassMethods
	
	/// <summary>
	/// The weapon counts as empty only when both the reserve and the clip are exhausted.
	/// </summary>
	public bool IsEmpty()
	{
		return (bullets <= 0 && clipCount <= 0);
	}

	public void Shot(Collider obj, Vector3 hitPosition)
	{
		if(IsEmpty()) return;
		// A shot asked for while the animator is busy is dropped, so it must not take the target.
		if(weaponAnimator.IsBusy()) return;
		
		// If the collider has no HitZone, the zone from an earlier call is kept, and the shot
		// still plays.
		HitZone zone = obj.GetComponent<HitZone>();
		if (zone != null)
		{
			hitZone = zone;
		}
		

		switch (info.type) 
		{
			case Info.ShotType.Single:
				weaponAnimator.PlayShotSingle(hitPosition);
				break;
			case Info.ShotType.Tripple:
				weaponAnimator.PlayShotTripple(hitPosition);
				break;
			case Info.ShotType.Multiple:
				weaponAnimator.PlayShotMultiple(hitPosition);
				break;
		}
	}
	
	public void Reload()
	{
		weaponAnimator.PlayReload();
	}
	
	public void PlayShow()
	{
		weaponAnimator.PlayShow();
	}
	
	public void PlayHide()
	{
		weaponAnimator.PlayHide();
	}

	#endregion	

	
	
	#region CallBacks
		
	
	public void OnHitFinish(Vector3 hitPosition)
	{		
		// bulletsInShot is taken per hit event; a hit that finds too few rounds in the clip deals
		// no damage, the one that spends the last round still does.
		clipCount -= info.bulletsInShot;
		if(clipCount < 0)
		{
			clipCount = 0;
		}
		else
		{		
			if(hitZone != null)
			{
				if(info.range < Vector3.Distance(pivot.position, hitZone.transform.position))
				{
					return;
				}
				
				hitZone.Damage(hitPosition, info.damage);			
			}
		}	
				
	}
	
	public void OnShotFinish()
	{
		hitZone = null;
		
		// When the clip is dry and reserve remains, a reload starts. It is not blocked by IsBusy,
		// because the animator clears its shot flag before calling this method.
		if(clipCount <= 0)
		{		
			clipCount = 0;
			if(bullets > 0)
			{
				Reload();
			}
		}
	}
	
	public void OnReloadFinish()
	{
		// A reload on the Stuff type plays its animation but never refills the clip.
		if(type == Type.Stuff) return;
		Charge();
	}
	
	public void OnHideFinish()
	{
		if (OnHideComplete != null)
		{
			OnHideComplete();
		}
	}
	
	#endregion
	
	
	
	#region Helpers
	
	/// <summary>
	/// Refills the clip from the reserve. With reserve 12 and clipMax 5, the clip becomes 5 and the
	/// reserve 7; with reserve 3, the clip becomes 3 and the reserve 0.
	/// </summary>
	private void Charge()
	{
		if(bullets >= info.clipMax)
		{
			clipCount = info.clipMax;
			bullets -= info.clipMax;
		}
		else
		{
			clipCount = bullets;
			bullets = 0;
		}
	}
	
	#endregion

}
