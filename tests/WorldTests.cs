// Tests of the world and block part of issue 3: the block registry answers for every block type, a
// chunk written by CStorage reads back as the same blocks, and a generated column of the world has
// its ground at the terrain height.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CraftingDead;
using SolvoTix;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class WorldTests : IDisposable
	{
		private readonly string dataPath;
		private readonly string previousDataPath;

		public WorldTests()
		{
			EngineHost.Reset();
			CConfigBlocks.ClearCache();
			dataPath = Path.Combine(Path.GetTempPath(), "h5-world-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dataPath);
			previousDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
			Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
			// The scenes and the model prefabs CConfigBlocks loads, as the program registers them.
			Host.CHost.Register();
		}

		public void Dispose()
		{
			CConfigBlocks.ClearCache();
			EngineHost.Reset();
			Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", previousDataPath);
			try
			{
				Directory.Delete(dataPath, true);
			}
			catch (IOException)
			{
			}
		}

		[Fact]
		public void ConfigBlocks_AnswersForEveryBlockType()
		{
			Array values = Enum.GetValues(typeof(EBlockType));
			var seen = new HashSet<byte>();
			foreach (EBlockType type in values)
			{
				// One byte each, no two names on one value.
				Assert.True(seen.Add((byte)type), type + " shares its value");
				if (type == EBlockType.None)
				{
					Assert.Equal(0, (int)type);
					Assert.Null(CConfigBlocks.GetBlockData(type));
					Assert.Equal(0, CConfigBlocks.GetFoodData(type));
					Assert.Null(CConfigBlocks.GetBlockSprite(type));
					continue;
				}

				CBlockDataBase data = CConfigBlocks.GetBlockData(type);
				Assert.NotNull(data);
				Assert.Equal(type, data.type);
				Assert.Same(data, CConfigBlocks.GetBlockData(type));
				EBlockCategory category = CConfigBlocks.GetBlockCategory(type);
				Assert.Equal(category, data.category);
				Assert.Contains(category, new[] { EBlockCategory.Block, EBlockCategory.Weapon, EBlockCategory.Armor, EBlockCategory.Food, EBlockCategory.Item });
				Assert.True(data.maxHealth > 0, type + " has no health");
				if (CConfigBlocks.GetDamageType(type) == EDamageType.DamageNone)
				{
					Assert.Equal(short.MaxValue, data.maxHealth);
				}
				Assert.True(Enum.IsDefined(typeof(EDamageType), CConfigBlocks.GetDamageType(type)));
				Assert.True(Enum.IsDefined(typeof(EWeaponMaterial), CConfigBlocks.GetWeaponMaterial(type)));
				Assert.Equal(category == EBlockCategory.Food, CConfigBlocks.GetFoodData(type) != 0);
				Assert.Equal(category != EBlockCategory.Block && category != EBlockCategory.Weapon, CConfigBlocks.IsBlockBillboard(category));
				Assert.Equal(data is CGameObjectBlockData, CConfigBlocks.HasBlockGameobjectModel(type));
			}

			Assert.True(CConfigBlocks.IsBlockDoor(EBlockType.DoorIron));
			Assert.False(CConfigBlocks.IsBlockDoor(EBlockType.Chest));
			Assert.True(CConfigBlocks.IsBlockSpikes(EBlockType.WoodSpikes));
			Assert.True(CConfigBlocks.IsBlockPlantOrMushroom(EBlockType.Mushroom2));
			Assert.False(CConfigBlocks.IsBlockPlantOrMushroom(EBlockType.Grass));
			Assert.Equal(EWeaponMaterial.Diamond, CConfigBlocks.GetWeaponMaterial(EBlockType.DiaPickAxe));
			Assert.True(CConfigBlocks.GetFoodData(EBlockType.RottenFlesh) < 0);
			Assert.Equal(EDamageType.DamageNone, CConfigBlocks.GetDamageType(EBlockType.Bedrock));
			Assert.Equal(new[] { CPosition3.zero, CPosition3.up }, ((CGameObjectBlockData)CConfigBlocks.GetBlockData(EBlockType.DoorWood)).blockPositions);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void Chunk_SavedByStorageLoadsBackAsTheSameBlocks(bool pBinary)
		{
			CWorld world = NewUnawakenedWorld(pBinary);
			CChunk chunk = NewChunk(world, new CPosition3(10, 20, -30));
			Assert.Equal("chunk_10,20,-30", chunk.saveFileName);

			var direction = SDirectionInfo.defaultDirection;
			chunk.SetBlock(CConfigBlocks.GetBlockData(EBlockType.Bedrock), new CPosition3(0, 0, 0), ref direction, ESource.DiskLoader, 0);
			chunk.SetBlock(CConfigBlocks.GetBlockData(EBlockType.Grass), new CPosition3(9, 9, 9), ref direction, ESource.DiskLoader, 0);
			var turned = new SDirectionInfo(EDirection.Left, EDirection.Up, ERotation.R90, ERotation.R315);
			chunk.SetBlock(CConfigBlocks.GetBlockData(EBlockType.PlankWood), new CPosition3(3, 4, 5), ref turned, ESource.DiskLoader, 7);
			Assert.Equal(3, chunk.currentBlocks.Count);
			Assert.Null(chunk.GetBlock(new CPosition3(3, 5, 5), true));

			var storage = new CStorage(null);
			storage.SetWorldName("H5World");
			storage.CreateWorldFolder("H5World");
			storage.SaveChunk(chunk, "H5World", pBinary, true, false);
			Assert.True(storage.IsChunkInDisk(chunk.position));
			Assert.Equal(CChunk.SaveState.Saved, chunk.saveState);

			CSerializedChunk loaded = storage.LoadChunkFromDisk(chunk.position, pBinary);
			Assert.Equal(chunk.currentBlocks.Count, loaded.k.Count);

			// The records rebuild the same blocks in a fresh chunk.
			CChunk copy = NewChunk(world, chunk.position);
			for (int i = 0; i < loaded.k.Count; i++)
			{
				SBlockInfo info = loaded.v[i];
				var directions = new SDirectionInfo(info.f, info.y, info.x, info.z);
				copy.SetBlock(CConfigBlocks.GetBlockData(info.t), loaded.k[i], ref directions, ESource.DiskLoader, info.h);
			}
			Assert.Equal(chunk.currentBlocks.Count, copy.currentBlocks.Count);
			foreach (var pair in chunk.currentBlocks)
			{
				CBlock original = pair.Value;
				CBlock restored = copy.GetBlock(pair.Key, true);
				Assert.NotNull(restored);
				Assert.Equal(original.blockInfo.ToString(), restored.blockInfo.ToString());
				Assert.Equal(original.health, restored.health);
				Assert.Equal(original.globalPosition, restored.globalPosition);
			}
			Assert.Equal((short)7, copy.GetBlock(new CPosition3(3, 4, 5), true).health);
			Assert.Null(copy.GetBlock(new CPosition3(3, 5, 5), true));
		}

		/// <summary>
		/// A new world is started the way the game does it (new game, game scene) and generated;
		/// the column at (3, 4) then has bedrock at 0, no gap up to the terrain height, and grass or
		/// ground on top.
		/// </summary>
		[Fact]
		public void GeneratedColumn_HasGroundAtItsHeight()
		{
			CScriptableSingleton<CConfigDebug>.Instance.noGeneratePOI = true;
			// Without the first-start help the game unpauses as soon as the world is built.
			CScriptableSingleton<CConfigDebug>.Instance.noShowHelp = true;
			CCraftingDead.Instance.SetNewGame(CCraftingDead.EGameMode.SurvivalMode, "H5Column", CTexturePackManager.ETexturePack.Normal);
			CCraftingDead.Instance.LoadGameScene();
			EngineHost.RunFrame();

			CWorld world = CInGameController.Instance.world;
			for (int frame = 0; frame < 20000; frame++)
			{
				EngineHost.RunFrame();
				if (world.currentChunks.Count > 0 && world.chunksToGenerate.Count == 0 && world.chunksToLoad.Count == 0 && !CInGameController.Instance.paused)
				{
					break;
				}
			}
			Assert.False(CInGameController.Instance.paused, "the world never finished loading");
			Assert.Empty(world.chunksToGenerate);

			const int x = 3, z = 4;
			int height = CInGameController.Instance.chunkRecycler.ActualChunkGenerator.terrainGenerator.GetRandomHeight(x, z);
			Assert.Equal(EBlockType.Bedrock, world.GetBlock(new CPosition3(x, 0, z)).type);
			for (int y = 1; y < height; y++)
			{
				Assert.NotNull(world.GetBlock(new CPosition3(x, y, z)));
			}
			Assert.Contains(world.GetBlock(new CPosition3(x, height, z)).type, new[] { EBlockType.Grass, EBlockType.Ground });
			Assert.True(world.GetHighestBlockHeight(x, z) >= height);
		}

		/// <summary>
		/// A new stretch of land draws its biome by the weights (Field 1, Desert 10, Tundra 10), and
		/// never the biome it leaves.
		/// </summary>
		[Fact]
		public void BiomePick_FollowsTheWeightsAndLeavesOutTheBiomeLeft()
		{
			var counts = new Dictionary<EBiomeType, int> { { EBiomeType.Field, 0 }, { EBiomeType.Desert, 0 }, { EBiomeType.Tundra, 0 } };
			for (int i = 0; i < 2100; i++)
			{
				counts[CConfigTerrain.GetRandomBiomeGenerator().generatorType]++;
				Assert.NotEqual(EBiomeType.Desert, CConfigTerrain.GetRandomBiomeGenerator(EBiomeType.Desert).generatorType);
			}
			Assert.InRange(counts[EBiomeType.Field], 40, 160);
			Assert.InRange(counts[EBiomeType.Tundra], 850, 1150);
		}

		#region Helpers
		/// <summary>
		/// A CWorld component on a prefab (so it never wakes and has no queues): it only answers the
		/// save format (chunk format 1 and later is binary) to the chunks that save through it, so the
		/// chunks here are filled with SetBlock alone.
		/// </summary>
		private static CWorld NewUnawakenedWorld(bool pBinary)
		{
			GameObject prefab = EngineHost.NewPrefab("World");
			CWorld world = prefab.AddComponent<CWorld>();
			typeof(CWorld).GetProperty("chunk_version").SetValue(world, pBinary ? 1 : 0);
			return world;
		}

		/// <summary>
		/// A chunk made from a chunk prefab as CWorld.CreateNewChunk makes it, placed at pPosition,
		/// working with pWorld.
		/// </summary>
		private static CChunk NewChunk(CWorld pWorld, CPosition3 pPosition)
		{
			GameObject prefab = EngineHost.NewPrefab("Chunk");
			prefab.AddComponent<MeshFilter>();
			prefab.AddComponent<MeshRenderer>();
			prefab.AddComponent<MeshCollider>();
			CChunk prefabChunk = prefab.AddComponent<CChunk>();
			GameObject transparent = new GameObject("Transparent");
			transparent.transform.SetParent(prefab.transform, false);
			MeshFilter transparentFilter = transparent.AddComponent<MeshFilter>();
			transparent.AddComponent<MeshRenderer>();
			typeof(CChunk).GetField("meshFilterTransparent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(prefabChunk, transparentFilter);

			CChunk chunk = UnityEngine.Object.Instantiate(prefab).GetComponent<CChunk>();
			typeof(CChunk).GetField("worldValue", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(chunk, pWorld);
			chunk.Init(pPosition);
			return chunk;
		}
		#endregion Helpers
	}
}

