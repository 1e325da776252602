// Stand-in for Unity's UnityEngine.Collider (not the real engine): world-space bounds, no real shapes.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		#region Private fields

		private static int _nextId;
		internal readonly int Id = ++_nextId;

		#endregion

		#region Public properties

		public bool enabled { get; set; } = true;

		public bool isTrigger { get; set; }

		public virtual Bounds bounds => TransformBox(Vector3.zero, Vector3.one);

		public Rigidbody attachedRigidbody => Physics.FindRigidbody(this, Object.FindObjectsOfType<Rigidbody>());

		#endregion

		#region Internal methods

		internal bool IsLive => enabled && gameObject != null && gameObject.activeInHierarchy;

		// Hit at a distance >= 0; a ray that starts inside does not hit.
		internal virtual bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			return bounds.IntersectRay(origin, direction, out distance, out normal) && distance >= 0f;
		}

		internal virtual bool OverlapsSphere(Vector3 center, float radius)
		{
			return bounds.SqrDistance(center) <= radius * radius;
		}

		// World-space bounds of a local box through the transform (rotation and scale included).
		internal Bounds TransformBox(Vector3 localCenter, Vector3 localSize)
		{
			Vector3 half = localSize * 0.5f;
			Vector3 center = transform.TransformPoint(localCenter);
			Vector3 x = transform.TransformPoint(localCenter + new Vector3(half.x, 0f, 0f)) - center;
			Vector3 y = transform.TransformPoint(localCenter + new Vector3(0f, half.y, 0f)) - center;
			Vector3 z = transform.TransformPoint(localCenter + new Vector3(0f, 0f, half.z)) - center;
			var extents = new Vector3(
				Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x),
				Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y),
				Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
			return new Bounds(center, extents * 2f);
		}

		internal float MaxScale()
		{
			Vector3 scale = transform.lossyScale;
			return Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
		}

		#endregion
	}
}
