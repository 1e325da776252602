// Stand-in for Unity's UnityEngine.Networking.DownloadHandler (not the real engine): holds the received body.
using System.Text;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		private byte[] _data;

		public byte[] data => _data;

		public string text => _data == null ? null : Encoding.UTF8.GetString(_data);

		public bool isDone { get; private set; }

		internal virtual void Receive(byte[] body)
		{
			_data = body;
			isDone = true;
		}
	}
}
