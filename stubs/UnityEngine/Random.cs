// Plain stand-in for the Unity engine: Random, a seedable random number source.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(0);

		internal static void SetSeed(int seed) { rng = new System.Random(seed); }

		/// <summary>0..1, both ends included.</summary>
		public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }
		/// <summary>min..max, both ends included.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }
		/// <summary>min..max-1 (max excluded); min when max &lt;= min.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}
}
