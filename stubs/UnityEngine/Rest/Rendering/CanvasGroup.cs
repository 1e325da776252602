// Stand-in for Unity's UnityEngine.CanvasGroup (not the real engine).
using System;

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		private float _alpha = 1f;

		public float alpha
		{
			get => _alpha;
			set => _alpha = Math.Clamp(value, 0f, 1f);
		}

		public bool interactable { get; set; } = true;

		public bool blocksRaycasts { get; set; } = true;

		public bool ignoreParentGroups { get; set; }
	}
}
