/*
 * Plays random clips back to back on the required AudioSource: PlayNew picks and plays a clip,
 * then starts the PlayNext countdown, which calls PlayNew once the clip's length has elapsed. Stop
 * ends both.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class GameBGMusic : MonoBehaviour 
{
    public AudioClip[] audioClips = new AudioClip[0];	//ready to play audio clips
	public bool isPlayeOnStart;							//is play on start

	private AudioSource audioSource;	//audio source for play audio

	private void Awake()
	{
		audioSource = GetComponent<AudioSource>();
	}

	// Use this for initialization
	private void Start () {
        
        // Only the first entry is checked for null.
        if (audioClips.Length <= 0 || audioClips[0] == null)
        {
            throw new System.Exception("GameBGMusic: not all initialize!");
        }

		if (isPlayeOnStart)
		{
			Play();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Play()
	{
		if (audioSource.isPlaying)
		{
			return;
		}
		PlayNew();
	}

    private void PlayNew()
    {
        // Keeps a single countdown chain running.
        StopCoroutine("PlayNext");
        // Integer Range excludes the upper bound, so any index can be chosen, including the one
        // just played.
        AudioClip clip = audioClips[Random.Range(0, audioClips.Length)];
        audioSource.clip = clip;
        audioSource.Play();

		StartCoroutine("PlayNext", clip.length);
    }

    private IEnumerator PlayNext(float length)
    {
        float currentTime = length;
        float lastTime = Time.realtimeSinceStartup;

        while (currentTime > 0)
        {
            // Real time ignores Time.timeScale, so the countdown continues when the game is slowed
            // or paused.
            float deltaTime = Time.realtimeSinceStartup - lastTime;
            currentTime -= deltaTime;
            lastTime = Time.realtimeSinceStartup;
            yield return null;
        }

        PlayNew();
    }

	public void Stop()
	{
		CancelInvoke();
		StopCoroutine("PlayNext");
		audioSource.Stop();
	}
}
