/*
 * Drives a weapon's Animator and sounds, and reports back to the Weapon. Shot, reload and hide
 * each set a busy flag and fire an animator trigger. Update polls the animator until neither the
 * trigger nor any matching state is still active, then runs the finish callback. The hit, reload
 * sound and other TimeLine_ methods are called from animation events. Only one action runs at a
 * time, because each Play method except PlayShow returns early while IsBusy is true.
 */
using UnityEngine;

public class WeaponAnimator : MonoBehaviour
{

	#region PublicData

	
	public Weapon weapon;
	public ParticleSystem ShotEffect;
	public Animator animator;	
	public AudioSource shot;
	public AudioSource clipOut;
	public AudioSource clipIn;
	public AudioSource boltIn;
	
	public Vector3 hitRandom = Vector3.zero;

	#endregion
	
	

	#region PrivateData
	
	/// <summary>
	/// Only one of these flags is set at a time, because each Play method sets its flag only when
	/// none is set.
	/// </summary>
	private bool isShot = false;
	private bool isReload = false;
	private bool isHide = false; 
	
	
	private Vector3 hitPosition = Vector3.zero;
	
	private float reloadSpeed = 1.0f;
	private float shotSpeed = 1.0f;
	/// <summary>
	/// Holds the animator speed from before a shot or reload, so the finish callback can restore it
	/// after the speed was changed to shotSpeed or reloadSpeed.
	/// </summary>
	private float oldSpeed = 1.0f;
	
	#endregion



	#region UnityMethods
	
	void Start ()
	{
		if(weapon == null || ShotEffect == null || animator == null || shot == null || clipOut == null || clipIn == null || boltIn == null)
		{
			throw new System.Exception("WeaponAnimator: not all initialize!");
		}
	}

	void Update ()
	{


		// A shot counts as finished only when no shot trigger is still pending and the animator is
		// in none of the single, triple or multiple shot states, whichever kind was fired.
		if(isShot == true)
		{
			if(animator.GetBool("IsSingleShot") == false)
			{
				if(animator.GetCurrentAnimatorStateInfo(0).IsName("Single_Shot Start") == false)
				{
					if(animator.GetCurrentAnimatorStateInfo(0).IsName("Single_Shot") == false)
					{
						if(animator.GetBool("IsTripleShot") == false)
						{
							if(animator.GetCurrentAnimatorStateInfo(0).IsName("Triple_Shot Start") == false)
							{
								if(animator.GetCurrentAnimatorStateInfo(0).IsName("Triple_Shot") == false)
								{
									if(animator.GetBool("IsMultipleShot") == false)
									{
										if(animator.GetCurrentAnimatorStateInfo(0).IsName("Multiple_Shot Start") == false)
										{
											if(animator.GetCurrentAnimatorStateInfo(0).IsName("Multiple_Shot") == false)
											{
												TimeLine_OnShootFinish();
											}
										}									
									}
								}
							}
						}
					}
				}
			}
		}
		
		// The reload finishes once its trigger has been consumed and the animator has left both
		// reload states.
		if(isReload == true)
		{
			if(animator.GetBool("IsReload") == false)
			{
				if(animator.GetCurrentAnimatorStateInfo(0).IsName("Reload Start") == false)
				{
					if(animator.GetCurrentAnimatorStateInfo(0).IsName("Reload") == false)
					{
						TimeLine_OnReloadFinish();
					}
				}
			}
		}
		
		
		// Hide changes no speed, so its finish only clears the flag and notifies the weapon.
		if(isHide == true)
		{
			if(animator.GetBool("IsHide") == false)
			{
				if(animator.GetCurrentAnimatorStateInfo(0).IsName("Hide") == false)
				{
					Timeline_OnHideFinish();
				}
			}
		}

	}
	
	
	#endregion
	
	

	#region ClassMethods
	
	public void SetSpeeds(float reloadSpeed, float shotSpeed)
	{
		this.reloadSpeed = reloadSpeed;
		this.shotSpeed = shotSpeed;	
	}
	
	public bool IsBusy()
	{
		return (isShot == true || isReload == true || isHide == true);
	}
	
	public void PlayShotSingle(Vector3 hitPosition)
	{
		PlayShot(hitPosition, "IsSingleShot");
	}
	
	public void PlayShotTripple(Vector3 hitPosition)
	{
		PlayShot(hitPosition, "IsTripleShot");
	}
	
	public void PlayShotMultiple(Vector3 hitPosition)
	{
		PlayShot(hitPosition, "IsMultipleShot");
	}
		
	
	private void PlayShot(Vector3 hitPosition, string shotType)
	{
		if(IsBusy()) return;		
			
		this.hitPosition = hitPosition;
		
		isShot = true;
		animator.SetTrigger(shotType);
		// The speed is saved before it is changed, so the finish callback can put it back.
		oldSpeed = animator.speed;
		animator.speed = shotSpeed;		
	}
	
	public void PlayReload()
	{
		if(IsBusy()) return;
		
		isReload = true;
		animator.SetTrigger("IsReload");
		oldSpeed = animator.speed;
		animator.speed = reloadSpeed;
	}
	
	/// <summary>
	/// Show skips the busy check and plays the state directly, so it cuts off whatever is running
	/// without clearing any flag.
	/// </summary>
	public void PlayShow()
	{
		animator.Play("Show");
	}
	
	public void PlayHide()
	{
		if(IsBusy()) return;
		
		isHide = true;
		animator.SetTrigger("IsHide");
	}
		
	
	#endregion
	
	

	#region TimeLineCallBacks
	
	public void TimeLine_OnHitFinish()
	{
		ShotEffect.Clear();
		ShotEffect.Play();
		
		shot.Play();
		
		// Each hit shifts the stored position by a random offset within plus or minus hitRandom on
		// each axis. With hitRandom (0.1, 0, 0), x moves by up to 0.1. The offsets build up over
		// the hits of a multiple shot until the finish resets the position.
		hitPosition += new Vector3(
			Random.Range(-hitRandom.x, +hitRandom.x),
			Random.Range(-hitRandom.y, +hitRandom.y),
			Random.Range(-hitRandom.z, +hitRandom.z)
			);
		
		weapon.OnHitFinish(hitPosition);
	}
	
	public void Timeline_OnHideFinish()
	{
		isHide = false;
		weapon.OnHideFinish();
		
	}
	
	public void TimeLine_OnShootFinish()
	{
		// The flag is cleared before calling the weapon, so the reload that OnShotFinish may start
		// is not refused as busy.
		isShot = false;				
		hitPosition = Vector3.zero;

		animator.speed = oldSpeed;
		
		weapon.OnShotFinish();
	}
	
	
	public void TimeLine_OnReloadFinish()
	{
		isReload = false;		
		// This restores the speed saved in PlayReload; the saved value is shared with shots, so
		// the last action to start decides what is restored.
		animator.speed = oldSpeed;
		
		weapon.OnReloadFinish();
	}
	
	public void Timeline_ReloadClipOut()
	{
		clipOut.Play();
	}
	
	public void Timeline_ReloadClipIn()
	{
		clipIn.Play();
	}
	
	public void Timeline_ReloadBoltIn()
	{
		boltIn.Play();
	}

	#endregion
}
