// Stand-in for Unity's UnityEngine.AudioListener (not the real engine).
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;

		public static bool pause { get; set; }
	}
}
