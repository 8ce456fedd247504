namespace CraftingDead
{
	/// <summary>
	/// Placing a point of interest (a building) into the world.
	/// </summary>
	public partial class CPoiGenerator
	{
		/// <summary>
		/// Builds the point of interest pPoiName with its origin at pBlockPosition. The stored
		/// positions are relative to that origin: the editor builds on a floor at height 0 around
		/// the world origin, so a building stands on the cell pBlockPosition marks (the surface).
		/// Its blocks may overwrite what is there (ESource.PoiGenerator); the secondary cells of
		/// multi-cell objects are rebuilt by their main cells, and each chest gets its (empty) chest
		/// entry so it can be opened. pLimits receives the horizontal extent relative to the origin
		/// (limitMin/limitMax hold x and z). Returns false, with empty limits, when the point of
		/// interest is unknown or its data is missing.
		/// </summary>
		public bool GeneratePoi(CWorld pWorld, CPosition3 pBlockPosition, string pPoiName, out SPoiPosInfo pLimits)
		{
			CSerializedPoi poi;
			if (pPoiName == null || !poiCache.TryGetValue(pPoiName, out poi) || poi == null || poi._k == null || poi._k.Length < 2)
			{
				pLimits = SPoiPosInfo.empty;
				return false;
			}

			// Entries 0 and 1 are the minimum and maximum corners, not blocks.
			CPosition3 min = poi._k[0];
			CPosition3 max = poi._k[1];
			pLimits = new SPoiPosInfo(new CPosition2(min.x, min.z), new CPosition2(max.x, max.z));

			for (int i = 2; i < poi._k.Length; i++)
			{
				SBlockInfo blockInfo = poi._v[i];
				if (blockInfo.t == EBlockType.None || blockInfo.t == EBlockType.Placeholder)
				{
					continue;
				}

				CPosition3 position = pBlockPosition + poi._k[i];
				CBlock block = pWorld.CreateBlock(blockInfo, position, ESource.PoiGenerator);
				if (block != null && blockInfo.t == EBlockType.Chest && pWorld.GetChest(position) == null)
				{
					pWorld.chestMap[position] = new CObjectChest(position.ToVector3());
				}
			}
			return true;
		}
	}
}
