// Stand-in for UnityEngine's Random (headless engine replacement; seeded, repeatable).
namespace UnityEngine
{
	public static class Random
	{
		/// <summary>
		/// Seed 0 repeats each run; Unity reseeds per launch unless InitState is called.
		/// </summary>
		private static System.Random s_Rng = new System.Random(0);

		public static void InitState(int seed) { s_Rng = new System.Random(seed); }

		// [0, 1] inclusive, as in Unity.
		public static float value { get { return s_Rng.Next(0x1000001) / (float)0x1000000; } }

		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max)
		{
			if (min == max)
			{
				return min;
			}
			return min < max ? s_Rng.Next(min, max) : max + 1 + s_Rng.Next(min - max);
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do
				{
					v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				}
				while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}
