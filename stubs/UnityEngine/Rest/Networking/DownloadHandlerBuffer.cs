// Stand-in for Unity's UnityEngine.Networking.DownloadHandlerBuffer (not the real engine).
namespace UnityEngine.Networking
{
	public class DownloadHandlerBuffer : DownloadHandler
	{
	}
}
