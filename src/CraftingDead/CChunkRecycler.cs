/*
 * Streams chunks around the player: chunk objects are pooled in a queue, handed out for in-bounds
 * positions and returned to the pool once they are too far away. After OnDynamicWorldGenerated
 * enables the component, Update compares the player's chunk on x and z with the last one. On a
 * change, or after SetChunkVisibility, it first removes distant chunks and then has a per-column
 * generator from the biome controller build the columns around the player. SetChunkVisibility must
 * run before the first Update, since nearPositions and the removal distance come from it.
 */
using UnityEngine;
using System.Collections.Generic;
using SolvoTix;

namespace CraftingDead
{
	public class CChunkRecycler : CMonoBehaviour
	{
		private Transform playerTransform;
		private CWorld world;

		private Queue<CChunk> chunksQueue;
		private List<CChunk> chunksToRemove;

		private CPosition3 oldChunkPosition;

		int lastVisibleChunkPos;

		public int chunksVisibility { get; private set; }
		private bool chunksVisibilityChanged = false;
		private CPosition2[] nearPositions;

		private CBiomeController biomeController;

		public CChunkGenerator ActualChunkGenerator { get; private set; }

		public int UnusedChunks { get { return chunksQueue.Count; } }

		private void Awake ()
		{
			var inGameController = CInGameController.Instance;
			world = inGameController.world;
			playerTransform = inGameController.playerTransform;
			chunksQueue = new Queue<CChunk>();
			biomeController = new CBiomeController();
			chunksToRemove = new List<CChunk>();

			ActualChunkGenerator = biomeController.Init(
				pMinimalNumChunks: CConfigTerrain.MINIMAL_CHUNKS_BIOME,
				pMinimalBiomeSize: CConfigTerrain.MINIMAL_BIOME_SIZE,
				pBiomeType: CScriptableSingleton<CConfigDebug>.Instance.biome.enabled ? CScriptableSingleton<CConfigDebug>.Instance.biome.type : CConfigTerrain.INITIAL_BIOME_TYPE,
				pChanceToBiotopChange: CConfigTerrain.CHANCE_TO_BIOTOP_CHANGE
				);

			CAssert.AutoCheck(this);
		}

		public void PreinstantiateChunks (int pChunksCount)
		{
			for (int i = 0; i < pChunksCount; i++)
			{
				chunksQueue.Enqueue(world.CreateNewChunk());
			}
		}

		public void SetChunkVisibility(int pChunksVisibility)
		{
			chunksVisibility = pChunksVisibility;
			// Chunk positions step by 10 blocks, so visibility 3 gives 40: a chunk whose x or z
			// differs from the player's chunk by more than 40 is removed.
			lastVisibleChunkPos = (pChunksVisibility + 1) * 10;
			chunksVisibilityChanged = true;
			nearPositions = CUtility.GetNearPositionsToRange(CPosition2.zero, chunksVisibility);
		}

		public void OnDynamicWorldGenerated()
		{
			Vector3 playerPosition = playerTransform.position;
			oldChunkPosition = CWorld.GetClosestChunkPosition(new CPosition3((int)playerPosition.x, (int)playerPosition.y, (int)playerPosition.z));

			PreinstantiateChunks(20);
			enabled = true;
		}

		public CChunk ReceiveNewChunk(CPosition3 pPosition)
		{
			// Bounds are inclusive, so a position exactly on MaxWorldSizeBlocks still gets a
			// chunk; anything outside returns null and leaves the pool untouched.
			if (pPosition.x < world.MinWorldSizeBlocks.x || pPosition.x > world.MaxWorldSizeBlocks.x ||
				pPosition.y < world.MinWorldSizeBlocks.y || pPosition.y > world.MaxWorldSizeBlocks.y ||
				pPosition.z < world.MinWorldSizeBlocks.z || pPosition.z > world.MaxWorldSizeBlocks.z)
			{
				return null;
			}

			CChunk chunk = (chunksQueue.Count > 0) ? chunksQueue.Dequeue() : world.CreateNewChunk();
			chunk.Init(pPosition);

			// Init gets the block position, but the key in currentChunks is that position divided
			// by world.chunkSize, with integer division truncating toward zero.
			pPosition.x /= world.chunkSize;
			pPosition.y /= world.chunkSize;
			pPosition.z /= world.chunkSize;

			world.currentChunks.Add(pPosition, chunk);

			return chunk;
		}

		private void Update ()
		{
			CPosition3 closestChunkPos = CWorld.GetClosestChunkPosition(playerTransform.position);
			// Only x and z are compared, so moving up or down within the same column triggers
			// nothing. Old chunks are recycled first, so they are already queued when the new
			// columns are generated.
			if (closestChunkPos.x != oldChunkPosition.x ||
				closestChunkPos.z != oldChunkPosition.z ||
				chunksVisibilityChanged
			)
			{
				chunksVisibilityChanged = false;
				oldChunkPosition = closestChunkPos;

				RemoveOldChunks(closestChunkPos);
				CreateNewChunks(closestChunkPos);
			}
		}

		private void RemoveOldChunks(CPosition3 pChunkPosition)
		{
			CPosition2 processedRemovedPosition = CPosition2.zero;

			foreach (KeyValuePair<CPosition3, CChunk> keyValue in world.currentChunks)
			{
				CPosition3 currentPosition = keyValue.Value.position;

				if (currentPosition.x - pChunkPosition.x > lastVisibleChunkPos || currentPosition.x - pChunkPosition.x < -lastVisibleChunkPos ||
					currentPosition.z - pChunkPosition.z > lastVisibleChunkPos || currentPosition.z - pChunkPosition.z < -lastVisibleChunkPos)
				{
					CChunk chunk = world.GetChunkByChunkPosition(currentPosition);
					if (!chunk)
					{
						continue;
					}

					chunksToRemove.Add(chunk);
					// The 2D processed key is the block position divided by 10, with z stored in
					// y: a chunk at (-40, y, 30) clears key (-4, 3).
					processedRemovedPosition.x = currentPosition.x / 10;
					processedRemovedPosition.y = currentPosition.z / 10;

					world.currentProcessedChunks2D.Remove(processedRemovedPosition);
				}
			}

			// Recycling waits until the foreach over currentChunks has finished, because it goes
			// through world.RemoveChunk.
			for (int i = 0; i < chunksToRemove.Count; i++)
			{
				RecycleChunk(chunksToRemove[i]);
			}
			chunksToRemove.Clear();
		}

		public void RecycleChunk(CChunk chunk)
		{
			// Chunks that are still loading, or have a save pending or running, are skipped and
			// stay in the world; the next removal pass checks them again.
			if (chunk.needsToLoad || chunk.saveState == CChunk.SaveState.WantsToSave || chunk.saveState == CChunk.SaveState.Saving)
			{
				return;
			}

			world.RemoveChunk(chunk);
			chunksQueue.Enqueue(chunk);
		}

		private void CreateNewChunks(CPosition3 chunkPosition)
		{
			// The loop starts at index 1, so nearPositions[0] is never generated here. Offsets are
			// scaled by 10: offset (1, -2) around player chunk (30, y, 50) gives column (40, 30).
			for (int i = 1; i < nearPositions.Length; i++)
			{
				CPosition2 nearPosition = nearPositions[i];
				nearPosition.x = (nearPosition.x * 10) + chunkPosition.x;
				nearPosition.y = (nearPosition.y * 10) + chunkPosition.z;

				// A generator is picked for each column, so ActualChunkGenerator ends up holding
				// the one for the last column processed.
				ActualChunkGenerator = biomeController.GetRandomGenerator(new CPosition3(nearPosition.x, chunkPosition.y, nearPosition.y));
				ActualChunkGenerator.GenerateVerticalChunks(nearPosition.x, nearPosition.y, ESource.ChunkRecycler);
			}
		}
	}
}
