/*
 * Freezes game time by zeroing Time.timeScale and restores the saved scale on UnPause. Repeated
 * calls are ignored, so a second Pause cannot overwrite the saved scale with 0.
 */
using UnityEngine;

public class PauseController : MonoBehaviour 
{
	private bool isPause;

	private float savedTimeScale;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	}
	
	public void Pause()
	{
		if (isPause)
		{
			return;
		}

		isPause = true;
		savedTimeScale = Time.timeScale;
		Time.timeScale = 0;
	}
	
	public void UnPause()
	{
		if (!isPause)
		{
			return;
		}

		isPause = false;
		Time.timeScale = savedTimeScale;
	}

	public bool IsPause()
	{
		return isPause;
	}
}
