/*
 * Builds the starting level in one of two ways: a flat block fill bounded by a configured or
 * editor map size, or dynamic chunk columns around a centre point. Either way it yields a progress
 * value after each column. Start takes the world and the recycler's current chunk generator from
 * CInGameController, so the recycler's Awake must already have set that generator, and later
 * changes to it are not seen here. Editor modes force plain terrain whatever is serialized.
 * Separate calls size the four border colliders and show the editor helpers.
 */
using System.Collections;
using System.Collections.Generic;
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
	public class CLevelGenerator : CMonoBehaviour
	{
		[SerializeField, Tooltip("Kostka oznacujici center editoru")]
		private GameObject editorHelpers;

		[SerializeField, Tooltip("Collider")]
		private GameObject groundCollider;

		[SerializeField, Tooltip("Collider")]
		private BoxCollider northCollider;
		[SerializeField, Tooltip("Collider")]
		private BoxCollider southCollider;
		[SerializeField, Tooltip("Collider")]
		private BoxCollider eastCollider;
		[SerializeField, Tooltip("Collider")]
		private BoxCollider westCollider;

		[SerializeField, Tooltip("Typ generovaneho sveta")]
		private ETerrainType terrainType = ETerrainType.Dynamic;

		public int chunksVisibility { get; private set; }
		public int lineChunksCount { get { return 2 * chunksVisibility + 1; } }
		/// <summary>
		/// This is the side of the square of columns around the centre: visibility 2 gives 5 per
		/// line and 25 in total.
		/// </summary>
		public int totalChunksCount { get { int lineChunksCount = this.lineChunksCount; return lineChunksCount * lineChunksCount; } }

		public ETerrainType generatorType { get { return terrainType; } }

		private CWorld world;
		private CChunkGenerator chunkGenerator;

		private void Awake()
		{
			CAssert.AutoCheck(this);
		}

		private void Start ()
		{
			CInGameController inGameController = CInGameController.Instance;
			world = inGameController.world;
			chunkGenerator = inGameController.chunkRecycler.ActualChunkGenerator;

			if(world.gameMode == CCraftingDead.EGameMode.EditorPoi || world.gameMode == CCraftingDead.EGameMode.EditorMap)
			{
				terrainType = ETerrainType.Plain;
			}
		}
		
		public void SetChunkVisibility(int pChunksVisibility)
		{
			chunksVisibility = pChunksVisibility;
		}

		public void ComputeBorders()
		{
			Vector3 position;

			//Z
			position = northCollider.center;
			// The north and east walls sit one chunkSize beyond the max bound, and the south and
			// west walls one chunkSize plus one block beyond the negative bound. Each wall spans
			// twice the world size along its length.
			position.z = world.MaxWorldSizeBlocks.z + world.chunkSize;
			northCollider.center = position;
			Vector3 scale = northCollider.size;
			scale.x = world.WorldSizeBlocks.x * 2;
			northCollider.size = scale;

			position = southCollider.center;
			position.z = -world.MaxWorldSizeBlocks.z - world.chunkSize - 1;
			southCollider.center = position;
			scale = southCollider.size;
			scale.x = world.WorldSizeBlocks.x * 2;
			southCollider.size = scale;

			//X
			position = eastCollider.center;
			position.x = world.MaxWorldSizeBlocks.x + world.chunkSize;
			eastCollider.center = position;
			scale = eastCollider.size;
			scale.z = world.WorldSizeBlocks.z * 2;
			eastCollider.size = scale;

			position = westCollider.center;
			position.x = -world.MaxWorldSizeBlocks.x - world.chunkSize - 1;
			westCollider.center = position;
			scale = westCollider.size;
			scale.z = world.WorldSizeBlocks.z * 2;
			westCollider.size = scale;
		}

		public void SetEditorHelpers()
		{
			// Reads the debug config's game mode, not world.gameMode as Start does.
			if(CScriptableSingleton<CConfigDebug>.Instance.gameMode == CCraftingDead.EGameMode.EditorPoi ||
				CScriptableSingleton<CConfigDebug>.Instance.gameMode == CCraftingDead.EGameMode.EditorMap)
			{
				if(!CScriptableSingleton<CConfigDebug>.Instance.noEditorModeHelpers)
				{
					editorHelpers.SetActive(true);

					editorHelpers.transform.position = new Vector3(0, world.EditorMapSize.y - 1, 0);
					float x = world.EditorMapSize.x * 0.2f;
					float z = world.EditorMapSize.z * 0.2f;

					// Children 1 and 2 are stretched to a fifth of the map size along x and z.
					editorHelpers.transform.GetChild(1).localScale = new Vector3(x, 0.6f, 0.005f);
					editorHelpers.transform.GetChild(2).localScale = new Vector3(0.005f, 0.6f, z);
				}
				

				if(CScriptableSingleton<CConfigDebug>.Instance.gameMode == CCraftingDead.EGameMode.EditorMap)
				{
					// The scale is (2 * size + 1) / 10 on x and z, so a size of 50 gives 10.1.
					groundCollider.transform.localScale = new Vector3((world.EditorMapSize.x * 2 + 1) / 10.0f, 1, (world.EditorMapSize.z * 2 + 1) / 10.0f);
				}
			}
		}

		public IEnumerator GenerateLevel(int x, int z, ESource pSource)
		{
			switch (terrainType)
			{
				case ETerrainType.Plain:

					if(CScriptableSingleton<CConfigDebug>.Instance.gameMode == CCraftingDead.EGameMode.EditorMap)
					{
						// Only the editor map uses the world's editor size and block types; any
						// other plain level uses C_PLAIN_WORLD_SIZE, one block high, with Ground
						// and Grass.
						yield return GeneratePlainBlocks(true, world.EditorInsideBlock, world.EditorTopBlock);
					}
					else
					{
						yield return GeneratePlainBlocks(false);
					}	
					break;

				case ETerrainType.Dynamic:
					yield return GenerateDynamicInitialChunks(x, z, pSource);
					break;
			}
		}
		
		private IEnumerator GenerateDynamicInitialChunks(int centerX, int centerZ, ESource pSource)
		{
			// Dividing by lineChunksCount² / 100 makes the yielded value reach 100 on the last
			// column: visibility 2 gives 25 columns and maxJobs 0.25, so the first yield is 4.
			float maxJobs = (lineChunksCount * lineChunksCount) / 100.0f;
			int currentJob = 0;

			// Columns are 10 blocks apart, so the range covers chunksVisibility columns on each
			// side of the centre's chunk.
			int halfWidth = 10 * chunksVisibility;

			CPosition3 closestChunkPos = CWorld.GetClosestChunkPosition(centerX, 0, centerZ);				//Vsechny vlevo dole

			int startX = -halfWidth + closestChunkPos.x;
			int endX = halfWidth + closestChunkPos.x;
			int startZ = -halfWidth + closestChunkPos.z;
			int endZ = halfWidth + closestChunkPos.z;

			for (int x = startX; x <= endX; x += 10)
			{
				for (int z = startZ; z <= endZ; z += 10)
				{
					chunkGenerator.GenerateVerticalChunks(x, z, pSource);
					yield return ++currentJob / maxJobs;
				}
			}
		}

		private IEnumerator GeneratePlainBlocks(bool pCustomSize = false, EBlockType pInsideBlock = EBlockType.Ground, EBlockType pTopBlock= EBlockType.Grass)
		{
			int sizeX;
			int sizeZ;
			int sizeY;

			if (pCustomSize)
			{
				sizeX = world.EditorMapSize.x;
				sizeZ = world.EditorMapSize.z;
				sizeY = world.EditorMapSize.y;
			}
			else
			{
				sizeX = CConfigTerrain.C_PLAIN_WORLD_SIZE;
				sizeZ = CConfigTerrain.C_PLAIN_WORLD_SIZE;
				sizeY = 1;
			}

			// The progress scale comes from sizeX alone: sizeX 50 gives (5 * 2)² / 100 = 1, so
			// each column adds 1 to the yielded value.
			float iterations = Mathf.Pow(Mathf.Ceil(sizeX / 10.0f) * 2, 2) / 100.0f;
			int totalIterations = 0;

			CPosition3 start = CWorld.GetClosestChunkPosition(-sizeX, 0, -sizeZ);
			CPosition3 end = CWorld.GetClosestChunkPosition(sizeX, 0, sizeZ);

			for (int x = start.x; x <= end.x; x += 10)
			{
				for (int z = start.z; z <= end.z; z += 10)
				{
					GeneratePlainVerticalChunks(x, z, sizeY, pCustomSize, pInsideBlock, pTopBlock);

					yield return ++totalIterations / iterations;
				}
			}
		}

		public void GeneratePlainVerticalChunks(int pChunkPosX, int pChunkPosZ, int pHeight, bool pCustomSize = false, EBlockType pInsideBlock = EBlockType.Ground, EBlockType pTopBlock = EBlockType.Grass)
		{
			CBitField64 chunksGenerated;
			// A column with saved chunks (a non-zero bit field under key x / 10, z / 10) is loaded
			// from storage instead of being filled.
			bool saveExists = world.allProcessedChunks2D.TryGetValue(new CPosition2(pChunkPosX / 10, pChunkPosZ / 10), out chunksGenerated);

			if (saveExists && (ulong)chunksGenerated > 0)
			{
				CCraftingDead.Instance.storage.LoadVerticalChunks(pChunkPosX, pChunkPosZ, chunksGenerated, world, ESource.InitWorldGenerator, world.SupportBinnarySave, !world.EditorLoadMap);
				return;
			}

			int sizeX;
			int sizeZ;
			if (pCustomSize)
			{
				sizeX = world.EditorMapSize.x;
				sizeZ = world.EditorMapSize.z;
			}
			else
			{
				sizeX = CConfigTerrain.C_PLAIN_WORLD_SIZE;
				sizeZ = CConfigTerrain.C_PLAIN_WORLD_SIZE;
			}


			// The fill is clamped to -size..size inclusive: with size 25, the column at 20 fills x
			// 20..25 and the column at -30 fills x -25..-21.
			int startX = (pChunkPosX < -sizeX) ? -sizeX : pChunkPosX;
			int endX = Mathf.Min(pChunkPosX + 10, sizeX + 1);
			
			int startZ = (pChunkPosZ < -sizeZ) ? -sizeZ : pChunkPosZ;
			int endZ = Mathf.Min(pChunkPosZ + 10, sizeZ + 1);

			// For an original height h, inside blocks fill y 0..h-2 and the top block goes at h-1;
			// h = 1 places only the top block, at y 0.
			pHeight--;

			for (int x = startX; x < endX; x++)
			{
				for (int z = startZ; z < endZ; z++)
				{
					for (int y = 0; y < pHeight; y++)
					{
						world.CreateBlock(pInsideBlock, x, y, z, SDirectionInfo.defaultDirection, ESource.InitWorldGenerator);
					}
					world.CreateBlock(pTopBlock, x, pHeight, z, SDirectionInfo.defaultDirection, ESource.InitWorldGenerator);
				}
			}

			// Every chunk in currentChunks is marked processed, not only the chunks of this
			// column.
			foreach(KeyValuePair<CPosition3, CChunk> pair in world.currentChunks)
			{
				pair.Value.processed = true;
			}
		}
	}
}
