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
			var result = new Bounds(transform.TransformPoint(localCenter), Vector3.zero);
			for (int corner = 0; corner < 8; corner++)
			{
				var local = new Vector3(
					localCenter.x + ((corner & 1) == 0 ? -half.x : half.x),
					localCenter.y + ((corner & 2) == 0 ? -half.y : half.y),
					localCenter.z + ((corner & 4) == 0 ? -half.z : half.z));
				result.Encapsulate(transform.TransformPoint(local));
			}
			return result;
		}

		internal float MaxScale()
		{
			Vector3 scale = transform.lossyScale;
			return Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
		}

		#endregion
	}
}
