/*
 * Base for pickups with a Level; the default Apply does nothing.
 */
using UnityEngine;

public class Item : MonoBehaviour
{

	public int Level { get; set; }
	
	public virtual void Apply()
	{
		
	}
}
