/*
 * Turns a block column's x and z into a terrain height by mixing simplex noise with a sine wave,
 * scaled between a minimum and maximum height.
 */
using System;

namespace CraftingDead
{
	public class CDynamicTerrainGenerator
	{
		private const float SIMPLEX_SCALE = 0.0025f;
		private const float SIN_SCALE = 0.008f;

		private readonly int minHeight;
		private readonly int heightDifference;

		public int Seed { get { return SimplexNoise.Seed; } set { SimplexNoise.Seed = value; } }

		public CDynamicTerrainGenerator(int pMinHeight, int pMaxHeight, int pSeed = 0)
		{
			minHeight = pMinHeight;
			heightDifference = pMaxHeight - pMinHeight;
			Seed = pSeed;
		}

		public int GetRandomHeight(int pX, int pZ)
		{
			// With noise and sine both 0 the sum is 2, giving minHeight + heightDifference / 2; a
			// range of 10..50 then gives 30.
			float noiseSum = SimplexNoise.Generate(Math.Abs(pX * SIMPLEX_SCALE), Math.Abs(pZ * SIMPLEX_SCALE)) + (float)Math.Sin((pX + pZ) * SIN_SCALE) + 2;
			return (int)((noiseSum / 4.0f) * heightDifference + minHeight);
		}

	}
}
