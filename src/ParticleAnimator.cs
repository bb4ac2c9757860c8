/*
 * Keeps a particle system animating while the game is paused, stepping it by real elapsed time
 * whenever time scale is zero.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleAnimator : MonoBehaviour
{
	private float lastTime = 0f;
		
	private ParticleSystem particle;
	
	public bool isPlayOnPause = true;

		
	void Awake()
	{
		particle = GetComponent<ParticleSystem>();
	}
	
	
	void Start()
	{			
		lastTime = Time.realtimeSinceStartup;
	}

	
	void Update()
	{
		float t = Time.realtimeSinceStartup - lastTime;
		// Only a system already started (time above zero) is stepped, and lastTime is refreshed
		// every frame, so t is one frame's real delta, such as 0.016.
		if(isPlayOnPause && particle.time > 0.0f && Time.timeScale <= 0.0f)
		{				
			particle.Simulate(t, true, false);				
		}
		lastTime = Time.realtimeSinceStartup;
	}	
}
