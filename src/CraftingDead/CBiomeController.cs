/*
 * Hands out the chunk generator for each new chunk, keeping one biome for a run of calls and then
 * switching at random. Init prepares every generator registered in CConfigTerrain.chunkGenerators
 * and picks the starting one. GetRandomGenerator first spends a call quota, then may roll for a
 * change, and the change also requires enough distance from the last switch point. The quota,
 * chance and switch point are kept between calls, so Init must run first.
 */
using SolvoTix;
using System.Collections.Generic;
using UnityEngine;

namespace CraftingDead
{
  public class CBiomeController
  {
    private CChunkGenerator actualGenerator;
    /// <summary>
    /// Minimum distance in blocks from the last switch point; Init multiplies the biome size by 10,
    /// so 3 becomes 30.
    /// </summary>
    private float minimalSizeBiome;
    private int minimalSize;
    /// <summary>
    /// Calls left before a change may be rolled; it is reset to minimalSize at each switch.
    /// </summary>
    private int actualSize;
    private float chanceToBiotopChange;
    private CPosition3 chunkposBiomeChange;

    public CBiomeController()
    {
    }

    public CChunkGenerator Init(int pMinimalNumChunks, int pMinimalBiomeSize, EBiomeType pBiomeType, float pChanceToBiotopChange)
    {
      this.minimalSizeBiome = pMinimalBiomeSize * 10f;
      this.minimalSize = pMinimalNumChunks;
      this.actualSize = pMinimalNumChunks;
      this.chanceToBiotopChange = pChanceToBiotopChange;
      using (Dictionary<EBiomeType, CChunkGenerator>.Enumerator enumerator = CConfigTerrain.chunkGenerators.GetEnumerator())
      {
        while (enumerator.MoveNext())
          enumerator.Current.Value.Init();
      }
      // Stays null when the requested type has no registered generator.
      CConfigTerrain.chunkGenerators.TryGetValue(pBiomeType, out this.actualGenerator);
      return this.actualGenerator;
    }

    public CChunkGenerator GetGenerator(EBiomeType pBiomeType)
    {
      CChunkGenerator generator = null;
      CConfigTerrain.chunkGenerators.TryGetValue(pBiomeType, out generator);
      return generator;
    }

    public CChunkGenerator GetRandomGenerator(CPosition3 pChunkPos)
    {
      // With Init(5, ...), the first five calls return the starting generator, and the sixth is
      // the first that can switch.
      if (this.actualSize > 0)
      {
        --this.actualSize;
        return this.actualGenerator;
      }
      if (UnityEngine.Random.value <= this.chanceToBiotopChange && CPosition3.Distance3D(this.chunkposBiomeChange, pChunkPos) > this.minimalSizeBiome)
      {
        this.chunkposBiomeChange = pChunkPos;
        this.actualSize = this.minimalSize;
        EBiomeType generatorType = this.actualGenerator.generatorType;
        // This repeats until the type differs from the current one. A null result stops it and
        // falls back to Field, which stays the current generator.
        while (generatorType == this.actualGenerator.generatorType)
        {
          this.actualGenerator = CConfigTerrain.GetRandomBiomeGenerator(this.actualGenerator.generatorType);
          if (this.actualGenerator == null)
          {
            CDebug.LogError("Spatne definovane biomy (EBiomeType) - nedostatecny pocet");
            return this.actualGenerator = this.GetGenerator(EBiomeType.Field);
          }
        }
      }
      return this.actualGenerator;
    }
  }
}
