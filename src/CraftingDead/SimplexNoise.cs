using System;

namespace CraftingDead
{
	/// <summary>
	/// 2D simplex noise: smooth pseudo-random values in about -1..1 that change gradually with the
	/// position, the base of the terrain height. The seed shuffles the permutation table, so one
	/// seed always gives the same landscape and another seed a different one.
	/// </summary>
	public static class SimplexNoise
	{
		private static readonly float F2 = 0.5f * ((float)Math.Sqrt(3.0) - 1f);
		private static readonly float G2 = (3f - (float)Math.Sqrt(3.0)) / 6f;

		/// <summary>Twelve gradient directions, taken in 2D (x, y).</summary>
		private static readonly int[][] gradients =
		{
			new[] { 1, 1 }, new[] { -1, 1 }, new[] { 1, -1 }, new[] { -1, -1 },
			new[] { 1, 0 }, new[] { -1, 0 }, new[] { 1, 0 }, new[] { -1, 0 },
			new[] { 0, 1 }, new[] { 0, -1 }, new[] { 0, 1 }, new[] { 0, -1 }
		};

		/// <summary>Permutation of 0..255, doubled to avoid wrapping indexes.</summary>
		private static readonly int[] perm = new int[512];
		private static readonly object permLock = new object();
		private static int seed;

		static SimplexNoise()
		{
			Seed = 0;
		}

		/// <summary>
		/// Seed of the noise; setting it rebuilds the permutation table.
		/// </summary>
		public static int Seed
		{
			get { return seed; }
			set
			{
				lock (permLock)
				{
					seed = value;
					int[] p = new int[256];
					for (int i = 0; i < 256; i++)
					{
						p[i] = i;
					}
					// Fisher-Yates shuffle with a generator of its own, so the table depends only on
					// the seed.
					Random random = new Random(value);
					for (int i = 255; i > 0; i--)
					{
						int j = random.Next(i + 1);
						int tmp = p[i];
						p[i] = p[j];
						p[j] = tmp;
					}
					for (int i = 0; i < 512; i++)
					{
						perm[i] = p[i & 255];
					}
				}
			}
		}

		/// <summary>
		/// Noise at (x, y), in -1..1.
		/// </summary>
		public static float Generate(float x, float y)
		{
			// Skew the input space to find the simplex cell.
			float s = (x + y) * F2;
			int i = FastFloor(x + s);
			int j = FastFloor(y + s);
			float t = (i + j) * G2;
			float x0 = x - (i - t);
			float y0 = y - (j - t);

			// The second corner is (1, 0) in the lower triangle and (0, 1) in the upper one.
			int i1, j1;
			if (x0 > y0)
			{
				i1 = 1;
				j1 = 0;
			}
			else
			{
				i1 = 0;
				j1 = 1;
			}

			float x1 = x0 - i1 + G2;
			float y1 = y0 - j1 + G2;
			float x2 = x0 - 1f + 2f * G2;
			float y2 = y0 - 1f + 2f * G2;

			int ii = i & 255;
			int jj = j & 255;
			int gi0 = perm[ii + perm[jj]] % 12;
			int gi1 = perm[ii + i1 + perm[jj + j1]] % 12;
			int gi2 = perm[ii + 1 + perm[jj + 1]] % 12;

			float n0 = Corner(gi0, x0, y0);
			float n1 = Corner(gi1, x1, y1);
			float n2 = Corner(gi2, x2, y2);

			// Scaled so the result stays within -1..1.
			return 70f * (n0 + n1 + n2);
		}

		private static float Corner(int pGradient, float x, float y)
		{
			float t = 0.5f - x * x - y * y;
			if (t < 0f)
			{
				return 0f;
			}
			t *= t;
			int[] g = gradients[pGradient];
			return t * t * (g[0] * x + g[1] * y);
		}

		private static int FastFloor(float pValue)
		{
			int i = (int)pValue;
			return pValue < i ? i - 1 : i;
		}
	}
}
