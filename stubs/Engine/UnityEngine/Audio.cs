// Stands in for the Unity engine: audio clips, sources and the listener (no sound is played).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }
		public float time { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; time = 0f; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
	public class AudioListener : Behaviour { }
}
