using System;
using System.Collections.Generic;
using SolvoTix;

namespace CraftingDead
{
  /// <summary>
  /// Trieda urcena na ukladanie zakladnych informacii o svete pre rychle nacitania
  /// </summary>
  [Serializable]
	public class CSerializedWorld : JsonSerializableBase
	{
    /// <summary>
    /// Default written into new saves; a file that lacks the field keeps whatever JsonUtility
    /// leaves, so older saves can be told apart by comparing this value.
    /// </summary>
    public int version = 8;

    //verzia ukladania chunkov
    public int chunk_version;

    //tieto 2 polia spolu obsahuju info o tom ktore X-Z pozicie chunkov su uz vygenerovane a zaroven aj ktore vertikalne chunky su inicializovane!!!
    public List<CPosition2> map2D;
    /// <summary>
    /// Parallel to map2D: entry i holds the 64-bit mask of vertical chunks for the X-Z position
    /// map2D[i], so both lists must be filled and cleared together.
    /// </summary>
    public List<ulong> map2D_chunkBitArray;
    public CCraftingDead.EGameMode gameMode;
    public CTexturePackManager.ETexturePack texturePack;
    public int seed;
    public int chunkSize;
    public CPosition3 minWorldSize;
    public CPosition3 maxWorldSize;
    public CPosition3 mapSize;

    //informacia o uzkych vchodoch
    public List<CPosition3> doors_k;
    /// <summary>
    /// Parallel to doors_k, since JsonUtility does not serialize dictionaries; index i of both
    /// lists describes one door.
    /// </summary>
    public List<bool> doors_v;

    //informacie o case a dennom cykle
    public float seconds;

    /// <summary>
    /// ulozenie itemov v truhlach
    /// </summary>
    public CSerializedChests serializedChests;

    //pozicie postelii
    public List<CPosition3> bedPositions;

    public bool isDay;
    public int dayCount;

    /// <summary>
    /// Must run before Set, because Set calls Clear on these lists and would throw on null.
    /// </summary>
    public CSerializedWorld Init()
    {
      map2D = new List<CPosition2>();
      map2D_chunkBitArray = new List<ulong>();
      doors_k = new List<CPosition3>();
      doors_v = new List<bool>();
      serializedChests = new CSerializedChests().Init();
      return this;
    }

    /// <summary>
    /// Copies the live world and day state into this object; the lists are rebuilt on each call, so
    /// one instance can be reused across saves.
    /// </summary>
    public CSerializedWorld Set(CWorld pWorld, CDayController pDayController)
    {
      gameMode = pWorld.gameMode;
      seed = pWorld.Seed;
      chunkSize = pWorld.chunkSize;
      mapSize = pWorld.EditorMapSize;
      minWorldSize = pWorld.MinWorldSizeChunks;
      maxWorldSize = pWorld.MaxWorldSizeChunks;
      chunk_version = pWorld.chunk_version;
      map2D.Clear();
      map2D_chunkBitArray.Clear();

      //vygenerovane x-z chunky
      foreach (var v in pWorld.allProcessedChunks2D)
      {
        map2D.Add(v.Key);
        // The bit mask is stored as a plain ulong; LoadVerticalChunks treats a mask of 0 as the
        // older per-height loading path.
        map2D_chunkBitArray.Add(v.Value);
      }
      
      //ulozenie informacie o otvoreni uzkych dveri
      doors_k.Clear();
      doors_v.Clear();
      foreach (var kv in pWorld.doorStateMap)
      {
        doors_k.Add(kv.Key);
        doors_v.Add(kv.Value);
      }

      serializedChests.chests.Clear();
      foreach (KeyValuePair<CPosition3, CObjectChest> kv in pWorld.chestMap) 
      {
        // Each chest writes its own data; the chest map key is not kept, so the position must be
        // recoverable from the chest's saved data.
        serializedChests.chests.Add(kv.Value.Save());
      }

      seconds = pDayController.seconds;
      isDay = pDayController.isDay;
      dayCount = pDayController.dayCount;

      texturePack = pWorld.texturePack;

      // Stores the world's own list reference, not a copy, so later changes to the beds before the
      // async write finishes end up in the file.
      bedPositions = pWorld.bedPositions;

      return this;
    }
    
    public static CSerializedWorld Load(string pFilePath)
    {
      return LoadFromJson<CSerializedWorld>(pFilePath);
    }

    public override void Save(string pFilePath)
    {
      SaveToJson(pFilePath);
    }    
  }
}
