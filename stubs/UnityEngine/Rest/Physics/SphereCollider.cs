// Stand-in for Unity's UnityEngine.SphereCollider (not the real engine).
using System;

namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		#region Public properties

		public Vector3 center { get; set; } = Vector3.zero;

		public float radius { get; set; } = 0.5f;

		public override Bounds bounds
		{
			get
			{
				float r = WorldRadius;
				return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f);
			}
		}

		#endregion

		#region Internal methods

		internal Vector3 WorldCenter => transform.TransformPoint(center);

		internal float WorldRadius => Math.Abs(radius) * MaxScale();

		internal override bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 c = WorldCenter;
			float r = WorldRadius;
			Vector3 toOrigin = origin - c;
			float c2 = toOrigin.sqrMagnitude - r * r;
			if (c2 <= 0f)
				return false;

			float b = Vector3.Dot(toOrigin, direction);
			float discriminant = b * b - c2;
			if (b > 0f || discriminant < 0f)
				return false;

			distance = -b - (float)Math.Sqrt(discriminant);
			normal = (origin + direction * distance - c).normalized;
			return true;
		}

		internal override bool OverlapsSphere(Vector3 position, float radius)
		{
			float sum = WorldRadius + radius;
			return (position - WorldCenter).sqrMagnitude <= sum * sum;
		}

		#endregion
	}
}
