// Stand-in for Unity's Random (UnityEngine); not Unity's code. Seeded, so runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		const int Seed = 12345;
		static System.Random rng = new System.Random(Seed);

		internal static void ResetSeed() { rng = new System.Random(Seed); }

		public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static float value { get { return (float)rng.Next(0, 1 << 24) / ((1 << 24) - 1); } }

	}
}
