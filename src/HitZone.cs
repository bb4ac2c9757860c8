/*
 * Base for hit-receiving components; the default Damage ignores the hit.
 */
using UnityEngine;

public class HitZone : MonoBehaviour
{
	public virtual void Damage(Vector3 hitPosition, float dmg)
	{
	}
}
