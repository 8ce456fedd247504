/*
 * Fills one 10-block chunk with field terrain: stone and bedrock at the world bottom, dark ground
 * below the surface and grass or ground on top. It may also add a POI, an NPC, bushes, mushrooms
 * and trees. It first reuses or obtains the chunk object and reads whether a POI was already
 * recorded, then places at most one new POI, then walks all 100 columns. It finishes by saving the
 * POI height on the chunk and raising the terrain under the POI outside the chunk.
 */
using SolvoTix;
using System;
using UnityEngine;

namespace CraftingDead
{
  public class CFieldChunkGenerator : CChunkGenerator
  {
    public CFieldChunkGenerator(EBiomeType pBiomeType)
      : base(pBiomeType)
    {
    }

    public override void GenerateRandomChunk(CPosition3 pChunkPos, ESource pSource)
    {
      CWorld world = this.world;
      float rareBlocksProbability = this.totalRareBlocksProbability;
      int bottomY = pChunkPos.y;
      int topY = bottomY + 10;
      // Top block layer of this chunk; surfaces above it are clamped here, and the chunk above
      // builds the rest of the column.
      int maxY = topY - 1;
      int height;
      bool isBottomChunk = pChunkPos.y == 0;
      int surfaceY = 0;
      bool canSpawnNpc = true;
      // Tree chance is drawn once per chunk, from 0 to 1.6 percent per column, so some chunks are
      // denser than others.
      float treeProbability = UnityEngine.Random.Range(0.0f, 0.016f);
      SPoiPosInfo poiPosInfo = SPoiPosInfo.empty;
      int poiHeight = 0;
      Rect poiRectangle = this.emptyRect;
      bool poiExists = false;
      CPosition3 poiPosition = CPosition3.zero;
      CChunk parentChunk = world.GetChunkByChunkPosition(pChunkPos);
      if (parentChunk)
      {
        if (parentChunk.poiY > -1)
        {
          poiExists = true;
          // Only y is restored from the saved relative height; it marks the chunk as already
          // holding a POI.
          poiPosition.y = pChunkPos.y + parentChunk.poiY;
        }
      }
      else
      {
        // Missing chunks come from the recycler; when it yields none, generation stops after
        // logging.
        parentChunk = CSingleton<CInGameController>.Instance.chunkRecycler.ReceiveNewChunk(pChunkPos);
        if (!parentChunk)
        {
          CDebug.LogError("Cannot generate chunk in " + pChunkPos + ", " + pSource);
          return;
        }
      }
      if (!poiExists)
      {
        int poiX = pChunkPos.x + UnityEngine.Random.Range(2, 8);
        int poiZ = pChunkPos.z + UnityEngine.Random.Range(2, 8);
        int randomHeight = this.terrainGenerator.GetRandomHeight(poiX, poiZ);
        // The POI needs its base column inside this chunk and below the top layer, and it is
        // skipped when the debug config disables POIs.
        if (randomHeight >= bottomY && randomHeight < maxY && !CScriptableSingleton<CConfigDebug>.Instance.noGeneratePOI)
        {
          string randomPoi = CConfigTerrain.GetRandomPoi(EBiomeType.Field);
          poiPosition.x = poiX;
          poiPosition.y = randomHeight;
          poiPosition.z = poiZ;
          // A null POI name or a failed SetPoi leaves poiExists false, so the chunk is generated
          // without one.
          if (randomPoi != null && this.poiGenerator.SetPoi(poiPosition, randomPoi, out poiPosInfo))
          {
            poiHeight = randomHeight;
            poiExists = true;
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
          // Only columns whose terrain height reaches this chunk's bottom are built.
          if (height >= bottomY)
          {
            int fillStartY = bottomY;
            bool isUnderPoi = poiExists && poiRectangle.Contains(new Vector2(x, z));
            if (isUnderPoi)
              surfaceY = poiHeight;
            else
              surfaceY = Math.Min(height, maxY);
            if (isBottomChunk)
            {
              world.CreateBlock(EBlockType.Bedrock, x, 0, z, SDirectionInfo.defaultDirection, pSource, parentChunk, 0);
              int stoneHeight = (int) (Mathf.PerlinNoise(x * 0.1f, z * 0.1f) * 6.0) + 4;
              // Noise between 0 and 1 gives a stone depth of 4 to 10, never above the surface.
              int stoneTopY = Mathf.Min(stoneHeight, surfaceY);
              for (int index = 1; index < stoneTopY; ++index)
              {
                EBlockType blockType = EBlockType.Stones;
                float randomValue = UnityEngine.Random.value;
                if (randomValue < rareBlocksProbability)
                  blockType = this.GetRareBlock(randomValue);
                world.CreateBlock(blockType, x, index, z, SDirectionInfo.defaultDirection, pSource, parentChunk, 0);
              }
              // Filling resumes at the stone top, so ground sits on the stone layer.
              fillStartY = stoneTopY;
            }
            if (fillStartY < topY)
            {
              for (int y = fillStartY; y < surfaceY; ++y)
                world.CreateBlock(EBlockType.GroundDark, x, y, z, SDirectionInfo.defaultDirection, pSource, parentChunk, 0);
              if (fillStartY <= surfaceY)
              {
                // Ground is placed where the column goes past the chunk top or a block already
                // sits above; otherwise Grass is placed. A column 15 high in the chunk at 0 gets
                // Ground at 9.
                EBlockType blockType = height > topY || world.GetBlock(new CPosition3(x, surfaceY + 1, z), true) != null ? EBlockType.Ground : EBlockType.Grass;
                world.CreateBlock(blockType, x, surfaceY, z, SDirectionInfo.defaultDirection, pSource, parentChunk, 0);
              }
            }
            // Decoration is limited to surfaces inside this chunk and away from the POI footprint.
            if (height < topY && !isUnderPoi)
            {
              if (canSpawnNpc && UnityEngine.Random.value < 0.00075f)
              {
                if ((UnityEngine.Object) this.npcManager.GenerateRandomNPC(new Vector3(x, surfaceY + 0.6f, z), true, true, false))
                  canSpawnNpc = false;
              }
              else if (UnityEngine.Random.value < 0.06f)
              {
                this.GenerateRandomPlant(x, surfaceY + 1, z);
              }
              else
              {
                // Checked in order with fresh random values: NPC, then bush at 6 percent, then
                // mushroom at 0.25 percent, then a tree only in chunks with no POI.
                if (UnityEngine.Random.value < 0.0025f)
                  this.GenerateMushroom(x, surfaceY + 1, z);
                else if (!poiExists && UnityEngine.Random.value < treeProbability)
                  this.treeGenerator.GenerateRandomTree(x, surfaceY + 1, z, EBiomeType.Field);
              }
            }
          }
        }
      }
      // A POI is stored as height above the chunk bottom, and -1 clears it, so a regenerated chunk
      // knows its state.
      if (poiExists)
        parentChunk.poiY = (short) (poiPosition.y - pChunkPos.y);
      else
        parentChunk.poiY = -1;
      // Runs after the column loop and covers only columns outside this chunk's 10 by 10 rect.
      if (poiExists)
        this.SetTerrainUnderPoi(poiPosition, new Rect(pChunkPos.x, pChunkPos.z, 10f, 10f), poiPosInfo, 0);
      // Tags the chunk with this biome after all blocks are placed.
      parentChunk.biomeType = EBiomeType.Field;
      world.SetProcessedAllVerticalChunks(pChunkPos, 5);
    }

    private void GenerateRandomPlant(int x, int y, int z)
    {
      if (UnityEngine.Random.Range(0, 1) != 0)
        return;
      world.CreateBlock(EBlockType.YellowBush, x, y, z, SDirectionInfo.defaultDirection, ESource.BushGenerator, null, 0);
    }

    private void GenerateMushroom(int x, int y, int z)
    {
      // Values 0 and 1 give Mushroom1 and 2 gives Mushroom2; 3 places nothing.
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
  }
}
