// Stand-in for Unity's UnityEngine.CapsuleCollider (not the real engine): treated as its bounding box.
using System;

namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;

		public float radius { get; set; } = 0.5f;

		public float height { get; set; } = 2f;

		// 0 = X, 1 = Y, 2 = Z axis.
		public int direction { get; set; } = 1;

		public override Bounds bounds
		{
			get
			{
				float diameter = Math.Abs(radius) * 2f;
				float length = Math.Max(Math.Abs(height), diameter);
				var size = new Vector3(direction == 0 ? length : diameter, direction == 1 ? length : diameter, direction == 2 ? length : diameter);
				return TransformBox(center, size);
			}
		}
	}
}
