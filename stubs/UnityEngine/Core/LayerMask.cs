// Stand-in for Unity's UnityEngine.LayerMask (not the real engine): Unity's built-in layers plus the project's "Player" and "Invisible Obstacle".
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		private static readonly string[] _layerNames = new string[32];

		private int _mask;

		/// <summary>
		/// Layer names are fixed here, while Unity reads them from the project's tag and layer
		/// settings.
		/// </summary>
		static LayerMask()
		{
			_layerNames[0] = "Default";
			_layerNames[1] = "TransparentFX";
			_layerNames[2] = "Ignore Raycast";
			_layerNames[4] = "Water";
			_layerNames[5] = "UI";
			_layerNames[8] = "Player";
			_layerNames[9] = "Invisible Obstacle";
		}

		public int value
		{
			get => _mask;
			set => _mask = value;
		}

		public static implicit operator int(LayerMask mask) => mask._mask;

		public static implicit operator LayerMask(int intVal) => new LayerMask { _mask = intVal };

		public static int NameToLayer(string layerName) => Array.IndexOf(_layerNames, layerName);

		public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? _layerNames[layer] ?? string.Empty : string.Empty;

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer >= 0)
					mask |= 1 << layer;
			}
			return mask;
		}
	}
}
