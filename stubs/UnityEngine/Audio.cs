// Stand-in for the engine's audio: nothing is heard. A source remembers the last clip it played.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip lastPlayedClip { get; private set; }

		public void PlayOneShot(AudioClip clip)
		{
			lastPlayedClip = clip;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1.0f;
	}
}
