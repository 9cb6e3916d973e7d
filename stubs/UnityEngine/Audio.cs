// Plain stand-in for the Unity engine: AudioClip and AudioSource hold what is played; nothing is
// heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;

		public void Play()
		{
		}

		public void Stop()
		{
		}
	}
}
