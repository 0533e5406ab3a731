// Engine stand-in: the seeded random generator.
namespace UnityEngine
{
	public static class Random
	{
		/// <summary>
		/// Fixed seed, unlike Unity's per-run seed.
		/// </summary>
		static System.Random rng = new System.Random(0);

		public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }

		public static int Range(int min, int max)
		{
			return max <= min ? min : rng.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}
	}
}
