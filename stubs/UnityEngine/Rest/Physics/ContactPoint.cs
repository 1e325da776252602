// Stand-in for Unity's UnityEngine.ContactPoint (not the real engine).
namespace UnityEngine
{
	public struct ContactPoint
	{
		internal ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider, float separation)
		{
			this.point = point;
			this.normal = normal;
			this.thisCollider = thisCollider;
			this.otherCollider = otherCollider;
			this.separation = separation;
		}

		public Vector3 point { get; }

		public Vector3 normal { get; }

		public Collider thisCollider { get; }

		public Collider otherCollider { get; }

		public float separation { get; }
	}
}
