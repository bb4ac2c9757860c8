/*
 * Keeps objects alive across scene loads by uniqueId. A copy whose Start finds another
 * SingletParts with the same uniqueId destroys its own GameObject; otherwise the copy is kept
 * through scene loads.
 */
using UnityEngine;

public class SingletParts : MonoBehaviour
{
	public enum Id : int
	{
		PlayerView = 0,
		MainLobby = 1,
		ShopLobby = 2,
	}

	public SingletParts.Id uniqueId;

	void Start ()
	{
		SingletParts[] objs = FindObjectsOfType<SingletParts>();

		foreach(SingletParts o in objs)
		{
			if(o != this)
			{
				if(o.uniqueId == this.uniqueId)
				{
					Destroy(gameObject);
					return;
				}
			}
		}
		
		DontDestroyOnLoad(gameObject);
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
