// Stand-in for Unity's UnityEngine.Texture, Texture2D and Sprite (not the real engine): blank images that keep their size and name.
namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }

		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		internal Texture2D() : this(2, 2)
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Only checks for null here, while Unity decodes PNG or JPG data, resizes the texture and
		/// fails on bad data.
		/// </summary>
		public bool LoadImage(byte[] data) => data != null;

		public void Apply()
		{
		}

		public static Texture2D whiteTexture => new Texture2D(4, 4) { name = "UnityWhite" };
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; } = new Texture2D(100, 100);

		public Rect rect { get; private set; } = new Rect(0f, 0f, 100f, 100f);

		public Vector2 pivot { get; private set; } = new Vector2(50f, 50f);

		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0f));

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
		}
	}
}
