/*
 * Wraps a ZombieAnimator for the rest of the game. Play methods forward to the animator. The
 * animator's attack, damage and death completion events are relayed through this object's own
 * events. Damage only raises OnDamage and plays nothing, so listeners decide on the damage or
 * death reaction.
 */
using UnityEngine;

public class ZombieController : MonoBehaviour
{
	public enum Type : int
	{
		Civil,
		Civil_Armed,
		Civil_Fat,
		Civil_Fat_Armed,
		Military,
		Military_Armed,
		Military_Fat,
		Military_Fat_Armed,
		Military_Medium,
		Military_Medium_Armed,
		Military_Heavy,
		Military_Heavy_Armed,
		Staff,
		Staff_Armed,
		Staff_Fat,
		Staff_Fat_Armed,
		Boss1,
		Boss2,
		Boss3
	}
	
	public Type type;
	
	
	
	public ZombieAnimator ZombieAnimator;
	
	
	
	#region Events
	
	public event System.Action OnAttackComplete;
	public event System.Action OnDamageComplete;
	public event System.Action OnDeathComplete;
	
	public event System.Action<float, Vector3> OnDamage;
	
	#endregion
	
	
	
	#region PrivateData
	
	/// <summary>
	/// DeathTime is the delay in seconds before PlayDeath raises OnDeathFinish on its own timer.
	/// </summary>
	public float DeathTime = 3f;
	
	#endregion
	
	
	#region UnityEvents
	
	void Start ()
	{
		if(ZombieAnimator == null)
		{
			throw new System.Exception("ZombieController: not all initialize!");
		}
		
		// These subscriptions are made in Start, so animator completions that happen before Start
		// are not relayed.
		ZombieAnimator.OnAttackComplete += OnAttackFinish;
		ZombieAnimator.OnDamageComplete += OnDamageFinish;
		ZombieAnimator.OnDeathComplete += OnDeathFinish;
	}

	void Update ()
	{

	}
	
	#endregion

	

	#region ClassMethods
	
	/// <summary>
	/// Damage only raises OnDamage with the damage amount and hit position. It changes no health
	/// and plays no animation.
	/// </summary>
	public void Damage(float damage, Vector3 hitPosition)
	{
		if(OnDamage != null)
		{
			OnDamage(damage, hitPosition);
		}
	}
	
	public void PlayIdle()
	{
		ZombieAnimator.Idle();
	}
	
	public void PlayWalk()
	{
		ZombieAnimator.Walk();
	}
		
	public void PlayAttack()
	{
		ZombieAnimator.Attack();
	}
	
	public void PlayDamage(Vector3 hitPosition)
	{
		ZombieAnimator.Damage(hitPosition);
	}
	
	public void PlayDeath(Vector3 hitPosition)
	{			
		ZombieAnimator.Death(hitPosition);
		
		// Invoke finds the method by its string name, so renaming OnDeathFinish silently stops
		// this timer. The animator's own death completion also raises OnDeathComplete through the
		// subscription made in Start.
		Invoke("OnDeathFinish", DeathTime);
	}
	
	
	#endregion
	
	
	#region CallBacks
	public void OnAttackFinish()
	{
		if(OnAttackComplete != null)
		{
			OnAttackComplete();
		}
	}
	
	public void OnDamageFinish()
	{
		if(OnDamageComplete != null)
		{
			OnDamageComplete();
		}
	}
	
	public void OnDeathFinish()
	{
		if(OnDeathComplete != null)
		{
			OnDeathComplete();
		}
	}	
	
	
	#endregion
}
