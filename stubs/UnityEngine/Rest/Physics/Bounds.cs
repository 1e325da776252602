// Stand-in for Unity's UnityEngine.Bounds (not the real engine).
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		#region Constructors

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		#endregion

		#region Public properties

		public Vector3 center { get; set; }

		public Vector3 extents { get; set; }

		public Vector3 size
		{
			get => extents * 2f;
			set => extents = value * 0.5f;
		}

		public Vector3 min
		{
			get => center - extents;
			set => SetMinMax(value, max);
		}

		public Vector3 max
		{
			get => center + extents;
			set => SetMinMax(min, value);
		}

		#endregion

		#region Public methods

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			extents = (max - min) * 0.5f;
			center = min + extents;
		}

		public void Encapsulate(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			SetMinMax(
				new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z)),
				new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z)));
		}

		public void Expand(float amount)
		{
			extents += new Vector3(amount, amount, amount) * 0.5f;
		}

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public bool Intersects(Bounds other)
		{
			Vector3 lo = min, hi = max, otherLo = other.min, otherHi = other.max;
			return lo.x <= otherHi.x && hi.x >= otherLo.x && lo.y <= otherHi.y && hi.y >= otherLo.y && lo.z <= otherHi.z && hi.z >= otherLo.z;
		}

		public Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return new Vector3(Math.Clamp(point.x, lo.x, hi.x), Math.Clamp(point.y, lo.y, hi.y), Math.Clamp(point.z, lo.z, hi.z));
		}

		public float SqrDistance(Vector3 point)
		{
			return (ClosestPoint(point) - point).sqrMagnitude;
		}

		public bool IntersectRay(Ray ray)
		{
			return IntersectRay(ray, out _);
		}

		public bool IntersectRay(Ray ray, out float distance)
		{
			return IntersectRay(ray.origin, ray.direction.normalized, out distance, out _);
		}

		public override string ToString()
		{
			return $"Center: {center}, Extents: {extents}";
		}

		#endregion

		#region Internal methods

		// Slab test; the distance is negative when the origin is inside.
		internal bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			Vector3 lo = min, hi = max;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int nearAxis = 0;
			float nearSign = 0f;
			distance = 0f;
			normal = Vector3.zero;

			for (int axis = 0; axis < 3; axis++)
			{
				float o = Axis(origin, axis), d = Axis(direction, axis), a = Axis(lo, axis), b = Axis(hi, axis);
				if (Math.Abs(d) < 1e-8f)
				{
					if (o < a || o > b)
						return false;
					continue;
				}

				float t1 = (a - o) / d, t2 = (b - o) / d;
				float sign = -1f;
				if (t1 > t2)
				{
					(t1, t2) = (t2, t1);
					sign = 1f;
				}

				if (t1 > near)
				{
					near = t1;
					nearAxis = axis;
					nearSign = sign;
				}

				far = Math.Min(far, t2);
				if (near > far)
					return false;
			}

			if (far < 0f)
				return false;

			distance = near;
			normal = new Vector3(nearAxis == 0 ? nearSign : 0f, nearAxis == 1 ? nearSign : 0f, nearAxis == 2 ? nearSign : 0f);
			return true;
		}

		internal static float Axis(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
		}

		#endregion
	}
}
