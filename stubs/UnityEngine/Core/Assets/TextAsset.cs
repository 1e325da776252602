// Stand-in for Unity's UnityEngine.TextAsset (not the real engine): the contents of a file under Resources/.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly byte[] _bytes;

		public TextAsset() : this(string.Empty)
		{
		}

		public TextAsset(string text)
		{
			_bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
		}

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			_bytes = bytes;
		}

		public string text
		{
			get
			{
				bool hasBom = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF;
				return hasBom ? Encoding.UTF8.GetString(_bytes, 3, _bytes.Length - 3) : Encoding.UTF8.GetString(_bytes);
			}
		}

		public byte[] bytes => (byte[])_bytes.Clone();

		public override string ToString() => text;
	}
}
