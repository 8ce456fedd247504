using SolvoTix;

using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// Grows trees for the chunk generators: a trunk standing on the surface and a round crown of
	/// leaves around its top. Small (60 %), medium (25 %) and large trees differ in height and crown;
	/// large ones have a big oak trunk. Tundra trees carry snow leaves. Blocks are placed with
	/// ESource.TreeGenerator, so a crown reaching into a chunk that exists only on disk loads it
	/// first, and no existing block is overwritten.
	/// </summary>
	public class CTreeGenerator
	{
		private const int SMALL_TRUNK = 4;
		private const int MEDIUM_TRUNK = 6;
		private const int LARGE_TRUNK = 8;

		private readonly CWorld world;

		public CTreeGenerator(CWorld pWorld)
		{
			world = pWorld;
		}

		/// <summary>
		/// A random tree whose trunk starts in the cell (x, y, z), just above the ground.
		/// </summary>
		public void GenerateRandomTree(int x, int y, int z, EBiomeType pBiomeType)
		{
			if (CScriptableSingleton<CConfigDebug>.Instance.noGenerateTrees)
			{
				return;
			}

			int trunkHeight;
			int crownRadius;
			EBlockType trunk = EBlockType.WoodLog;
			float size = Random.value;
			if (size < CConfigTerrain.C_TREE_SMALL_PROBABILITY)
			{
				trunkHeight = SMALL_TRUNK;
				crownRadius = 1;
			}
			else if (size < CConfigTerrain.C_TREE_SMALL_PROBABILITY + CConfigTerrain.C_TREE_MEDIUM_PROBABILITY)
			{
				trunkHeight = MEDIUM_TRUNK;
				crownRadius = 2;
			}
			else
			{
				trunkHeight = LARGE_TRUNK;
				crownRadius = 3;
				trunk = EBlockType.BigOakLog;
			}
			EBlockType leaves = pBiomeType == EBiomeType.Tundra ? EBlockType.SnowLeaves : EBlockType.Leaves;

			for (int i = 0; i < trunkHeight; i++)
			{
				world.CreateBlock(trunk, x, y + i, z, SDirectionInfo.defaultDirection, ESource.TreeGenerator);
			}

			// The crown is a ball around the trunk's top cell, reaching one cell above it; the outer
			// shell is left ragged at random.
			int topY = y + trunkHeight - 1;
			int radiusSquared = crownRadius * crownRadius;
			for (int dx = -crownRadius; dx <= crownRadius; dx++)
			{
				for (int dz = -crownRadius; dz <= crownRadius; dz++)
				{
					for (int dy = -crownRadius; dy <= 1; dy++)
					{
						int distanceSquared = dx * dx + dy * dy + dz * dz;
						if (distanceSquared > radiusSquared + 1)
						{
							continue;
						}
						if (distanceSquared >= radiusSquared && Random.value < 0.3f)
						{
							continue;
						}
						world.CreateBlock(leaves, x + dx, topY + dy, z + dz, SDirectionInfo.defaultDirection, ESource.TreeGenerator);
					}
				}
			}
		}
	}
}
