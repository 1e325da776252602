// Stand-in for Unity's UnityEngine.Material and Shader (not the real engine): named property values, no rendering.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Returns a new shader for any name, unlike Unity, which returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };

		public static int PropertyToID(string name) => name.GetHashCode();
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

		internal Material() : this(new Shader { name = "Standard" })
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			_properties = new Dictionary<string, object>(source._properties);
		}

		public Shader shader { get; set; }

		public Color color
		{
			get => GetColor("_Color");
			set => SetColor("_Color", value);
		}

		public Texture mainTexture
		{
			get => GetTexture("_MainTex");
			set => SetTexture("_MainTex", value);
		}

		/// <summary>
		/// True only once a value was set, unlike Unity, which checks whether the shader declares
		/// the property.
		/// </summary>
		public bool HasProperty(string name) => _properties.ContainsKey(name);

		public void SetColor(string name, Color value) => _properties[name] = value;

		public Color GetColor(string name) => _properties.TryGetValue(name, out object value) ? (Color)value : Color.white;

		public void SetFloat(string name, float value) => _properties[name] = value;

		public float GetFloat(string name) => _properties.TryGetValue(name, out object value) ? (float)value : 0f;

		public void SetTexture(string name, Texture value) => _properties[name] = value;

		public Texture GetTexture(string name) => _properties.TryGetValue(name, out object value) ? (Texture)value : null;
	}
}
