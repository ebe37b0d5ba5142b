// Stand-in for UnityEngine.Random (seeded engine random numbers).
namespace UnityEngine
{
	public static class Random
	{
		/// <summary>
		/// Uses System.Random, so a seed gives other sequences than Unity's.
		/// </summary>
		static System.Random rng = new System.Random(0);

		public static void InitState(int seed)
		{
			rng = new System.Random(seed);
		}

		public static int Range(int minInclusive, int maxExclusive)
		{
			return maxExclusive > minInclusive ? rng.Next(minInclusive, maxExclusive) : minInclusive;
		}

		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * (float)rng.NextDouble();
		}
	}
}
