// Stand-in for Unity's UnityEngine.AI.NavMeshAgent (not the real engine): walks straight to its destination, moved by Physics.Simulate.
using System;

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		#region Private fields

		private Vector3 _destination;

		#endregion

		#region Public properties

		public virtual float speed { get; set; } = 3.5f;

		public virtual float angularSpeed { get; set; } = 120f;

		public virtual float acceleration { get; set; } = 8f;

		public virtual float stoppingDistance { get; set; }

		public virtual bool isStopped { get; set; }

		public virtual bool updatePosition { get; set; } = true;

		public virtual bool updateRotation { get; set; } = true;

		public virtual Vector3 velocity { get; set; }

		public virtual bool hasPath { get; private set; }

		public virtual bool pathPending => false;

		/// <summary>
		/// Any active, enabled agent counts as on the mesh here, whereas Unity checks its position
		/// against the NavMesh.
		/// </summary>
		public virtual bool isOnNavMesh => isActiveAndEnabled;

		public virtual Vector3 destination
		{
			get => hasPath ? _destination : transform.position;
			set => SetDestination(value);
		}

		public virtual float remainingDistance => hasPath ? Vector3.Distance(transform.position, _destination) : 0f;

		#endregion

		#region Public methods

		public virtual bool SetDestination(Vector3 target)
		{
			if (!isOnNavMesh)
				return false;

			_destination = target;
			hasPath = true;
			return true;
		}

		public virtual void ResetPath()
		{
			hasPath = false;
			velocity = Vector3.zero;
		}

		public virtual bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			ResetPath();
			return true;
		}

		#endregion

		#region Internal methods

		internal void Step(float deltaTime)
		{
			if (!hasPath || isStopped || deltaTime <= 0f)
			{
				velocity = Vector3.zero;
				return;
			}

			Vector3 position = transform.position;
			Vector3 toTarget = _destination - position;
			float distance = toTarget.magnitude;
			// Moves in a straight line at full speed, ignoring acceleration, angularSpeed and
			// obstacles, whereas Unity follows a NavMesh path and accelerates.
			float travel = Math.Min(speed * deltaTime, distance - stoppingDistance);
			if (travel <= 0f)
			{
				velocity = Vector3.zero;
				return;
			}

			Vector3 direction = toTarget / distance;
			velocity = direction * (travel / deltaTime);
			if (updatePosition)
				transform.position = position + direction * travel;

			var flat = new Vector3(direction.x, 0f, direction.z);
			if (updateRotation && flat.sqrMagnitude > 1e-6f)
				transform.rotation = Quaternion.LookRotation(flat);
		}

		#endregion
	}
}
