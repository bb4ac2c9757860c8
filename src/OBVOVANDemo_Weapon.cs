/*
 * Spawns bullets at the muzzle, launching them forward at 100 units per second, throttled by time
 * accumulated across Shooting calls.
 */
using UnityEngine;

public class OBVOVANDemo_Weapon : MonoBehaviour 
{
	public GameObject MyBullet;
	public Transform Muzzle;

	private float ReadyTime;

	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void Shooting()
	{
		// Only counts time on frames Shooting is called.
		ReadyTime += Time.deltaTime;
		if(ReadyTime > 0.15f)
		{
			GameObject LBullet = (GameObject)GameObject.Instantiate(MyBullet, Muzzle.position ,Muzzle.rotation);
			LBullet.rigidbody.velocity = Muzzle.transform.TransformDirection(Vector3.forward * 100);
			ReadyTime = 0;
		}
	}
}
