// Stand-in for Unity's UnityEngine.Plane (not the real engine).
using System;

namespace UnityEngine
{
	public struct Plane
	{
		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}

		public Plane(Vector3 inNormal, float d)
		{
			normal = inNormal.normalized;
			distance = d;
		}

		public Plane(Vector3 a, Vector3 b, Vector3 c) : this(Vector3.Cross(b - a, c - a), a)
		{
		}

		public Vector3 normal { get; set; }

		public float distance { get; set; }

		public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(normal, point) + distance;

		public bool GetSide(Vector3 point) => GetDistanceToPoint(point) > 0f;

		public bool SameSide(Vector3 inPt0, Vector3 inPt1) => GetSide(inPt0) == GetSide(inPt1);

		public Vector3 ClosestPointOnPlane(Vector3 point) => point - normal * GetDistanceToPoint(point);

		public bool Raycast(Ray ray, out float enter)
		{
			float vdot = Vector3.Dot(ray.direction, normal);
			float ndot = -Vector3.Dot(ray.origin, normal) - distance;
			if (Math.Abs(vdot) < Mathf.Epsilon)
			{
				enter = 0f;
				return false;
			}
			enter = ndot / vdot;
			return enter > 0f;
		}
	}
}
