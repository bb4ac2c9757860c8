// Stand-in for Unity's AudioSource, AudioClip, AudioListener and ParticleSystem.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	/// <summary>Plays in real time: a clip sounds until its length has passed.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		[System.NonSerialized] float startedAt = float.NegativeInfinity;

		public bool isPlaying
		{
			get { return clip != null && Time.realtimeSinceStartup < startedAt + clip.length; }
		}

		public void Play()
		{
			startedAt = Time.realtimeSinceStartup;
		}

		public void Stop()
		{
			startedAt = float.NegativeInfinity;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	/// <summary>Its time runs on in scaled time while it plays.</summary>
	public class ParticleSystem : Component
	{
		public float time;

		[System.NonSerialized] bool playing;

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
			time = 0f;
		}

		public void Clear()
		{
		}

		public void Simulate(float t, bool withChildren, bool restart)
		{
			time = (restart ? 0f : time) + t;
		}

		internal void Tick(float deltaTime)
		{
			if (playing)
			{
				time += deltaTime;
			}
		}
	}
}
