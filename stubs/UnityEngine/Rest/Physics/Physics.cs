// Stand-in for Unity's UnityEngine.Physics (not the real engine): queries and a simple step over collider bounds.
using System;
using System.Collections.Generic;
using UnityEngine.AI;

namespace UnityEngine
{
	public static class Physics
	{
		#region Nested types

		private sealed class Pair
		{
			public Collider A;
			public Collider B;
			public bool IsTrigger;
		}

		private struct SweepContact
		{
			public Collider BodyCollider;
			public Vector3 Point;
			public Vector3 Normal;
		}

		#endregion

		#region Constants

		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		private const float ContactMargin = 0.002f;

		private static Collider[] _allColliders;
		private static int _collidersVersion;
		private const float TriggerMargin = -0.001f;

		#endregion

		#region Private fields

		private static readonly Dictionary<long, Pair> _pairs = new Dictionary<long, Pair>();

		#endregion

		#region Public properties

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool queriesHitTriggers { get; set; } = true;

		#endregion

		#region Queries

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			hitInfo = default;
			bool found = false;
			foreach (var hit in Cast(origin, direction, maxDistance, layerMask, queryTriggerInteraction))
			{
				if (!found || hit.distance < hitInfo.distance)
					hitInfo = hit;
				found = true;
			}
			return found;
		}

		public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(origin, direction, maxDistance, layerMask, queryTriggerInteraction).ToArray();
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Linecast(start, end, out _, layerMask, queryTriggerInteraction);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			Vector3 line = end - start;
			return Raycast(start, line, out hitInfo, line.magnitude, layerMask, queryTriggerInteraction);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			var result = new List<Collider>();
			foreach (var collider in LiveColliders())
			{
				if (Accepts(collider, layerMask, queryTriggerInteraction) && collider.OverlapsSphere(position, radius))
					result.Add(collider);
			}
			return result.ToArray();
		}

		#endregion

		#region Simulation

		public static void Simulate(float deltaTime)
		{
			// Unity's Physics.Simulate steps only the physics scene and never moves NavMeshAgents.
			// This stub steps every active agent first, before any Rigidbody moves.
			foreach (var agent in Object.FindObjectsOfType<NavMeshAgent>())
			{
				if (agent.isActiveAndEnabled)
					agent.Step(deltaTime);
			}

			var bodies = Object.FindObjectsOfType<Rigidbody>();
			var colliders = LiveColliders();
			var owners = Owners(colliders, bodies);
			var sweeps = new Dictionary<long, SweepContact>();

			foreach (var body in bodies)
				Move(body, deltaTime, colliders, owners, sweeps);

			Resolve(colliders, owners);
			RaiseContacts(colliders, owners, sweeps);
		}

		#endregion

		#region Internal methods

		internal static Rigidbody FindRigidbody(Collider collider, IEnumerable<Rigidbody> bodies)
		{
			var byObject = new Dictionary<GameObject, Rigidbody>();
			foreach (var body in bodies)
				byObject[body.gameObject] = body;
			return FindRigidbody(collider, byObject);
		}

		#endregion

		#region Private methods

		private static List<Collider> LiveColliders()
		{
			if (_allColliders == null || _collidersVersion != EngineLoop.ComponentVersion)
			{
				_allColliders = Object.FindObjectsOfType<Collider>(true);
				_collidersVersion = EngineLoop.ComponentVersion;
			}
			var result = new List<Collider>();
			foreach (var collider in _allColliders)
			{
				if (!collider.Destroyed && collider.IsLive)
					result.Add(collider);
			}
			return result;
		}

		private static Rigidbody FindRigidbody(Collider collider, Dictionary<GameObject, Rigidbody> byObject)
		{
			for (var t = collider.transform; t != null; t = t.parent)
			{
				if (byObject.TryGetValue(t.gameObject, out var body))
					return body;
			}
			return null;
		}

		private static Dictionary<Collider, Rigidbody> Owners(List<Collider> colliders, Rigidbody[] bodies)
		{
			var byObject = new Dictionary<GameObject, Rigidbody>();
			foreach (var body in bodies)
				byObject[body.gameObject] = body;

			var owners = new Dictionary<Collider, Rigidbody>();
			foreach (var collider in colliders)
				owners[collider] = FindRigidbody(collider, byObject);
			return owners;
		}

		private static bool Accepts(Collider collider, int layerMask, QueryTriggerInteraction query)
		{
			if ((layerMask & (1 << collider.gameObject.layer)) == 0)
				return false;

			bool hitTriggers = query == QueryTriggerInteraction.UseGlobal ? queriesHitTriggers : query == QueryTriggerInteraction.Collide;
			return hitTriggers || !collider.isTrigger;
		}

		private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction query)
		{
			var hits = new List<RaycastHit>();
			if (direction.sqrMagnitude <= 0f)
				return hits;

			Vector3 dir = direction.normalized;
			foreach (var collider in LiveColliders())
			{
				if (Accepts(collider, layerMask, query)
					&& collider.IntersectRay(origin, dir, out float distance, out Vector3 normal)
					&& distance <= maxDistance)
				{
					hits.Add(new RaycastHit(collider, origin + dir * distance, normal, distance));
				}
			}
			return hits;
		}

		private static long Key(Collider a, Collider b)
		{
			int lo = Math.Min(a.Id, b.Id), hi = Math.Max(a.Id, b.Id);
			return ((long)lo << 32) | (uint)hi;
		}

		private static Collider BodyCollider(Rigidbody body, List<Collider> colliders, Dictionary<Collider, Rigidbody> owners)
		{
			foreach (var collider in colliders)
			{
				if (!collider.isTrigger && owners[collider] == body)
					return collider;
			}
			return null;
		}

		// Moves a body by its velocity; a fast body stops at the first solid surface on its way.
		private static void Move(Rigidbody body, float deltaTime, List<Collider> colliders, Dictionary<Collider, Rigidbody> owners, Dictionary<long, SweepContact> sweeps)
		{
			Vector3 delta = body.Integrate(deltaTime);
			float length = delta.magnitude;
			if (length <= 0f)
				return;

			Vector3 from = body.position;
			Vector3 dir = delta / length;
			// The sweep is a single ray from the body's position, not from its collider's shape.
			// It runs for every moving body that has a non-trigger collider. Unity sweeps shapes
			// only when continuous collision detection is on, so its fast bodies can pass through
			// thin colliders.
			var own = body.detectCollisions ? BodyCollider(body, colliders, owners) : null;
			Collider blocker = null;
			float nearest = length;
			Vector3 normal = Vector3.zero;

			if (own != null)
			{
				foreach (var collider in colliders)
				{
					if (collider.isTrigger || owners[collider] == body)
						continue;

					if (collider.IntersectRay(from, dir, out float distance, out Vector3 n) && distance <= nearest)
					{
						nearest = distance;
						blocker = collider;
						normal = n;
					}
				}
			}

			body.position = from + dir * nearest;
			if (blocker != null)
				sweeps[Key(own, blocker)] = new SweepContact { BodyCollider = own, Point = from + dir * nearest, Normal = normal };
		}

		// Pushes dynamic bodies out of the solid colliders they sink into and stops their motion into them.
		private static void Resolve(List<Collider> colliders, Dictionary<Collider, Rigidbody> owners)
		{
			// Only static or kinematic colliders are pushed against here, so two dynamic bodies
			// pass through each other, whereas Unity separates them too. The push is along one
			// world axis of the bounds boxes rather than along the shapes' contact normal.
			var solids = new List<(Collider Collider, Bounds Bounds)>();
			foreach (var other in colliders)
			{
				var otherBody = owners[other];
				if (!other.isTrigger && (otherBody == null || !otherBody.IsDynamic))
					solids.Add((other, other.bounds));
			}

			foreach (var collider in colliders)
			{
				var body = owners[collider];
				if (collider.isTrigger || body == null || !body.IsDynamic || !body.detectCollisions)
					continue;

				foreach (var (other, b) in solids)
				{
					if (owners[other] == body)
						continue;

					Bounds a = collider.bounds;
					if (!Penetration(a, b, out int axis, out float depth, out float sign) || depth <= 0f)
						continue;

					var normal = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
					body.position += normal * depth;
					float into = Vector3.Dot(body.velocity, normal);
					if (into < 0f)
						body.velocity -= normal * into;
				}
			}
		}

		// Smallest overlap axis of two boxes (negative when apart on it); sign points from b toward a.
		private static bool Penetration(Bounds a, Bounds b, out int axis, out float depth, out float sign)
		{
			axis = 0;
			depth = float.PositiveInfinity;
			sign = 1f;
			bool overlapping = true;
			Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
			for (int i = 0; i < 3; i++)
			{
				float overlap = Math.Min(Bounds.Axis(aMax, i), Bounds.Axis(bMax, i)) - Math.Max(Bounds.Axis(aMin, i), Bounds.Axis(bMin, i));
				overlapping &= overlap >= 0f;
				if (overlap < depth)
				{
					depth = overlap;
					axis = i;
					sign = Bounds.Axis(a.center, i) >= Bounds.Axis(b.center, i) ? 1f : -1f;
				}
			}
			return overlapping;
		}

		private static bool Overlap(Collider a, Collider b, float margin)
		{
			if (b is SphereCollider sphereB)
				return a.OverlapsSphere(sphereB.WorldCenter, sphereB.WorldRadius + margin);
			if (a is SphereCollider sphereA)
				return b.OverlapsSphere(sphereA.WorldCenter, sphereA.WorldRadius + margin);

			Bounds boundsA = a.bounds;
			boundsA.Expand(margin * 2f);
			return boundsA.Intersects(b.bounds);
		}

		private static void RaiseContacts(List<Collider> colliders, Dictionary<Collider, Rigidbody> owners, Dictionary<long, SweepContact> sweeps)
		{
			var events = new List<Action>();
			var touching = new HashSet<long>();
			var boxes = new Bounds[colliders.Count];
			for (int i = 0; i < boxes.Length; i++)
			{
				boxes[i] = colliders[i].bounds;
				boxes[i].Expand(ContactMargin * 2f);
			}

			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					if (!boxes[i].Intersects(boxes[j]) && !sweeps.ContainsKey(Key(colliders[i], colliders[j])))
						continue;

					Collider a = colliders[i], b = colliders[j];
					Rigidbody bodyA = owners[a], bodyB = owners[b];
					if (a.gameObject == b.gameObject || (bodyA != null && bodyA == bodyB))
						continue;

					bool isTrigger = a.isTrigger || b.isTrigger;
					// A trigger pair is reported here even when neither collider has a Rigidbody.
					// Unity raises trigger messages only when at least one of the two has one.
					bool dynamic = (bodyA != null && bodyA.IsDynamic && bodyA.detectCollisions) || (bodyB != null && bodyB.IsDynamic && bodyB.detectCollisions);
					if (!isTrigger && !dynamic)
						continue;

					long key = Key(a, b);
					if (!Overlap(a, b, isTrigger ? TriggerMargin : ContactMargin) && !sweeps.ContainsKey(key))
						continue;

					touching.Add(key);
					if (_pairs.ContainsKey(key))
					{
						// Only trigger pairs get a Stay message. Unity also sends OnCollisionStay
						// each step to colliding pairs that keep touching, which this stub never
						// does.
						if (isTrigger)
						{
							events.Add(() => SendTrigger("OnTriggerStay", a, b, owners));
						}
						continue;
					}

					_pairs[key] = new Pair { A = a, B = b, IsTrigger = isTrigger };
					if (isTrigger)
					{
						events.Add(() => SendTrigger("OnTriggerEnter", a, b, owners));
					}
					else
					{
						sweeps.TryGetValue(key, out var sweep);
						events.Add(() => SendCollision("OnCollisionEnter", a, b, owners, sweep));
					}
				}
			}

			foreach (var key in new List<long>(_pairs.Keys))
			{
				if (touching.Contains(key))
					continue;

				var pair = _pairs[key];
				_pairs.Remove(key);
				if (pair.A == null || pair.B == null || !pair.A.IsLive || !pair.B.IsLive)
					continue;

				if (pair.IsTrigger)
					events.Add(() => SendTrigger("OnTriggerExit", pair.A, pair.B, owners));
				else
					events.Add(() => SendCollision("OnCollisionExit", pair.A, pair.B, owners, default));
			}

			foreach (var raise in events)
				raise();
		}

		private static void SendTrigger(string message, Collider a, Collider b, Dictionary<Collider, Rigidbody> owners)
		{
			Send(message, a, owners.TryGetValue(a, out var bodyA) ? bodyA : null, b);
			Send(message, b, owners.TryGetValue(b, out var bodyB) ? bodyB : null, a);
		}

		private static void SendCollision(string message, Collider a, Collider b, Dictionary<Collider, Rigidbody> owners, SweepContact sweep)
		{
			if (a == null || b == null)
				return;

			owners.TryGetValue(a, out var bodyA);
			owners.TryGetValue(b, out var bodyB);
			Vector3 velocityA = bodyA != null ? bodyA.velocity : Vector3.zero;
			Vector3 velocityB = bodyB != null ? bodyB.velocity : Vector3.zero;

			Vector3 point, normalA;
			if (sweep.BodyCollider != null)
			{
				point = sweep.Point;
				normalA = sweep.BodyCollider == a ? sweep.Normal : -sweep.Normal;
			}
			else
			{
				Bounds boundsA = a.bounds, boundsB = b.bounds;
				point = boundsB.ClosestPoint(boundsA.center);
				Penetration(boundsA, boundsB, out int axis, out _, out float sign);
				normalA = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
			}

			// Each Collision carries a single contact point with separation 0, taken from the
			// sweep or from the bounds boxes. Unity reports the contact points and separations
			// that its solver found.
			Send(message, a, bodyA, new Collision(b, velocityA - velocityB, new[] { new ContactPoint(point, normalA, a, b, 0f) }));
			Send(message, b, bodyB, new Collision(a, velocityB - velocityA, new[] { new ContactPoint(point, -normalA, b, a, 0f) }));
		}

		private static void Send(string message, Collider receiver, Rigidbody body, object argument)
		{
			if (receiver == null || receiver.gameObject == null)
				return;

			receiver.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
			if (body != null && body.gameObject != receiver.gameObject)
				body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
		}

		#endregion
	}
}
