// Stand-in for Unity's UnityEngine.Rigidbody (not the real engine): velocity and gravity moved by Physics.Simulate.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		#region Private fields

		private Vector3 _acceleration;

		#endregion

		#region Public properties

		public Vector3 velocity { get; set; }

		/// <summary>
		/// This value is stored only and no step turns the body by it, whereas Unity integrates
		/// angular velocity into the rotation.
		/// </summary>
		public Vector3 angularVelocity { get; set; }

		public float mass { get; set; } = 1f;

		public float drag { get; set; }

		public bool useGravity { get; set; } = true;

		public bool isKinematic { get; set; }

		public bool detectCollisions { get; set; } = true;

		public Vector3 position
		{
			get => transform.position;
			set => transform.position = value;
		}

		public Quaternion rotation
		{
			get => transform.rotation;
			set => transform.rotation = value;
		}

		#endregion

		#region Public methods

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic)
				return;

			switch (mode)
			{
				case ForceMode.Force:
					_acceleration += force / mass;
					break;
				case ForceMode.Acceleration:
					_acceleration += force;
					break;
				case ForceMode.Impulse:
					velocity += force / mass;
					break;
				case ForceMode.VelocityChange:
					velocity += force;
					break;
			}
		}

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void MoveRotation(Quaternion rotation)
		{
			transform.rotation = rotation;
		}

		#endregion

		#region Internal methods

		internal bool IsDynamic => !isKinematic;

		// Integrates forces and gravity; returns this step's displacement.
		internal Vector3 Integrate(float deltaTime)
		{
			Vector3 acceleration = _acceleration;
			_acceleration = Vector3.zero;
			if (isKinematic)
				return Vector3.zero;

			if (useGravity)
				acceleration += Physics.gravity;

			Vector3 v = velocity + acceleration * deltaTime;
			if (drag > 0f)
				v = v * (1f / (1f + drag * deltaTime));

			velocity = v;
			return v * deltaTime;
		}

		#endregion
	}
}
