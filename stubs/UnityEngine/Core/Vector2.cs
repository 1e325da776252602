// Stand-in for Unity's UnityEngine.Vector2 (not the real engine).
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Vector2 : IEquatable<Vector2>
	{
		public const float kEpsilon = 1e-5f;

		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		#region Properties

		public static Vector2 zero => new Vector2(0f, 0f);
		public static Vector2 one => new Vector2(1f, 1f);
		public static Vector2 up => new Vector2(0f, 1f);
		public static Vector2 down => new Vector2(0f, -1f);
		public static Vector2 left => new Vector2(-1f, 0f);
		public static Vector2 right => new Vector2(1f, 0f);

		public float this[int index]
		{
			get => index switch { 0 => x, 1 => y, _ => throw new IndexOutOfRangeException("Invalid Vector2 index!") };
			set
			{
				if (index == 0) x = value;
				else if (index == 1) y = value;
				else throw new IndexOutOfRangeException("Invalid Vector2 index!");
			}
		}

		public float sqrMagnitude => x * x + y * y;

		public float magnitude => (float)Math.Sqrt(sqrMagnitude);

		public Vector2 normalized
		{
			get
			{
				float mag = magnitude;
				return mag > kEpsilon ? this / mag : zero;
			}
		}

		#endregion

		#region Methods

		public void Set(float newX, float newY)
		{
			x = newX;
			y = newY;
		}

		public void Normalize()
		{
			this = normalized;
		}

		public static float Dot(Vector2 lhs, Vector2 rhs) => lhs.x * rhs.x + lhs.y * rhs.y;

		public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

		public static Vector2 Scale(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);

		public static Vector2 Min(Vector2 a, Vector2 b) => new Vector2(Math.Min(a.x, b.x), Math.Min(a.y, b.y));

		public static Vector2 Max(Vector2 a, Vector2 b) => new Vector2(Math.Max(a.x, b.x), Math.Max(a.y, b.y));

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));

		public static Vector2 LerpUnclamped(Vector2 a, Vector2 b, float t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);

		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
		{
			Vector2 delta = target - current;
			float distance = delta.magnitude;
			if (distance <= maxDistanceDelta || distance == 0f)
				return target;
			return current + delta / distance * maxDistanceDelta;
		}

		public static float Angle(Vector2 from, Vector2 to)
		{
			float denominator = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			if (denominator < 1e-15f)
				return 0f;
			float dot = Mathf.Clamp(Dot(from, to) / denominator, -1f, 1f);
			return (float)Math.Acos(dot) * Mathf.Rad2Deg;
		}

		public static float SignedAngle(Vector2 from, Vector2 to)
		{
			float angle = Angle(from, to);
			return from.x * to.y - from.y * to.x < 0f ? -angle : angle;
		}

		public static Vector2 ClampMagnitude(Vector2 vector, float maxLength)
		{
			float sqr = vector.sqrMagnitude;
			if (sqr <= maxLength * maxLength)
				return vector;
			return vector / (float)Math.Sqrt(sqr) * maxLength;
		}

		#endregion

		#region Operators

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator *(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
		public static Vector2 operator /(Vector2 a, Vector2 b) => new Vector2(a.x / b.x, a.y / b.y);
		public static bool operator ==(Vector2 lhs, Vector2 rhs) => (lhs - rhs).sqrMagnitude < kEpsilon * kEpsilon;
		public static bool operator !=(Vector2 lhs, Vector2 rhs) => !(lhs == rhs);

		public bool Equals(Vector2 other) => x.Equals(other.x) && y.Equals(other.y);

		public override bool Equals(object other) => other is Vector2 v && Equals(v);

		/// <summary>
		/// HashCode.Combine is seeded per process, so this hash changes between runs, unlike
		/// Unity's stable XOR of shifted component hashes.
		/// </summary>
		public override int GetHashCode() => HashCode.Combine(x, y);

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
		}

		#endregion
	}
}
