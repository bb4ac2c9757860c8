using UnityEngine;

public class OBVOVANDemo_BulletDestroyer : MonoBehaviour 
{
	private float LIfeTime;
	
	// Update is called once per frame
	void Update () 
	{
		LIfeTime += Time.deltaTime;
		// Destroys the bullet after 1.2 seconds of accumulated frame time.
		if(LIfeTime > 1.2f) Destroy(this.gameObject);
	}
}
