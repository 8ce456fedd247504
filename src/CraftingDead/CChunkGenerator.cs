/*
 * Shared base for biome chunk generators: it links a generator to the world, the storage and the
 * NPC manager, and it owns a height field used by the subclasses. GenerateVerticalChunks claims a
 * column once and reads its bit map of stored chunks. It then either loads those chunks or walks
 * from the highest terrain chunk down to y 0, building content at once during initial loads and
 * queueing it otherwise. CreateChunkContent loads a chunk and, unless the source is the disk
 * loader, passes it to the subclass's GenerateRandomChunk. Init must run before any of this, since
 * the other members read the references it sets.
 */
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
  public abstract class CChunkGenerator
  {
    /// <summary>
    /// Zero-size rect whose Contains is false for every point; subclasses use it when a chunk has
    /// no POI footprint.
    /// </summary>
    protected readonly Rect emptyRect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
    protected CWorld world;
    protected CStorage storage;
    protected CNpcManager npcManager;
    /// <summary>
    /// Sum of the rare block weights, set in Init; a random value below it picks a rare block in
    /// GetRareBlock.
    /// </summary>
    protected float totalRareBlocksProbability;
    public readonly EBiomeType generatorType;

    public abstract void GenerateRandomChunk(CPosition3 pChunkPos, ESource pSource);

    public CTreeGenerator treeGenerator
    {
      get
      {
        return this.world.treeGenerator;
      }
    }

    public CPoiGenerator poiGenerator
    {
      get
      {
        return this.world.poiGenerator;
      }
    }

    public CDynamicTerrainGenerator terrainGenerator { get; protected set; }

    protected CChunkGenerator(EBiomeType pBiomeType)
    {
      this.generatorType = pBiomeType;
    }

    public void Init()
    {
      this.storage = CSingleton<CCraftingDead>.Instance.storage;
      this.world = CSingleton<CInGameController>.Instance.world;
      this.npcManager = CSingleton<CInGameController>.Instance.npcManager;
      // The third argument is drawn anew for each generator and each Init call, from 1 to 1023,
      // because the int overload of Range excludes its maximum.
      this.terrainGenerator = new CDynamicTerrainGenerator(CConfigTerrain.C_GEN_MIN_HEIGHT, CConfigTerrain.C_GEN_MAX_HEIGHT, UnityEngine.Random.Range(1, 1024));
      this.totalRareBlocksProbability = 0.0f;
      for (int index = 0; index < CConfigTerrain.blocksRareGeneratorData.Count; ++index)
        this.totalRareBlocksProbability += CConfigTerrain.blocksRareGeneratorData[index].Item2;
    }

    public void GenerateVerticalChunks(int x, int z, ESource pSource)
    {
      // Block coordinates divided by 10 give the column key, so x 30, z -20 maps to (3, -2).
      CPosition2 key = new CPosition2(x / 10, z / 10);
      // Add returns false when the column is already in progress, which stops a second pass from
      // loading or generating it twice.
      if (!this.world.currentProcessedChunks2D.Add(key))
        return;
      CBitField64 bitField = 0UL;
      bool found = this.world.allProcessedChunks2D.TryGetValue(key, out bitField);
      // A nonzero bit map means some chunks of this column were stored; a missing or zero entry
      // sends the column to fresh generation.
      if (found && (ulong) bitField > 0UL)
      {
        switch (pSource)
        {
          case ESource.InitWorldGenerator:
          case ESource.InitDiskLoader:
          case ESource.RespawnLoader:
            // Initial and respawn loads read the stored chunks from storage at once; other sources
            // queue disk loads through LoadVerticalChunks.
            this.storage.LoadVerticalChunks(x, z, bitField, this.world, pSource, this.world.SupportBinnarySave, true);
            break;
          default:
            this.LoadVerticalChunks(x, z, bitField);
            break;
        }
      }
      else
      {
        this.world.allProcessedChunks2D[key] = 0;
        int maxHeight = this.GetMax(x, z);
        // Starts at the chunk y that GetClosestChunkCoord gives for the tallest column height, and
        // steps down 10 blocks per chunk until y 0 is done.
        for (CPosition3 chunkPos = new CPosition3(x, CWorld.GetClosestChunkCoord(maxHeight), z); chunkPos.y >= 0; chunkPos.y -= 10)
        {
          switch (pSource)
          {
            case ESource.InitWorldGenerator:
            case ESource.InitDiskLoader:
            case ESource.RespawnLoader:
              // Initial sources build each chunk immediately; other sources queue it for the world
              // generator.
              this.CreateChunkContent(chunkPos, pSource);
              continue;
            default:
              this.world.AddPositionToGenerateQueue(chunkPos, ESource.WorldGenerator);
              continue;
          }
        }
      }
    }

    public void LoadVerticalChunks(int pChunkPosX, int pChunkPosZ, CBitField64 pChunksMap)
    {
      // A zero map takes the older path, which queues every chunk in the column.
      if ((ulong) pChunksMap == 0UL)
        this.LoadVerticalChunksOld(pChunkPosX, pChunkPosZ);
      else
        this.LoadVerticalChunksNew(pChunkPosX, pChunkPosZ, pChunksMap);
    }

    private void LoadVerticalChunksOld(int pChunkPosX, int pChunkPosZ)
    {
      // Queues chunk bottoms at 0, 10, 20 and so on while they stay below the world height in
      // blocks.
      int y = this.world.MaxWorldSizeBlocks.y;
      for (CPosition3 chunkPos = new CPosition3(pChunkPosX, 0, pChunkPosZ); chunkPos.y < y; chunkPos.y += 10)
        this.world.AddPositionToGenerateQueue(chunkPos, ESource.DiskLoader);
    }

    private void LoadVerticalChunksNew(int pChunkPosX, int pChunkPosZ, CBitField64 pChunksMap)
    {
      CPosition3 chunkPos = new CPosition3(pChunkPosX, 0, pChunkPosZ);
      // Bit i marks the chunk whose bottom is at y i*10, and bits are read from the top index
      // down; with bits 0 and 2 set, y 20 is queued before y 0.
      for (int chunkY = this.world.MaxWorldSizeChunks.y; chunkY >= 0; --chunkY)
      {
        if (pChunksMap.GetBit(chunkY))
        {
          chunkPos.y = chunkY * 10;
          this.world.AddPositionToGenerateQueue(chunkPos, ESource.DiskLoader);
        }
      }
    }

    public void CreateChunkContent(CPosition3 pChunkPos, ESource pSource)
    {
      try
      {
        // Editor maps load from the map data; normal games load from the save.
        if (this.world.EditorLoadMap)
          this.storage.LoadChunkFromMap(this.world, pChunkPos, pSource);
        else
          this.storage.LoadChunkFromSave(this.world, pChunkPos, pSource, this.world.SupportBinnarySave);
      }
      catch (System.Exception e)
      {
        // When a load fails, the same position and source are queued again and generation is
        // skipped for this pass.
        CDebug.Log("Nepodarilo sa nacitat chunk " + pChunkPos + ", nacitanie sa zopakuje: " + e.Message);
        this.world.AddPositionToGenerateQueue(pChunkPos, pSource);
        return;
      }
      // Disk loads end after loading; every other source then fills the chunk with generated
      // terrain.
      if (pSource == ESource.DiskLoader)
        return;
      this.GenerateRandomChunk(pChunkPos, pSource);
    }

    /// <summary>
    /// Finds the highest terrain height over the 10 by 10 columns that start at the given block
    /// coordinates. Because max starts at 0, heights below 0 give 0.
    /// </summary>
    private int GetMax(int pChunkPosX, int pChunkPosZ)
    {
      int max = 0;
      for (int x = pChunkPosX; x < pChunkPosX + 10; ++x)
      {
        for (int z = pChunkPosZ; z < pChunkPosZ + 10; ++z)
        {
          int randomHeight;
          if ((randomHeight = this.terrainGenerator.GetRandomHeight(x, z)) > max)
            max = randomHeight;
        }
      }
      return max;
    }

    protected void SetTerrainUnderPoi(CPosition3 pPoiPosition, Rect pChunkRect, SPoiPosInfo limits, int plusRadius)
    {
      // Builds the POI footprint in world columns, widened on every side by plusRadius; limitMin
      // and limitMax are offsets from the POI position, with their y standing for z.
      int minX = pPoiPosition.x + limits.limitMin.x - plusRadius;
      int minZ = pPoiPosition.z + limits.limitMin.y - plusRadius;
      int maxX = pPoiPosition.x + limits.limitMax.x + plusRadius;
      int maxZ = pPoiPosition.z + limits.limitMax.y + plusRadius;
      Vector2 point = new Vector2();
      for (int x = minX; x <= maxX; ++x)
      {
        point.x = x;
        for (int z = minZ; z <= maxZ; ++z)
        {
          point.y = z;
          // Skips the columns of the chunk being generated, since its own loop already set them.
          // Rect.Contains excludes the right and top edges, so Rect(x, z, 10, 10) covers exactly
          // ten columns each way.
          if (!pChunkRect.Contains(point))
          {
            int randomHeight = this.terrainGenerator.GetRandomHeight(x, z);
            // Only columns at or below the POI base are raised: with a height of 12 and a POI y of
            // 15, GroundDark fills 12 to 14 and Sand goes at 15. Higher columns stay as they are.
            if (randomHeight <= pPoiPosition.y)
            {
              for (int y = randomHeight; y < pPoiPosition.y; ++y)
                this.world.CreateBlock(EBlockType.GroundDark, x, y, z, SDirectionInfo.defaultDirection, ESource.PoiTerrainGenerator, null, 0);
              this.world.CreateBlock(EBlockType.Sand, x, pPoiPosition.y, z, SDirectionInfo.defaultDirection, ESource.PoiTerrainGenerator, null, 0);
            }
          }
        }
      }
    }

    protected EBlockType GetRareBlock(float pRandomValue)
    {
      // Walks the cumulative weights: with weights 0.01 and 0.02, a value of 0.015 passes the
      // first total of 0.01 and stops at 0.03, which gives the second block.
      float cumulative = 0.0f;
      int count = CConfigTerrain.blocksRareGeneratorData.Count;
      for (int index = 0; index < count; ++index)
      {
        Tuple<EBlockType, float> generatorDatum = CConfigTerrain.blocksRareGeneratorData[index];
        cumulative += generatorDatum.Item2;
        if (pRandomValue <= cumulative)
          return generatorDatum.Item1;
      }
      // Reached only when the value exceeds the summed weights; the shown callers pass only values
      // below that sum.
      return EBlockType.Stones;
    }
  }
}
