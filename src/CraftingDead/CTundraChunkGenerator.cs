/*
 * Fills one 10-block chunk with tundra terrain and decoration. It follows the shared chunk flow:
 * it gets the chunk object, places at most one POI, then builds the columns that reach this chunk.
 * Their tops are snow ground or ground, and they may get an NPC, snow drifts, winter plants or
 * trees. It ends by storing the POI height on the chunk and calling SetTerrainUnderPoi for the
 * columns around the POI outside this chunk.
 */
using SolvoTix;
using System;
using UnityEngine;

namespace CraftingDead
{
  public class CTundraChunkGenerator : CChunkGenerator
  {
    public CTundraChunkGenerator(EBiomeType pBiomeType)
      : base(pBiomeType)
    {
    }

    public override void GenerateRandomChunk(CPosition3 pChunkPos, ESource pSource)
    {
      CWorld world = this.world;
      float rareBlocksProbability = this.totalRareBlocksProbability;
      int bottomY = pChunkPos.y;
      int topY = bottomY + 10;
      // Topmost block y the chunk owns; column tops higher than this are clamped to it.
      int maxY = topY - 1;
      int height;
      bool isBottomChunk = pChunkPos.y == 0;
      int surfaceY = 0;
      bool canSpawnNpc = true;
      // One tree chance per chunk, from 0 to 1.6 percent, is used for all its columns.
      float treeProbability = UnityEngine.Random.Range(0.0f, 0.016f);
      SPoiPosInfo poiPosInfo = SPoiPosInfo.empty;
      int poiHeight = 0;
      Rect poiRectangle = this.emptyRect;
      bool poiExists = false;
      CPosition3 poiPosition = CPosition3.zero;
      CChunk parentChunk = world.GetChunkByChunkPosition(pChunkPos);
      // An existing chunk with poiY of 0 or more already has a POI, which blocks a new one and
      // trees here.
      if (parentChunk)
      {
        if (parentChunk.poiY > -1)
        {
          poiExists = true;
          poiPosition.y = pChunkPos.y + parentChunk.poiY;
        }
      }
      else
      {
        // A chunk from the recycler is used when none exists; a null result logs and abandons this
        // chunk.
        parentChunk = CSingleton<CInGameController>.Instance.chunkRecycler.ReceiveNewChunk(pChunkPos);
        if (!parentChunk)
        {
          CDebug.LogError("Cannot generate chunk in " + pChunkPos + ", " + pSource);
          return;
        }
      }
      if (!poiExists)
      {
        // Offsets 2 to 7, since the int Range excludes 8, keep the candidate two columns in from
        // every chunk edge.
        int poiX = pChunkPos.x + UnityEngine.Random.Range(2, 8);
        int poiZ = pChunkPos.z + UnityEngine.Random.Range(2, 8);
        int randomHeight = this.terrainGenerator.GetRandomHeight(poiX, poiZ);
        // For a chunk at y 10, only heights 10 to 18 qualify, which leaves the top layer above the
        // POI base.
        if (randomHeight >= bottomY && randomHeight < maxY && !CScriptableSingleton<CConfigDebug>.Instance.noGeneratePOI)
        {
          string randomPoi = CConfigTerrain.GetRandomPoi(EBiomeType.Tundra);
          poiPosition.x = poiX;
          poiPosition.y = randomHeight;
          poiPosition.z = poiZ;
          if (randomPoi != null && this.poiGenerator.SetPoi(poiPosition, randomPoi, out poiPosInfo))
          {
            poiHeight = randomHeight;
            poiExists = true;
            // Width and depth add 1 because both limits are included in the footprint.
            poiRectangle = new Rect(poiX + poiPosInfo.limitMin.x, poiZ + poiPosInfo.limitMin.y, poiPosInfo.limitMax.x - poiPosInfo.limitMin.x + 1, poiPosInfo.limitMax.y - poiPosInfo.limitMin.y + 1);
          }
        }
      }
      int endX = pChunkPos.x + 10;
      int endZ = pChunkPos.z + 10;
      for (int x = pChunkPos.x; x < endX; ++x)
      {
        for (int z = pChunkPos.z; z < endZ; ++z)
        {
          height = this.terrainGenerator.GetRandomHeight(x, z);
          if (height >= bottomY)
          {
            int fillStartY = bottomY;
            // Inside the POI footprint the surface is forced to the POI base height.
            bool isUnderPoi = poiExists && poiRectangle.Contains(new Vector2(x, z));
            if (isUnderPoi)
              surfaceY = poiHeight;
            else
              surfaceY = Math.Min(height, maxY);
            if (isBottomChunk)
            {
              world.CreateBlock(EBlockType.Bedrock, x, 0, z, SDirectionInfo.defaultDirection, pSource, parentChunk, 0);
              int stoneHeight = (int) (Mathf.PerlinNoise(x * 0.1f, z * 0.1f) * 6.0) + 4;
              // The stone layer is capped at the surface, so low columns get stone up to the
              // surface and no fill below it.
              int stoneTopY = Mathf.Min(stoneHeight, surfaceY);
              for (int index = 1; index < stoneTopY; ++index)
              {
                EBlockType blockType = EBlockType.Stones;
                float randomValue = UnityEngine.Random.value;
                // Rare blocks replace stone with a chance equal to the summed rare weights.
                if (randomValue < rareBlocksProbability)
                  blockType = this.GetRareBlock(randomValue);
                world.CreateBlock(blockType, x, index, z, SDirectionInfo.defaultDirection, pSource, parentChunk, 0);
              }
              fillStartY = stoneTopY;
            }
            if (fillStartY < topY)
            {
              for (int y = fillStartY; y < surfaceY; ++y)
                world.CreateBlock(EBlockType.GroundDark, x, y, z, SDirectionInfo.defaultDirection, pSource, parentChunk, 0);
              if (fillStartY <= surfaceY)
              {
                // SnowGround tops an exposed surface; Ground is used where the column continues
                // above the chunk top or a block already sits at surfaceY + 1.
                EBlockType blockType = height > topY || world.GetBlock(new CPosition3(x, surfaceY + 1, z), true) != null ? EBlockType.Ground : EBlockType.SnowGround;
                world.CreateBlock(blockType, x, surfaceY, z, SDirectionInfo.defaultDirection, pSource, parentChunk, 0);
              }
            }
            if (height < topY && !isUnderPoi)
            {
              // The NPC roll comes first each column and stops after one successful spawn per
              // chunk.
              if (canSpawnNpc && UnityEngine.Random.value < 0.00075f)
              {
                if ((UnityEngine.Object) this.npcManager.GenerateRandomNPC(new Vector3(x, surfaceY + 0.6f, z), true, true, false))
                  canSpawnNpc = false;
              }
              else if (UnityEngine.Random.value < 0.0025f)
              {
                // At 0.25 percent, a snow drift goes before the plant and tree rolls.
                this.GenerateSnow(x, surfaceY + 1, z);
              }
              else
              {
                // Then a plant at 6 percent, or else a tree when the chunk has no POI.
                if (UnityEngine.Random.value < 0.06f)
                  this.GenerateRandomPlant(x, surfaceY + 1, z);
                else if (!poiExists && UnityEngine.Random.value < treeProbability)
                  this.treeGenerator.GenerateRandomTree(x, surfaceY + 1, z, EBiomeType.Tundra);
              }
            }
          }
        }
      }
      // Saves the POI height relative to the chunk bottom, or -1 when there is none.
      if (poiExists)
        parentChunk.poiY = (short) (poiPosition.y - pChunkPos.y);
      else
        parentChunk.poiY = -1;
      // Fills columns outside this chunk that lie under the footprint and below the POI base.
      if (poiExists)
        this.SetTerrainUnderPoi(poiPosition, new Rect(pChunkPos.x, pChunkPos.z, 10f, 10f), poiPosInfo, 0);
      parentChunk.biomeType = EBiomeType.Tundra;
      // Marks processing for this chunk's position through the world.
      world.SetProcessedAllVerticalChunks(pChunkPos, 5);
    }

    private void GenerateRandomPlant(int x, int y, int z)
    {
      // Range(0, 2) gives 0 or 1, so weeds and grass are equally likely.
      switch (UnityEngine.Random.Range(0, 2))
      {
        case 0:
          this.world.CreateBlock(EBlockType.WinterWeeds, x, y, z, SDirectionInfo.defaultDirection, ESource.BushGenerator, null, 0);
          break;
        case 1:
          this.world.CreateBlock(EBlockType.WinterGrass, x, y, z, SDirectionInfo.defaultDirection, ESource.BushGenerator, null, 0);
          break;
      }
    }

    /// <summary>
    /// Scatters SnowTree blocks over a 3 by 3 area that extends toward +x and +z from the given
    /// spot. Each row is kept with a 65 percent chance, and each cell in a kept row also has a 65
    /// percent chance.
    /// </summary>
    private void GenerateSnow(int pX, int pY, int pZ)
    {
      for (int dx = 0; dx < 3; ++dx)
      {
        if (UnityEngine.Random.value >= 0.35f)
        {
          for (int dz = 0; dz < 3; ++dz)
          {
            if (UnityEngine.Random.value >= 0.35f)
            {
              // Each stack starts at dy -1, which is the surface level of the starting column, and
              // grows while even-odds rolls succeed. It is at most 3 high, and neighbouring cells
              // use the starting column's height rather than their own.
              for (int dy = -1; dy < 2; ++dy)
              {
                if (UnityEngine.Random.value >= 0.5f)
                  this.world.CreateBlock(EBlockType.SnowTree, dx + pX, dy + pY, dz + pZ, SDirectionInfo.defaultDirection, ESource.BushGenerator, null, 0);
                else
                  break;
              }
            }
          }
        }
      }
    }
  }
}
