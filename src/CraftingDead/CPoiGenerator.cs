/*
 * Keeps serialized points of interest in a cache keyed by name. The cache is filled from storage
 * for every configured name at construction and can be refreshed one name at a time. Loading a map
 * disables the current chunks, loads and restarts the world, then fills or loads each column of
 * the editor map area. Loading a point of interest first lays ground and clears the loaded chunks,
 * then places it at the origin.
 */
using System;
using System.Collections.Generic;

namespace CraftingDead
{
	public partial class CPoiGenerator
	{
		private CWorld world;
		private Dictionary<string, CSerializedPoi> poiCache;

		public CPoiGenerator(CWorld pWorld)
		{
			var poiNames = CConfigTerrain.GetAllPoiNames();
			world = pWorld;
			poiCache = new Dictionary<string, CSerializedPoi>(poiNames.Length);
			foreach (var name in poiNames)
			{
				UpdatePoi(name);
			}
		}

		public void UpdatePoi(string pPoiName)
		{
			UpdatePoi(pPoiName, CStorage.LoadPoi(pPoiName));
		}

		public void UpdatePoi(string pPoiName, CSerializedPoi pPoiData)
		{
			// The indexer adds an unknown name and replaces an existing entry.
			poiCache[pPoiName] = pPoiData;
		}

		public bool GeneratePoi(CWorld pWorld, CPosition3 pBlockPosition, string pPoiName)
		{
			SPoiPosInfo info;
			return GeneratePoi(pWorld, pBlockPosition, pPoiName, out info);
		}

		public bool SetPoi(CPosition3 pPosition, string pPoiName, out SPoiPosInfo pLimits)
		{
			if(GeneratePoi(world, pPosition, pPoiName, out pLimits))
			{
				// A placement whose limits match on x and y is reported as failed; z is not
				// compared.
				if(pLimits.limitMin.x == pLimits.limitMax.x && pLimits.limitMin.y == pLimits.limitMax.y)
				{
					return false;
				}
				else
				{
					return true;
				}
			}

			return false;
		}

		public void LoadMap(string pName)
		{
			var inGameController = CInGameController.Instance;
			foreach(var keyValue in inGameController.world.currentChunks)
			{
				keyValue.Value.Disable();
			}
			CCraftingDead.Instance.storage.LoadWorld(pName, false);
			// The world is now a map from the map folder, so its chunks are read from there too.
			inGameController.world.StartGenerate(true);

			int sizeX = inGameController.world.EditorMapSize.x;
			int sizeZ = inGameController.world.EditorMapSize.z;
			int sizeY = inGameController.world.EditorMapSize.y;

			CPosition3 start = CWorld.GetClosestChunkPosition(-sizeX, 0, -sizeZ);
			CPosition3 end = CWorld.GetClosestChunkPosition(sizeX, 0, sizeZ);

			for (int x = start.x; x <= end.x; x += 10)
			{
				for (int z = start.z; z <= end.z; z += 10)
				{
					// pCustomSize keeps its default of false, so new columns are clamped to
					// C_PLAIN_WORLD_SIZE and filled with Ground and Grass, while saved columns are
					// loaded from storage.
					inGameController.levelGenerator.GeneratePlainVerticalChunks(x, z, sizeY);
				}
			}
			inGameController.levelGenerator.SetEditorHelpers();
		}

		public void LoadPoi(string pName)
		{
			var inGameController = CInGameController.Instance;
			int visibility = inGameController.levelGenerator.chunksVisibility;
			foreach(KeyValuePair<CPosition3, CChunk> pair in inGameController.world.currentChunks)
			{
				CChunk chunk = pair.Value;

				// The ground fill is clamped to the range -visibility..visibility around the
				// origin; it fills the chunk's row 0 at local x,z.
				int startX = Math.Abs((chunk.position.x < -visibility) ? chunk.position.x + visibility : 0);
				// With visibility 15, a chunk at x -20 fills local 5..9 (world -15..-11), and a
				// chunk at x 10 fills local 0..4 (world 10..14).
				int endX = (chunk.position.x + 10 <= visibility) ? 10 : startX + (visibility - chunk.position.x);
				
				int startZ = Math.Abs((chunk.position.z < -visibility) ? chunk.position.z + visibility : 0);
				int endZ = (chunk.position.z + 10 <= visibility) ? 10 : startZ + (visibility - chunk.position.z);

				for (int x = startX; x < endX; x++)
				{
					for (int z = startZ; z < endZ; z++)
					{
						var block = chunk.GetBlock(x, 0, z);
						// Existing Grass is kept; an empty cell or any other block becomes Ground.
						if(block == null || block.type != EBlockType.Grass)
						{
							inGameController.world.CreateBlock(EBlockType.Ground, chunk.position.x + x, chunk.position.y, chunk.position.z + z, SDirectionInfo.defaultDirection, ESource.PoiGenerator);
						}
					}
				}
		
				//Vycisteni
				for (int x = 0; x < 10; x++)
				{
					for (int z = 0; z < 10; z++)
					{
						for (int y = 0; y < 10; y++)
						{
							// Row 0 survives only in chunks whose transform y truncates to 0, so
							// the ground just laid there stays; in higher chunks row 0 is cleared
							// too.
							if(y == 0)
							{
								if ((int)pair.Value.transform.position.y == 0)
								{
									continue;
								}
							}

							if (chunk.GetBlock(x, y, z) != null)
							{
								chunk.RemoveBlock(new CPosition3(x, y, z), ESource.PoiGenerator);
							}
						}
					}
				}
			}

			// The point of interest is read from its file (it may be new since the cache was
			// filled) and placed at the origin after the area has been cleared.
			UpdatePoi(pName);
			GeneratePoi(inGameController.world, CPosition3.zero, pName);
		}

	}
}
