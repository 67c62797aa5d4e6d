// Stand-in for UnityEngine.Random: seedable, with Unity's range rules (int max exclusive, float inclusive).
namespace UnityEngine {
	public static class Random {
		/// <summary>
		/// Seeded with 0, so each run repeats the same numbers until seed is set, unlike Unity's
		/// varying start seed.
		/// </summary>
		static System.Random rng = new System.Random(0);
		public static int seed { set { rng = new System.Random(value); } }
		public static float Range (float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static int Range (int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1f);
				return v;
			}
		}
		public static Vector2 insideUnitCircle {
			get {
				Vector2 v;
				do { v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); } while (v.x * v.x + v.y * v.y > 1f);
				return v;
			}
		}
	}
}
