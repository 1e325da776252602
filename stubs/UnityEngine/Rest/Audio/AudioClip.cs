// Stand-in for Unity's UnityEngine.AudioClip (not the real engine): a named length, no samples.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples { get; private set; }

		public int channels { get; private set; } = 1;

		public int frequency { get; private set; } = 44100;

		public float length => frequency > 0 ? (float)samples / frequency : 0f;

		/// <summary>
		/// The stream argument is ignored here, while Unity uses it to make a streamed clip.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}
}
