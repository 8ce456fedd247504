using System.Collections.Generic;

namespace CraftingDead
{
	/// <summary>
	/// Brings data of saves older than the current world version up to date after they are loaded.
	/// </summary>
	public class CWorldFixer
	{
		private readonly CWorld world;

		public CWorldFixer(CWorld pWorld)
		{
			world = pWorld;
		}

		/// <summary>
		/// Saves before version 8 kept no list of respawn points; the beds were only blocks. The
		/// respawn points are rebuilt from the beds in the loaded chunks (one cell above each bed,
		/// as CWorld records a new bed), keeping the points already known and their order, and
		/// without duplicates.
		/// </summary>
		public List<CPosition3> FixBeds()
		{
			var respawnPositions = new List<CPosition3>(world.bedPositions);
			foreach (CChunk chunk in world.currentChunks.Values)
			{
				foreach (CBlock block in chunk.currentBlocks.Values)
				{
					if (block.type != EBlockType.Bed)
					{
						continue;
					}
					CPosition3 respawnPosition = block.globalPosition + CPosition3.up;
					if (!respawnPositions.Contains(respawnPosition))
					{
						respawnPositions.Add(respawnPosition);
					}
				}
			}
			return respawnPositions;
		}
	}
}
