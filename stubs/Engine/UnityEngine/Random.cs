// Stands in for the Unity engine: Random (seeded, so runs repeat).
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random s_rng = new System.Random(0);
		/// <summary>
		/// This value is never 1, unlike Unity's value, which can be 1.
		/// </summary>
		public static float value { get { return (float)s_rng.NextDouble(); } }
		public static int Range(int min, int max) { return max <= min ? min : s_rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static Vector3 insideUnitSphere
		{
			get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f); return v; }
		}
		public static Vector2 insideUnitCircle
		{
			get { Vector2 v; do v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f); return v; }
		}
	}
}
