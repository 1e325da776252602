// Stand-in for Unity's UnityEngine.Random (not the real engine): a seedable System.Random.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random _random = new System.Random();

		public static void InitState(int seed)
		{
			_random = new System.Random(seed);
		}

		public static float value => (float)_random.NextDouble();

		public static float Range(float minInclusive, float maxInclusive)
		{
			// NextDouble stays below 1, so value and this Range never return their upper bound,
			// while Unity's float versions can include it.
			return minInclusive + (float)_random.NextDouble() * (maxInclusive - minInclusive);
		}

		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive == maxExclusive)
				return minInclusive;
			return minInclusive < maxExclusive ? _random.Next(minInclusive, maxExclusive) : _random.Next(maxExclusive + 1, minInclusive + 1);
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					var point = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (point.sqrMagnitude <= 1f)
						return point;
				}
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 point = insideUnitSphere;
					if (point.sqrMagnitude > 1e-4f)
						return point.normalized;
				}
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					var point = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (point.sqrMagnitude <= 1f)
						return point;
				}
			}
		}

		public static Quaternion rotation => Quaternion.Normalize(new Quaternion(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)));
	}
}
