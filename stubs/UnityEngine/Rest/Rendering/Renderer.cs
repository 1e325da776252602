// Stand-in for Unity's UnityEngine.Renderer (not the real engine): materials and visibility, draws nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		#region Private fields

		private Material[] _sharedMaterials = new Material[0];
		private bool _instanced;

		#endregion

		#region Public properties

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get => _sharedMaterials.Length > 0 ? _sharedMaterials[0] : null;
			set => sharedMaterials = new[] { value };
		}

		public Material[] sharedMaterials
		{
			get => (Material[])_sharedMaterials.Clone();
			set
			{
				_sharedMaterials = value == null ? new Material[0] : (Material[])value.Clone();
				_instanced = false;
			}
		}

		// Reading gives this renderer its own copies of the shared materials, as in Unity.
		public Material material
		{
			get
			{
				var instances = materials;
				return instances.Length > 0 ? instances[0] : null;
			}
			set => sharedMaterial = value;
		}

		public Material[] materials
		{
			get
			{
				if (!_instanced)
				{
					for (int i = 0; i < _sharedMaterials.Length; i++)
					{
						if (_sharedMaterials[i] != null)
							_sharedMaterials[i] = new Material(_sharedMaterials[i]);
					}
					if (_sharedMaterials.Length == 0)
						_sharedMaterials = new[] { new Material(Shader.Find("Standard")) };
					_instanced = true;
				}
				return sharedMaterials;
			}
			set => sharedMaterials = value;
		}

		#endregion
	}
}
