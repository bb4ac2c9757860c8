/*
 * A hit zone on part of a zombie that scales the damage it receives and passes it to its
 * ZombieController. It can also replay a particle effect on each hit.
 */
using UnityEngine;

public class ZombieHitZone : HitZone
{

	public ZombieController Zombie;
	public ParticleSystem effect;	
	public bool showEffect = false;
	
	/// <summary>
	/// This multiplier scales each hit, so a 5 damage shot with a rate of 2 reports 10.
	/// </summary>
	public float zoneHitRate = 1.0f;

	
	#region UnityEvents
	
	void Start ()
	{
		if(Zombie == null || effect == null)
		{
			throw new System.Exception("ZombieHitZone: not all initialize!");
		}
	}
	
	void Update ()
	{
	
	}
	
	#endregion
	
	public override void Damage(Vector3 hitPosition, float dmg)
	{
		// The argument order changes here: HitZone takes the position first, while
		// ZombieController takes the damage first.
		Zombie.Damage(dmg * zoneHitRate, hitPosition);
		
		if(showEffect)
		{
			effect.Clear();
			effect.Play();		
		}		
	}
	
}
