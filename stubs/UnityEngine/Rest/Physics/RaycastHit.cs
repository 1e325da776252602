// Stand-in for Unity's UnityEngine.RaycastHit (not the real engine).
namespace UnityEngine
{
	public struct RaycastHit
	{
		#region Private fields

		private Collider _collider;

		#endregion

		#region Constructors

		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
		{
			_collider = collider;
			this.point = point;
			this.normal = normal;
			this.distance = distance;
		}

		#endregion

		#region Public properties

		public Vector3 point { get; set; }

		public Vector3 normal { get; set; }

		public float distance { get; set; }

		public Collider collider => _collider;

		/// <summary>
		/// Uses the collider's transform; Unity prefers the attached rigidbody's transform when
		/// present.
		/// </summary>
		public Transform transform => _collider == null ? null : _collider.transform;

		public Rigidbody rigidbody => _collider == null ? null : _collider.attachedRigidbody;

		#endregion
	}
}
