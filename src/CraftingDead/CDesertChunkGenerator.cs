/*
 * Fills one 10-block chunk with desert terrain and decoration. It reuses the existing chunk object
 * or takes one from the recycler, and may place one POI near its middle. For each column whose
 * terrain reaches this chunk, it lays bedrock and sandstone in the bottom chunk, fills up to the
 * surface and may add an NPC, a bush or a cactus. The POI height is saved on the chunk, so a later
 * pass over it places no second POI. SetTerrainUnderPoi then raises the neighbouring columns under
 * the POI footprint.
 */
using SolvoTix;
using System;
using UnityEngine;

namespace CraftingDead
{
  public class CDesertChunkGenerator : CChunkGenerator
  {
    public CDesertChunkGenerator(EBiomeType pBiomeType)
      : base(pBiomeType)
    {
    }

    public override void GenerateRandomChunk(CPosition3 pChunkPos, ESource pSource)
    {
      CWorld world = this.world;
      float rareBlocksProbability = this.totalRareBlocksProbability;
      int bottomY = pChunkPos.y;
      int topY = bottomY + 10;
      // Highest block y inside the chunk; surfaces are clamped to it, so no block is written into
      // the chunk above.
      int maxY = topY - 1;
      int height;
      bool isBottomChunk = pChunkPos.y == 0;
      int surfaceY = 0;
      bool canSpawnNpc = true;
      // Drawn once per chunk, so cactus density varies from 0 to 1.6 percent per column between
      // chunks.
      float cactusProbability = UnityEngine.Random.Range(0.0f, 0.016f);
      SPoiPosInfo poiPosInfo = SPoiPosInfo.empty;
      int poiHeight = 0;
      Rect poiRectangle = this.emptyRect;
      bool poiExists = false;
      CPosition3 poiPosition = CPosition3.zero;
      CChunk parentChunk = world.GetChunkByChunkPosition(pChunkPos);
      // An existing chunk keeps its recorded POI height, where a poiY of -1 means none. That
      // blocks a new POI and cacti in this pass.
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
        // Otherwise a fresh chunk comes from the recycler; if none is given, the chunk is not
        // generated.
        parentChunk = CSingleton<CInGameController>.Instance.chunkRecycler.ReceiveNewChunk(pChunkPos);
        if (!parentChunk)
        {
          CDebug.LogError("Cannot generate chunk in " + pChunkPos + ", " + pSource);
          return;
        }
      }
      if (!poiExists)
      {
        // Offsets of 2 to 7 keep the POI candidate inside the chunk and at least two columns from
        // each edge.
        int poiX = pChunkPos.x + UnityEngine.Random.Range(2, 8);
        int poiZ = pChunkPos.z + UnityEngine.Random.Range(2, 8);
        int randomHeight = this.terrainGenerator.GetRandomHeight(poiX, poiZ);
        // Tried only when the terrain there lies in this chunk below its top layer; for a chunk at
        // y 20, that means heights 20 to 28.
        if (randomHeight >= bottomY && randomHeight < maxY && !CScriptableSingleton<CConfigDebug>.Instance.noGeneratePOI)
        {
          string randomPoi = CConfigTerrain.GetRandomPoi(EBiomeType.Desert);
          poiPosition.x = poiX;
          poiPosition.y = randomHeight;
          poiPosition.z = poiZ;
          if (randomPoi != null && this.poiGenerator.SetPoi(poiPosition, randomPoi, out poiPosInfo))
          {
            poiHeight = randomHeight;
            poiExists = true;
            // Limits are inclusive, hence the +1: limitMin (-2, -1) and limitMax (2, 1) at x 105
            // give a rect starting at 103 that is five wide and three deep.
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
          // Columns whose terrain ends below this chunk get nothing here.
          if (height >= bottomY)
          {
            int fillStartY = bottomY;
            bool isUnderPoi = poiExists && poiRectangle.Contains(new Vector2(x, z));
            // Columns inside the POI footprint are cut or filled to the POI base height.
            if (isUnderPoi)
              surfaceY = poiHeight;
            else
              surfaceY = Math.Min(height, maxY);
            if (isBottomChunk)
            {
              world.CreateBlock(EBlockType.Bedrock, x, 0, z, SDirectionInfo.defaultDirection, pSource, parentChunk, 0);
              // Stone depth is Perlin noise times 6, truncated, plus 4, so noise of 0.5 gives 7.
              // The next line caps it at the surface.
              int stoneHeight = (int) (Mathf.PerlinNoise(x * 0.1f, z * 0.1f) * 6.0) + 4;
              int stoneTopY = Mathf.Min(stoneHeight, surfaceY);
              for (int index = 1; index < stoneTopY; ++index)
              {
                EBlockType blockType = EBlockType.SandStones;
                float randomValue = UnityEngine.Random.value;
                // The same value that falls under the summed rare weights also picks the rare
                // block, so the rare rate per block equals that sum.
                if (randomValue < rareBlocksProbability)
                  blockType = this.GetRareBlock(randomValue);
                world.CreateBlock(blockType, x, index, z, SDirectionInfo.defaultDirection, pSource, parentChunk, 0);
              }
              fillStartY = stoneTopY;
            }
            if (fillStartY < topY)
            {
              for (int y = fillStartY; y < surfaceY; ++y)
                world.CreateBlock(EBlockType.Water, x, y, z, SDirectionInfo.defaultDirection, pSource, parentChunk, 0);
              if (fillStartY <= surfaceY)
              {
                EBlockType blockType = height > topY || world.GetBlock(new CPosition3(x, surfaceY + 1, z), true) != null ? EBlockType.Sand : EBlockType.Sand;
                world.CreateBlock(blockType, x, surfaceY, z, SDirectionInfo.defaultDirection, pSource, parentChunk, 0);
              }
            }
            // Decorates only columns whose surface is in this chunk and outside the POI.
            if (height < topY && !isUnderPoi)
            {
              // canSpawnNpc clears only when the spawn returns an object, so at most one NPC comes
              // from each chunk. Each later branch draws a fresh random value.
              if (canSpawnNpc && UnityEngine.Random.value < 0.00075f)
              {
                if ((UnityEngine.Object) this.npcManager.GenerateRandomNPC(new Vector3(x, surfaceY + 0.6f, z), true, true, false))
                  canSpawnNpc = false;
              }
              else if (UnityEngine.Random.value < 0.06f)
                this.GenerateRandomPlant(x, surfaceY + 1, z);
              else if (!poiExists && UnityEngine.Random.value < cactusProbability)
                this.GenerateRandomCactus(x, surfaceY + 1, z);
            }
          }
        }
      }
      // Stores the POI height relative to the chunk bottom; the next pass over this chunk reads it
      // back.
      if (poiExists)
        parentChunk.poiY = (short) (poiPosition.y - pChunkPos.y);
      else
        parentChunk.poiY = -1;
      // The rect passed is this chunk, which SetTerrainUnderPoi skips; only columns outside it are
      // raised.
      if (poiExists)
        this.SetTerrainUnderPoi(poiPosition, new Rect(pChunkPos.x, pChunkPos.z, 10f, 10f), poiPosInfo, 0);
      parentChunk.biomeType = EBiomeType.Desert;
      world.SetProcessedAllVerticalChunks(pChunkPos, 5);
    }

    private void GenerateRandomPlant(int x, int y, int z)
    {
      if (UnityEngine.Random.Range(0, 1) != 0)
        return;
      world.CreateBlock(EBlockType.GreenBush, x, y, z, SDirectionInfo.defaultDirection, ESource.BushGenerator, null, 0);
    }

    private void GenerateMushroom(int x, int y, int z)
    {
      // Range(0, 4) gives 0 to 3: half the calls place Mushroom1, a quarter place Mushroom2 and a
      // quarter place nothing.
      switch (UnityEngine.Random.Range(0, 4))
      {
        case 0:
        case 1:
          world.CreateBlock(EBlockType.Mushroom1, x, y, z, SDirectionInfo.defaultDirection, ESource.BushGenerator, null, 0);
          break;
        case 2:
          world.CreateBlock(EBlockType.Mushroom2, x, y, z, SDirectionInfo.defaultDirection, ESource.BushGenerator, null, 0);
          break;
      }
    }

    public void GenerateRandomCactus(int x, int y, int z)
    {
      // Skipped when the debug config turns trees off.
      if (CScriptableSingleton<CConfigDebug>.Instance.noGenerateTrees)
        return;
      world.CreateBlock(EBlockType.Cactus, x, y, z, SDirectionInfo.defaultDirection, ESource.BushGenerator, null, 0);
      // Each extra block is added at even odds, and the first miss ends the stack, so heights 1, 2
      // and 3 occur with chances of one half, one quarter and one quarter.
      for (int index = 1; index < 3; ++index)
      {
        if (UnityEngine.Random.value < 0.5f)
          world.CreateBlock(EBlockType.Cactus, x, y + index, z, SDirectionInfo.defaultDirection, ESource.BushGenerator, null, 0);
        else
          break;
      }
    }
  }
}
