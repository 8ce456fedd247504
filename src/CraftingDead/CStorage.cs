/*
 * Maps worlds, editor maps and POI files to disk paths and moves their serialized data in and out.
 * SetWorldName fixes the current save folder and its file names, and every save-branch method
 * reads those fields, so it must run before them. Serialized data is written through
 * SaveSerializableData into saveCallback, which is either queued on the thread controller or run
 * inline; save files are written under a _tmp name and then swapped over the real file. The static
 * worldRenamed flag lets queued callbacks move their paths into the new folder while a rename
 * runs. Listing saved worlds also deletes folders that fail the validity checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using SolvoTix;

namespace CraftingDead
{
	public class CStorage
	{
		/// <summary>
		/// Path relative to Unity Resources, without the Assets prefix, which LoadPoi uses to pass
		/// a POI name to CSerializedPoi.Load.
		/// </summary>
		public const string savePOIResourcesFolderName = "POIData/";

		/// <summary>
		/// Bundles the data object and target path so both fit through the single object parameter
		/// of a WaitCallback.
		/// </summary>
		private struct SaveArgs
		{
			public JsonSerializableBase data;
			public string fileName;
		}

    /// <summary>
    /// Runs on a worker thread when saving is async and on the caller's thread otherwise, so it
    /// touches only the boxed args and static state.
    /// </summary>
    private static readonly WaitCallback saveCallback = (param) =>
    {
      SaveArgs args = (SaveArgs)param;
      // During a rename the old folder may already be gone, so the path is rebuilt in the new
      // folder: ".../Saves/Old/world_tmp" becomes ".../Saves/New/world_tmp".
      if (worldRenamed)
      {
        args.fileName = CSingleton<CCraftingDead>.Instance.storage.GetNewSaveFile(args.fileName);
      }
      args.data.Save(args.fileName);

      // Save-branch files are written as name_tmp and then moved over the real file with no backup
      // copy. File.Replace needs the destination to exist, which OnWorldGenerated ensures for
      // world, player and NPC.
      if (args.fileName.EndsWith("_tmp"))
      {
        // Cutting the last 4 characters removes "_tmp", so "world_tmp" becomes "world".
        File.Replace(args.fileName, args.fileName.Substring(0, args.fileName.Length - 4), null, true);
      }
		};

    private struct LoadChunkArgs
    {
      public string fileName;
      public Action<CSerializedChunk> action;
      public bool binnary;
    }     
    
    /// <summary>
    /// Any load or callback exception is swallowed, so on failure the action is simply never
    /// called.
    /// </summary>
    private static readonly WaitCallback readChunkCallback = delegate(object param)
		{
      LoadChunkArgs args = (LoadChunkArgs)param;
      if (worldRenamed)
      {
        args.fileName = CSingleton<CCraftingDead>.Instance.storage.GetNewSaveFile(args.fileName);
      }
      try
      {
        CSerializedChunk chunk = CSerializedChunk.Load(args.fileName, args.binnary);
        args.action(chunk);
      }
      catch { }
		};

		public string actualWorldFolderName;
    
    private struct RenameWorldArgs
    {
      public string oldName;
      public string newName;
      public CStorage storage;
    }
		
    /// <summary>
    /// SetWorldName runs first, so actualWorldFolderName already points at the new folder before
    /// the move and before later saves build their paths.
    /// </summary>
    private static readonly WaitCallback renameWorldCallback = delegate(object args)
		{
          RenameWorldArgs renameArgs = (RenameWorldArgs)args;
          renameArgs.storage.SetWorldName(renameArgs.newName);

          // Renaming to the same name leaves the folder in place and never sets worldRenamed.
          if (renameArgs.oldName == renameArgs.storage.actualWorldFolderName)
          {
            return;
          }

          CDebug.Log("World renaming begin");
          Directory.Move(renameArgs.oldName, renameArgs.storage.actualWorldFolderName);
          // From here on, callbacks already in the queue rewrite their old-folder paths through
          // GetNewSaveFile.
          worldRenamed = true;
          // Queued behind the rename, so the flag is cleared only after this callback's work has
          // passed through the async thread.
          renameArgs.storage.threadManager.AddToAsyncThread(renamedFinished, null);
		};

    private static readonly WaitCallback renamedFinished = (args) =>
    {
      CDebug.Log("World renaming end");
      worldRenamed = false;
    };

		string actualWorldFileName;
		string actualPlayerFileName;
		string actualNpcFileName;

		string tempWorldFileName;
		string tempPlayerFileName;
		string tempNpcFileName;

    /// <summary>
    /// Static, and shared by every callback and thread, because the callbacks are static delegates
    /// with no instance.
    /// </summary>
    static bool worldRenamed = false;
    
    SolvoTix.CThreadController threadManager;
    
    /// <summary>
    /// Cached by the constructor so later path lookups can use it without querying Application
    /// again.
    /// </summary>
    static string persistentDataPath;
    static string _mapFolderName = string.Empty;

    public CStorage(SolvoTix.CThreadController pThreadManager)
    {
      threadManager = pThreadManager;
      persistentDataPath = Application.persistentDataPath;
    }

    public static string saveFolderName
    {
      get
      {
        // Gives "<persistent data path>/Saves"; the live Application value is used only when no
        // CStorage has been built yet.
        return string.IsNullOrEmpty(persistentDataPath) ? Application.persistentDataPath + "/Saves" : persistentDataPath + "/Saves";
      }
    }

    public static string mapFolderName
    {
      get
      {
        // An empty override means the default "<persistent data path>/Maps"; assigning any other
        // string replaces it completely.
        return _mapFolderName == string.Empty ? Application.persistentDataPath + "/Maps" : _mapFolderName;
      }
      set
      {
        _mapFolderName = value;
      }
    }

    public static string savePOIFolderName
    {
      get
      {
        // Points inside the project's Assets Resources folder, so POI files saved here can later
        // be read as Resources.
        return Application.dataPath + "/Resources/POIData/";
      }
    }
    
    /// <summary>
    /// isSave picks the Saves root or the Maps root. The final and temp file names are derived once
    /// here and reused by the save, load and validity paths.
    /// </summary>
    public void SetWorldName(string pWorldName, bool isSave = true)
    {
      if (isSave)
      {
        actualWorldFolderName = saveFolderName + "/" + pWorldName + "/";
      }
      else
      {
        actualWorldFolderName = mapFolderName + "/" + pWorldName + "/";
      }

      actualWorldFileName = actualWorldFolderName + "world";
      actualPlayerFileName = actualWorldFolderName + "player";
      actualNpcFileName = actualWorldFolderName + "NPC";

      tempWorldFileName = actualWorldFolderName + "world_tmp";
      tempPlayerFileName = actualWorldFolderName + "player_tmp";
      tempNpcFileName = actualWorldFolderName + "NPC_tmp";
    }

    public string GetNewSaveFile(string oldFile)
    {
      // Keeps only the part after the last '/': "a/Old/chunk_0,16,0" becomes actualWorldFolderName
      // + "chunk_0,16,0".
      return actualWorldFolderName + oldFile.Substring(oldFile.LastIndexOf('/') + 1);
    }

    /// <summary>
    /// Takes a bare world name; the folder move itself runs later on the thread controller.
    /// </summary>
    public void SetNewWorldName(string pWorldName)
    {
      Debug.Log("CStorage SetNewWorldName = " + pWorldName);
      RenameWorldArgs args = new RenameWorldArgs();
      args.oldName = actualWorldFolderName;
      args.newName = pWorldName;
      args.storage = this;

      threadManager.InvokeAsync(renameWorldCallback, args);
    }

    /// <summary>
    /// A save counts as valid only with an "ok" marker plus non-empty player, world and NPC files;
    /// missing ones are logged together with the count of chunk files.
    /// </summary>
    bool CheckSaveValidity(string directory)
    {
      string log = "Save " + directory + " - missing files: ";
      bool ok = true;

      if (!File.Exists(directory + "/ok"))
      {
        log += "ok ";
        ok = false;
      }

      FileInfo info = new FileInfo(directory + "/player");
      if (!info.Exists || info.Length == 0)
      {
        log += "player ";
        ok = false;
      }

      info = new FileInfo(directory + "/world");
      if (!info.Exists || info.Length == 0)
      {
        log += "world ";
        ok = false;
      }

      info = new FileInfo(directory + "/NPC");
      if (!info.Exists || info.Length == 0)
      {
        log += "npc ";
        ok = false;
      }

      if (!ok)
      {
        log += ", chunks: " + new DirectoryInfo(directory).GetFiles("chunk_*").Length;
        CDebug.LogError(log);
      }

      return ok;
    }

    public List<CSerializedChunk> GetSavedChunks(string pWorldName, bool pBinnary)
    {
      // Reads every chunk file of the named save synchronously; a missing folder yields an empty
      // list.
      string worldFolder = Path.Combine(saveFolderName, pWorldName);
      List<CSerializedChunk> result = new List<CSerializedChunk>();
      
      if (Directory.Exists(worldFolder))
      {
        DirectoryInfo worldInfo = new DirectoryInfo(worldFolder);
        FileInfo[] chunkFiles = worldInfo.GetFiles("chunk_*");
        foreach (var chunkFile in chunkFiles)
        {
          result.Add(CSerializedChunk.Load(chunkFile.FullName, pBinnary));
        }
      }
      
      return result;
    }

    public struct SFileInfo
    {
      public string name;
      public DateTime lastModified;
      public bool isSave;

      public SFileInfo(string pName, DateTime pLastModified, bool pIsSave = true)
      {
        name = pName;
        lastModified = pLastModified;
        isSave = pIsSave;
      }
    }

    /// <summary>
    /// Saves come first and are marked isSave; an editor map whose name matches a save is skipped,
    /// so the save wins.
    /// </summary>
    public List<SFileInfo> GetSavedWorlds()
    {
      var result = new List<SFileInfo>();

      if (Directory.Exists(saveFolderName))
      {
        var directories = Directory.GetDirectories(saveFolderName);

        foreach (var directory in directories)
        {
          if (CheckSaveValidity(directory))
          {
            DirectoryInfo info = new DirectoryInfo(directory);
            result.Add(new SFileInfo(info.Name, info.GetFiles("world")[0].LastWriteTime));
          }
          else
          {
            // A save folder that fails CheckSaveValidity is deleted from disk with all its
            // contents, not just left out of the list.
            Directory.Delete(directory, true);
          }
        }
      }

      if (Directory.Exists(mapFolderName))
      {
        var directories = Directory.GetDirectories(mapFolderName);

        foreach (var directory in directories)
        {
          if (File.Exists(directory + "/ok"))
          {
            DirectoryInfo info = new DirectoryInfo(directory);
            bool processed = false;

            for (int i = 0; i < result.Count; i++)
            {
              if (result[i].name.Equals(info.Name))
              {
                processed = true;
              }
            }

            if (!processed)
            {
              try
              {
                // A map folder with no "world" file makes GetFiles return an empty array; the
                // index throw is caught and the map is only logged.
                result.Add(new SFileInfo(info.Name, info.GetFiles("world")[0].LastWriteTime, false));
              }
              catch (Exception e)
              {
                UnityEngine.Debug.LogWarning("CStorage: Mapa je pozkozena: " + e.Message);
              }
            }
          }
          else
          {
            // Map folders with no "ok" marker are removed recursively.
            Directory.Delete(directory, true);
          }
        }
      }

      return result;
    }

    public static bool WorldExistOnDisk(string pName, bool isSave = true)
    {
      if (isSave)
      {
        return Directory.Exists(GetWorldFolderName(pName));
      }
      else
      {
        return Directory.Exists(GetMapFolderName(pName));
      }
    }

    static string GetWorldFolderName(string pWorldName)
    {
      return saveFolderName + "/" + pWorldName + "/";
    }

    static string GetMapFolderName(string pWorldName)
    {
      return mapFolderName + "/" + pWorldName + "/";
    }

    static string GetChunkFileName(CPosition3 pChunkLocation)
    {
      // Builds the bare file name, e.g. position (16, 32, 0) gives "chunk_16,32,0";
      // GetChunkFullFileName adds the current folder in front.
      return CStringBuilder.Instance.ToString(
        "chunk_", pChunkLocation.x, ",", pChunkLocation.y, ",", pChunkLocation.z);
    }

    string GetChunkFullFileName(CPosition3 pChunkLocation)
    {
      return CStringBuilder.Instance.ToString(
        actualWorldFolderName,
        "chunk_", pChunkLocation.x, ",", pChunkLocation.y, ",", pChunkLocation.z);
    }

    /// <summary>
    /// Only IOException is caught and logged; any other failure reaches the caller.
    /// </summary>
    public static void DeleteSave(string pWorldName, bool isSave = true)
		{
      string worldFolderName;
      if (isSave)
      {
        worldFolderName = GetWorldFolderName(pWorldName);
      }
      else
      {
        worldFolderName = GetMapFolderName(pWorldName);
      }
			try
      {
        Directory.Delete(worldFolderName, true);
				CDebug.Log("Removed " + pWorldName);
			}
      catch (IOException e)
      {
				CDebug.LogError("Cannot remove " + pWorldName + " (" + e.Message + ")");
			}
		}

    public static void DeleteAllSaves()
		{
			// Deletes every subfolder of the Saves root.
			string[] directories = Directory.GetDirectories(saveFolderName);
			for (int i = 0; i < directories.Length; i++)
			{
				string directory = directories[i];
				Directory.Delete(directory, true);
				CDebug.Log("Removed " + directory);
			}
		}

    public void SaveGame(bool pAsync)
    {
      var world = CSingleton<CInGameController>.Instance.world;
      
      // A world opened as an editor map is saved straight into the Maps folder; any other world
      // goes to the current save folder through temp files.
      SaveWorld(world, !world.EditorLoadMap, pAsync);

      SavePlayer(world.worldName, !world.EditorLoadMap, pAsync);

      SaveNPCs(world.worldName, !world.EditorLoadMap, pAsync);

      WriteLogsToFile();
    }

    /// <summary>
    /// The snapshot comes from pWorld.Save() on the caller's thread; only the file write may be
    /// queued.
    /// </summary>
    public void SaveWorld(CWorld pWorld, bool isSave = true, bool pAsync = true)
    {
      CSerializedWorld save = pWorld.Save();
      string fileName;
      if (isSave)
      {
        fileName = tempWorldFileName;
      }
      else
      {
        fileName = GetMapFolderName(pWorld.worldName) + "world";
      }

      SaveSerializableData(fileName, save, pAsync);
    }

    public void CreateWorldFolder(string pWorldName, bool isSave = true)
    {
      string folderName;
      if (isSave)
      {
        // For saves pWorldName is ignored and the folder set by SetWorldName is used.
        folderName = actualWorldFolderName;
      }
      else
      {
        folderName = GetMapFolderName(pWorldName);
      }

      if (!Directory.Exists(folderName))
      {
        Directory.CreateDirectory(folderName);
      }
    }

    public void CheckMapFolder()
    {
      if (!Directory.Exists(mapFolderName))
      {
        Directory.CreateDirectory(mapFolderName);
      }
    }

    /// <summary>
    /// Creates the expected files and the "ok" marker so the fresh save passes CheckSaveValidity.
    /// </summary>
    public void OnWorldGenerated(string pWorldName, bool isSave = true)
    {
      string okFile;

      if (isSave)
      {
        okFile = actualWorldFolderName + "ok";
        
        // Creates empty placeholder files so a later temp swap has a target to replace. Dispose
        // closes each handle right away.
        File.Create(actualWorldFileName).Dispose();
        File.Create(actualPlayerFileName).Dispose();
        File.Create(actualNpcFileName).Dispose();
      }
      else
      {
        okFile = GetMapFolderName(pWorldName) + "ok";
      }

      File.Create(okFile).Dispose();
    }

    public void LoadWorld(string pWorldName, bool isSave = true)
    {
      string fileName;
      if (isSave)
      {
        fileName = actualWorldFileName;
      }
      else
      {
        fileName = GetMapFolderName(pWorldName) + "world";
      }

      // A missing world file returns without touching the controller; a file that loads as null
      // sends the game back to the main menu.
      if (!File.Exists(fileName))
      {
        return;
      }
      CSerializedWorld sw = CSerializedWorld.Load(fileName);
      if (sw == null)
      {
        Debug.LogError("Can not load world, attempting to restart...");
        CSingleton<CCraftingDead>.Instance.LoadMainMenuScene();
        return;
      }
      
      // The texture pack and game mode are applied before world.Load, and the day cycle state is
      // restored last.
      CInGameController controller = CSingleton<CInGameController>.Instance;
      controller.spriteCache.SetTexturePack(sw.texturePack);
      controller.OnGameLoaded(sw.gameMode);
      controller.world.Load(pWorldName, sw);
      controller.dayController.Init(sw.seconds, sw.isDay, sw.dayCount);
    }

    public void SavePlayer(string pWorldName, bool isSave = true, bool pAsync = true)
    {
      string fileName;
      if (isSave)
      {
        fileName = tempPlayerFileName;
      }
      else
      {
        fileName = GetMapFolderName(pWorldName) + "player";
      }

      CSerializedPlayer save = CSingleton<CInGameController>.Instance.playerManager.Save();

      SaveSerializableData(fileName, save, pAsync);
    }

    public void LoadPlayer(string pWorldName, bool isSave = true)
    {
      string fileName;
      if (isSave)
      {
        fileName = actualPlayerFileName;
      }
      else
      {
        fileName = GetMapFolderName(pWorldName) + "player";
      }

      if (!File.Exists(fileName))
      {
        return;
      }
      CSerializedPlayer sp = CSerializedPlayer.Load(fileName);
      if (sp == null)
      {
        Debug.LogError("Can not load player, attempting to restart...");
        CSingleton<CCraftingDead>.Instance.LoadMainMenuScene();
        return;
      }

      CSingleton<CInGameController>.Instance.playerManager.Load(sp);
    }

    public void SaveNPCs(string pWorldName, bool isSave = true, bool pAsync = true)
    {
      string fileName;
      if (isSave)
      {
        fileName = tempNpcFileName;
      }
      else
      {
        fileName = GetMapFolderName(pWorldName) + "NPC";
      }

      SerializedNPCs save = CSingleton<CInGameController>.Instance.npcManager.Save();

      SaveSerializableData(fileName, save, pAsync);
    }

    /// <summary>
    /// pVersion is passed through to the NPC manager. This method does no existence check of its
    /// own before loading.
    /// </summary>
    public void LoadNPCs(string pWorldName, int pVersion, bool isSave = true)
    {
      string fileName;
      if (isSave)
      {
        fileName = actualNpcFileName;
      }
      else
      {
        fileName = GetMapFolderName(pWorldName) + "NPC";
      }

      SerializedNPCs sn = SerializedNPCs.Load(fileName);
      if (sn == null)
      {
        Debug.LogError("Can not load NPCs, attempting to restart...");
        CSingleton<CCraftingDead>.Instance.LoadMainMenuScene();
        return;
      }
			CSingleton<CInGameController>.Instance.npcManager.Load(sn, pVersion);
    }

    public bool IsChunkInDisk(CPosition3 pos)
    {
      return File.Exists(actualWorldFolderName + GetChunkFileName(pos));
    }

    public CSerializedChunk LoadChunkFromDisk(CPosition3 pos, bool pBinnary)
    {
      var fileName = GetChunkFullFileName(pos);
      if (File.Exists(fileName))
      {
        return CSerializedChunk.Load(fileName, pBinnary);
      }
      return null;
    }
    
    /// <summary>
    /// Save-branch chunks use the chunk's own saveFileName inside the current folder; map chunks
    /// use the name built from their position.
    /// </summary>
    public void SaveChunk(CChunk pChunk, string pWorldName, bool pBinnary, bool isSave = true, bool pAsync = true)
    {
      string fileName;
      if (isSave)
      {
        fileName = actualWorldFolderName + pChunk.saveFileName;
      }
      else
      {
        fileName = GetMapFolderName(pWorldName) + GetChunkFileName(pChunk.position);
      }

      var data = pChunk.CreateSaveData();

      SaveSerializableData(fileName, data, pAsync);
    }

    public void LoadVerticalChunks(int pChunkPosX, int pChunkPosZ, CBitField64 pChunksMap, CWorld pWorld, ESource pSource, bool pBinnary, bool isSave = true)
    {
      // An all-zero bitmap selects the older layout, which probes every vertical slot instead of
      // only the marked ones.
      if ((ulong)pChunksMap == 0)
      {
        LoadVerticalChunksOld(pChunkPosX, pChunkPosZ, pWorld, pSource, isSave);
      }
      else
      {
        LoadVerticalChunksNew(pChunkPosX, pChunkPosZ, pChunksMap, pWorld, pSource, pBinnary, isSave);
      }
    }

    private void LoadVerticalChunksNew(int pChunkPosX, int pChunkPosZ, CBitField64 pChunksMap, CWorld pWorld, ESource pSource, bool pBinnary, bool isSave)
    {
      int iteratorStep = pWorld.chunkSize;
      var iterator = new CPosition3(pChunkPosX, 0, pChunkPosZ);

      // Bit i marks vertical chunk index i as stored; the walk goes from the top index down to 0.
      for (var i = pWorld.MaxWorldSizeChunks.y; i >= 0; i--)
      {
        if (!pChunksMap.GetBit(i))
        {
          continue;
        }

        // Converts index to block height: with chunkSize 16, bit 3 gives y = 48.
        iterator.y = i * iteratorStep;
        try
        {
          if (isSave)
          {
            LoadChunkFromSave(pWorld, iterator, pSource, pBinnary);
          }
          else
          {
            LoadChunkFromMap(pWorld, iterator, pSource);
          }
        }
        catch
        {
          CDebug.Log("Nepodarilo sa nacitat chunk " + iterator + ", nacitanie sa zopakuje");
          // A chunk that fails to load is queued for generation instead, so the column still
          // fills.
          pWorld.AddPositionToGenerateQueue(iterator, pSource);
        }
      }
    }

    private void LoadVerticalChunksOld(int pChunkPosX, int pChunkPosZ, CWorld pWorld, ESource pSource, bool isSave)
    {
      // Here the bound is in blocks, not chunks; y runs 0, chunkSize, 2*chunkSize... while below
      // MaxWorldSizeBlocks.y.
      int worldSizeY = pWorld.MaxWorldSizeBlocks.y;
      int iteratorStep = pWorld.chunkSize;
      if (isSave)
      {
        var iterator = new CPosition3(pChunkPosX, 0, pChunkPosZ);
        while (iterator.y < worldSizeY)
        {
          try
          {
            // The old layout is always read as non-binary.
            LoadChunkFromSave(pWorld, iterator, pSource, false);
          }
          catch
          {
            CDebug.Log("Nepodarilo sa nacitat chunk " + iterator + ", nacitanie sa zopakuje");
            pWorld.AddPositionToGenerateQueue(iterator, pSource);
          }
          iterator.y += iteratorStep;
        }
      }
      else
      {
        var iterator = new CPosition3(pChunkPosX, 0, pChunkPosZ);
        while (iterator.y < worldSizeY)
        {
          // The map branch has no catch, so a failing map chunk stops the loop and reaches the
          // caller.
          LoadChunkFromMap(pWorld, iterator, pSource);
          iterator.y += iteratorStep;
        }
      }
    }

    public void LoadChunkFromMap(CWorld pWorld, CPosition3 pChunkPosition, ESource pSource)
    {
      string fileName = GetMapFolderName(pWorld.worldName) + GetChunkFileName(pChunkPosition);
      if (File.Exists(fileName))
      {
        // Map chunks are always read as binary, whatever format the save path uses.
        CSerializedChunk sc = CSerializedChunk.Load(fileName, true);
        pWorld.CreateBlocksFromSave(sc, pChunkPosition, pSource);
			}
		}

    public void LoadChunkFromSave(CWorld pWorld, CPosition3 pChunkPosition, ESource pSource, bool pBinnary)
    {
      string fileName = GetChunkFullFileName(pChunkPosition);
      if (File.Exists(fileName))
      {
        CSerializedChunk sc = CSerializedChunk.Load(fileName, pBinnary);
        pWorld.CreateBlocksFromSave(sc, pChunkPosition, pSource);
      }
    }

    public List<string> GetSavedPOI()
    {
      List<string> list = new List<string>();

      if (Directory.Exists(savePOIFolderName))
      {
        // Names come without extensions, so a POI stored both as .txt and as .bytes appears twice.
        string[] textFilesPaths = Directory.GetFiles(savePOIFolderName, "*.txt", SearchOption.TopDirectoryOnly);
        string[] binFilesPaths = Directory.GetFiles(savePOIFolderName, "*.bytes", SearchOption.TopDirectoryOnly);

        foreach (string s in textFilesPaths)
        {
          list.Add(Path.GetFileNameWithoutExtension(s));
        }
        foreach (string s in binFilesPaths)
        {
          list.Add(Path.GetFileNameWithoutExtension(s));
        }
      }

      return list;
    }

    public List<string> GetSavedMaps()
    {
      List<string> list = new List<string>();

      if (Directory.Exists(mapFolderName))
      {
        var directories = Directory.GetDirectories(mapFolderName);

        foreach (var directory in directories)
        {
          list.Add(new DirectoryInfo(directory).Name);
        }
      }

      return list;
    }

    public void SavePoi(CSerializedPoi pData, string pPoiName)
    {
      // The binnary flag of the data picks the extension; the write is always synchronous.
      string suffix = pData.binnary ? ".bytes" : ".txt";
      SaveSerializableData(savePOIFolderName + pPoiName + suffix, pData, false);
    }
    
    public static CSerializedPoi LoadPoi(string pPoiName)
    {
      // The .bytes check uses the absolute Assets path, but loading passes the Resources-relative
      // name without an extension.
      var binaryName = savePOIFolderName + pPoiName + ".bytes";
      var binary = File.Exists(binaryName);
      return CSerializedPoi.Load(savePOIResourcesFolderName + pPoiName, binary);
    }
    
		/// <summary>
		/// Wraps the arguments for readChunkCallback, so pOnLoadAction runs on whichever thread
		/// performs the read.
		/// </summary>
		void LoadJsonChunkData(string pSaveFile, Action<CSerializedChunk> pOnLoadAction, bool pBinnary, bool pAsync = true)
		{
      LoadChunkArgs args = new LoadChunkArgs();
      args.action = pOnLoadAction;
      args.fileName = pSaveFile;
      args.binnary = pBinnary;

      if (pAsync)
      {
        threadManager.InvokeAsync(readChunkCallback, args);
      }
      else
      {
        readChunkCallback(args);
      }
    }

    void SaveSerializableData(string pSaveFile, JsonSerializableBase pData, bool pAsync = true)
		{
			// A null path silently skips the write.
			if (pSaveFile == null)
			{
				return;
			}
      else
			{
				var saveArgs = new SaveArgs()
        {
          data = pData,
          fileName = pSaveFile
        };
				if (pAsync)
        {
          threadManager.InvokeAsync(saveCallback, saveArgs);
        }
				else
        {
          // A synchronous call does the write and the temp swap before returning.
          saveCallback(saveArgs);
        }
			}
		}

    public void Log(string text)
    {
    }

    public void WriteLogsToFile()
    {        
    }
	}
}
