// Stand-in for UnityEngine.Random: a pseudo-random source (thread-safe) with Unity's range rules.
using System;

namespace UnityEngine
{
	/// <summary>Random numbers, as in Unity: int Range excludes the maximum, float Range includes it.</summary>
	public static partial class Random
	{
		private static readonly object sLock = new object();
		private static System.Random sRandom = new System.Random();

		/// <summary>Starts the sequence again from a fixed seed (EngineHost.Reset: each test meets the same numbers).</summary>
		internal static void Restart()
		{
			lock (sLock)
			{
				sRandom = new System.Random(1);
			}
		}

		/// <summary>A float in [0, 1], both ends included.</summary>
		public static float value
		{
			get
			{
				lock (sLock)
				{
					return sRandom.Next() / (float)(int.MaxValue - 1);
				}
			}
		}

		/// <summary>A float between pMin and pMax, both included.</summary>
		public static float Range(float pMin, float pMax)
		{
			return pMin + (pMax - pMin) * value;
		}

		/// <summary>An int from pMin (included) to pMax (excluded); pMin when they are equal; bounds swapped when pMax &lt; pMin.</summary>
		public static int Range(int pMin, int pMax)
		{
			if (pMin == pMax)
			{
				return pMin;
			}
			lock (sLock)
			{
				// Unity swaps the bounds when max < min.
				int lo = Math.Min(pMin, pMax);
				int hi = Math.Max(pMin, pMax);
				return (int)(lo + (long)(sRandom.NextDouble() * ((long)hi - lo)));
			}
		}

		/// <summary>A random point inside the unit circle.</summary>
		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = Range(0f, Mathf.PI * 2f);
				float radius = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
			}
		}
	}
}
