/*
 * Keeps the loaded chunks of a block world and the per-frame work that loads, generates, remeshes
 * and saves them. Loaded chunks sit in currentChunks under a key equal to the chunk's block origin
 * divided by 10. CreateBlock finds the owning chunk or asks the recycler for one, and placing a
 * tree or POI block into a processed chunk first reads that chunk from disk. Update spends a small
 * budget each frame on the queues that other code fills. Awake must run before Load, because Load
 * only overwrites the collections, bounds and versions that Awake set up. Door, chest and bed
 * bookkeeping is updated as blocks are placed and removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SolvoTix;

namespace CraftingDead 
{
    public class CWorld : CMonoBehaviour
    {
        #region CONSTANTS
            /// <summary>
            /// Kept as a double so x / C_CHUNK_SIZE_D is a floating division and Math.Floor rounds
            /// negatives down: -3 becomes -0.3, then -1, then chunk coordinate -10, where integer
            /// division would give 0.
            /// </summary>
            private const double C_CHUNK_SIZE_D = 10;
        #endregion




        #region FIELDS
        #region SERIALIZABLE
            /// <summary>
            /// Instantiated by CreateNewChunk for every new chunk object.
            /// </summary>
            [SerializeField, Tooltip("Prefab chunku")]
            private GameObject chunkPrefabGO = null;

            /// <summary>
            /// Parent transform that CreateNewChunk attaches each new chunk object to.
            /// </summary>
            [SerializeField, Tooltip("Parent GO pre vsetky chunky")]
            private Transform chunkContainer = null;

            /// <summary>
            /// Initialized in Awake, then used by CreateLight and ReturnObjectToPool.
            /// </summary>
            [SerializeField]                                
            private CPoolControllerBase poolManager = null;
        #endregion

        #region PRIVATE
            /// <summary>
            /// Taken from the game controller in Awake. It hands out chunk objects through
            /// ReceiveNewChunk, which returns null outside the world size limit, and it owns the
            /// generator whose terrain generator holds the seed.
            /// </summary>
            private CChunkRecycler chunkRecycler = null;

            private CInGameController gameController = null;

            private Transform playerTransform = null;

            private CSerializedWorld serializedWorld = null;

            /// <summary>
            /// Number of queued chunk operations Update may do per frame. SetChunkVisibility sets
            /// it to 1 + visibility / 5, so a visibility of 12 gives 3.
            /// </summary>
            private int processChunksLimit = 1;

            /// <summary>
            /// One-entry cache for GetChunkByChunkPosition. RemoveChunk clears it so that a removed
            /// chunk is never returned from it.
            /// </summary>
            private LastChunkCache lastFoundChunk = default(LastChunkCache);

            /// <summary>
            /// Indexed by the byte value of an EBlockType. LoadCache fills it and
            /// GetBlockDataFromCache reads it with the same cast.
            /// </summary>
            private CBlockDataBase[] blocksCache = null;
        #endregion

        #region PUBLIC

            /// <summary>
            /// Defaults to 10 and is overwritten by Load. SetProcessedAllVerticalChunks, the
            /// processed-bit lookup in CreateOneBlock and the block bounds in Load use it, while
            /// the chunk coordinate helpers use the literal 10.
            /// </summary>
            public int chunkSize;
        #endregion
        #endregion





        #region PROPERTIES

            public string worldName { get; private set; }

            /// <summary>
            /// Save format version. Awake sets 8 for a fresh world, and Load copies it from the
            /// save after branching on save.version at 4, 5, 6, 7 and 8.
            /// </summary>
            public int version { get; private set; }
            /// <summary>
            /// SupportBinnarySave is true once this is 1 or more.
            /// </summary>
            public int chunk_version { get; private set; }
            public CCraftingDead.EGameMode gameMode { get; private set; }
            public CTexturePackManager.ETexturePack texturePack { get; private set; }

            /// <summary>
            /// Both generators are built in Awake and given this world.
            /// </summary>
            public CTreeGenerator treeGenerator { get; protected set; }
            public CPoiGenerator poiGenerator { get; protected set; }

            /// <summary>Chunky CPosition je v blockochch / 10 </summary>
            public Dictionary<CPosition3, CChunk> currentChunks { get; private set; }
            /// <summary>X a Z su v chunk / 10</summary>
            public HashSet<CPosition2> currentProcessedChunks2D { get; private set; }
            /// <summary>X a Z su v chunk / 10</summary>
            public Dictionary<CPosition2, CBitField64> allProcessedChunks2D { get; private set; }

            /// <summary>
            /// Update dequeues chunks from here and remeshes a chunk only if its registeredToUpdate
            /// flag is still set.
            /// </summary>
            public Queue<CChunk> chunksToUpdate { get; private set; }
		    /// <summary>
		    /// Pairs of chunk position and source. Update generates the one nearest the player once
		    /// per frame, and ProcessAllQueues generates all of them at once.
		    /// </summary>
		    public HashSet<SolvoTix.Tuple<CPosition3, ESource>> chunksToGenerate { get; private set; }
            /// <summary>
            /// SaveChunksFromQueue removes and saves the entries that want saving and are not
            /// waiting to load; all others stay queued.
            /// </summary>
            public List<CChunk> chunksToSave { get; private set; }
            /// <summary>
            /// Update calls ReduceColliderMesh on at most one chunk from here per frame.
            /// </summary>
            public Queue<CChunk> chunksToReduceMesh { get; private set; }
		    /// <summary>
		    /// Pairs of chunk position and source. LoadClosestChunkFromQueue loads the one nearest
		    /// the player, and a failed load stays queued.
		    /// </summary>
		    public HashSet<SolvoTix.Tuple<CPosition3, ESource>> chunksToLoad { get; private set; }

            /// <summary>
            /// Maps a door's root block position to its open flag. IsDoorOpen treats a missing
            /// entry as closed.
            /// </summary>
            public Dictionary<CPosition3, bool> doorStateMap { get; private set; }

            /// <summary>
            /// Each entry is one block above a bed's root block. The last entry is used as the
            /// respawn point.
            /// </summary>
            public List<CPosition3> bedPositions { get; private set; }

            public Dictionary<CPosition3, CObjectChest> chestMap { get; private set; }
            /// <summary>
            /// OnBlockRemoved sets this to the chest found at a removed chest position, just before
            /// that position leaves chestMap.
            /// </summary>
            public CObjectChest currentChest { get; set; }

            /// <summary>
            /// Forwards to the terrain generator. Load sets it to 512 when a save of version 5 or
            /// later stores 0.
            /// </summary>
            public int Seed
            {
                get { return this.chunkRecycler.ActualChunkGenerator.terrainGenerator.Seed; } 
                set { this.chunkRecycler.ActualChunkGenerator.terrainGenerator.Seed = value; }
            }

            /// <summary>
            /// Keeps drawing random loaded chunks until one is not empty, so it ends only if at
            /// least one non-empty chunk is loaded. The y is then replaced by GetLowestEmptyBlock
            /// for that column, which is -1 if the column is full.
            /// </summary>
            public CPosition3 randomExistingPositionOnTop
            {
                get
                {
                    CChunk chunk;
                    do
                        chunk = this.currentChunks.RandomValue();
                    while (chunk.empty);

                    var pos = chunk.randomPosition;
                    pos.y = this.GetLowestEmptyBlock(pos.x, pos.z);
                    return pos;
                }
            }
		
		    /// <summary>
		    /// Bounds in chunk units. Awake defaults them to -1000..999 horizontally and 0..63
		    /// vertically, and Load may replace them from a save.
		    /// </summary>
		    public CPosition3 MinWorldSizeChunks { get; private set; }
		    public CPosition3 MaxWorldSizeChunks { get; private set; }
		
		    /// <summary>
		    /// The block bounds are the chunk bounds times 10 in Awake, and times chunkSize in
		    /// Load. With the defaults, max y is 630 and WorldSizeBlocks.x is 9990 - (-10000) =
		    /// 19990.
		    /// </summary>
		    public CPosition3 MinWorldSizeBlocks { get; private set; }
		    public CPosition3 MaxWorldSizeBlocks { get; private set; }
            public CPosition3 WorldSizeBlocks { get; private set; }
            #region EDITOR UZ NIE JE K DISPOZICIE
            /// <summary>
            /// Set by SetGeneratorInfo and StartGenerate. EditorMapSize is also restored by Load.
            /// </summary>
            public CPosition3 EditorMapSize { get; private set; }
            public EBlockType EditorInsideBlock { get; private set; }
            public EBlockType EditorTopBlock { get; private set; }
            public bool EditorCanGenerateMap { get; private set; }
            public bool EditorLoadMap { get; private set; }
            #endregion

            /// <summary>
            /// Passed to the storage load calls so they know which chunk format to read.
            /// </summary>
            public bool SupportBinnarySave
            {
                get { return this.chunk_version >= 1; }
            }
        #endregion



        private void Awake()
        {
            // All position-keyed collections get explicit comparers, so lookups depend on
            // CPosition3Comparer and CPosition2Comparer.
            this.currentChunks = new Dictionary<CPosition3, CChunk>(new CPosition3Comparer());
            this.doorStateMap = new Dictionary<CPosition3, bool>(new CPosition3Comparer());
            this.chestMap = new Dictionary<CPosition3, CObjectChest>(new CPosition3Comparer());
            this.bedPositions = new List<CPosition3>();

            this.allProcessedChunks2D = new Dictionary<CPosition2, CBitField64>(new CPosition2Comparer());
            this.currentProcessedChunks2D = new HashSet<CPosition2>(new CPosition2Comparer());

            this.chunksToGenerate = new HashSet<SolvoTix.Tuple<CPosition3, ESource>>();
            this.chunksToSave = new List<CChunk>();
            this.chunksToLoad = new HashSet<SolvoTix.Tuple<CPosition3, ESource>>();
            this.chunksToUpdate = new Queue<CChunk>();
            this.chunksToReduceMesh = new Queue<CChunk>();

            // Default bounds for a new world. Load keeps them unless the save is version 7 or
            // later and has a positive max y.
            this.MinWorldSizeChunks = new CPosition3(-1000, 0, -1000);
            this.MaxWorldSizeChunks = new CPosition3(999, 63, 999);

            this.MinWorldSizeBlocks = this.MinWorldSizeChunks * 10;
            this.MaxWorldSizeBlocks = this.MaxWorldSizeChunks * 10;
            this.WorldSizeBlocks = this.MaxWorldSizeBlocks - this.MinWorldSizeBlocks;

            // default values a init
            this.gameController = CSingleton<CInGameController>.Instance;
            // The controller singleton must already be set up, because the recycler and player
            // transform are cached from it here and used every frame.
            this.chunkRecycler = this.gameController.chunkRecycler;
            this.playerTransform = this.gameController.playerTransform;
            // Values for a newly created world. Load overwrites them for saved worlds.
            this.version = 8; 
            this.chunk_version = 1; 
            this.chunkSize = 10;
            this.EditorMapSize = new CPosition3(30, 1, 30);
            this.EditorInsideBlock = EBlockType.Ground;
            this.EditorTopBlock = EBlockType.Grass;
		
            // Created once and refilled by every call to Save.
            this.serializedWorld = new CSerializedWorld().Init();

            this.lastFoundChunk = default(LastChunkCache);

            // 256 slots because LoadCache and GetBlockDataFromCache index by the block type cast
            // to byte.
            this.blocksCache = new CBlockDataBase[256];

            this.treeGenerator = new CTreeGenerator(this);
            this.poiGenerator = new CPoiGenerator(this);

            // The pool must be initialized before CreateLight is called.
            this.poolManager.Init();

            // Runs after blocksCache is allocated, which it fills.
            this.LoadCache();

		    CAssert.AutoCheck(this);
        }


        private void LoadCache()
        {
            // Walks every declared EBlockType value and stores its block data at the value's byte
            // index, so later CreateBlock calls reuse one data instance per type.
            Array values = Enum.GetValues(typeof(EBlockType));
            int length = values.Length;
            for (int i = 0; i < length; ++i)
            {
                EBlockType blockType = (EBlockType)values.GetValue(i);
                this.blocksCache[(byte)blockType] = CConfigBlocks.GetBlockData(blockType);
            }
        }

        /// <summary>
        /// Restores world metadata from a save; chunk contents are read later through the load
        /// queue. Each field is read only when save.version is high enough to contain it, and older
        /// saves keep defaults or get cleared maps.
        /// </summary>
        public void Load(string pWorldName, CSerializedWorld save)
        {
            this.SetName(pWorldName, save.gameMode, save.texturePack);
            this.version = save.version;
            this.chunk_version = save.chunk_version;
            this.EditorMapSize = save.mapSize;
            // A stored chunk size of 0 falls back to 10.
            this.chunkSize = (save.chunkSize != 0) ? save.chunkSize : 10;

            // nastavenie velkost sveta (v pripade ze je to uplne prvy save tak sa nastavi na pevnu velkost)
            if (save.version >= 7 && save.maxWorldSize.y > 0)
            {
                this.MinWorldSizeChunks = save.minWorldSize;
                this.MaxWorldSizeChunks = save.maxWorldSize;
                this.MinWorldSizeBlocks = save.minWorldSize * this.chunkSize;
                this.MaxWorldSizeBlocks = save.maxWorldSize * this.chunkSize;
                this.WorldSizeBlocks = this.MaxWorldSizeBlocks - this.MinWorldSizeBlocks;
            }


            // map2D and map2D_chunkBitArray are parallel lists. Saves older than version 6 have no
            // bit arrays, so each column starts with all bits clear. Add throws if map2D holds the
            // same column twice.
            this.allProcessedChunks2D.Clear();
            for (int i = 0, elCount = save.map2D.Count; i < elCount; ++i)
                this.allProcessedChunks2D.Add(save.map2D[i], (save.version < 6) ? 0L : save.map2D_chunkBitArray[i]);

            // Door keys and values are parallel lists in saves from version 4 on.
            if (save.version >= 4)
                this.doorStateMap = CUtility.CreateDictionary(save.doors_k, save.doors_v, new CPosition3Comparer());
            else
                this.doorStateMap.Clear();

            // Chests and the seed exist only from version 5 on. Older saves keep the seed already
            // on the terrain generator.
            if (save.version >= 5)
            {
                List<CPosition3> chestPositions = save.serializedChests.GetChestsPositions();
                List<CObjectChest> chestObjects = save.serializedChests.GetChestObjects();
                this.chestMap = CUtility.CreateDictionary(chestPositions, chestObjects, new CPosition3Comparer());

                this.Seed = (save.seed != 0) ? save.seed : 512;
            }
            else
                this.chestMap.Clear();

            // Saves from version 8 on store bed positions directly. Older saves rebuild them
            // through CWorldFixer, which runs later on the main thread, so bedPositions is
            // replaced after this method returns.
            if (save.version >= 8)
            {
                this.bedPositions = save.bedPositions;
            }
            else
            {
                // conversion of old bed objects to positions
                this.gameController.loadingScreen.SetText("Converting old save");
                CSingleton<CCraftingDead>.Instance.threadManager.AddToMainThread(() =>
                {
                    this.bedPositions = new CWorldFixer(this).FixBeds();
                });
            }

            CDebug.Log("Loaded world " + this.worldName + ", version: " + this.version + ", binnary saves: " + this.SupportBinnarySave);
        }
	
        /// <summary>
        /// Integer division: visibility 0 to 4 gives a budget of 1, 5 to 9 gives 2, and 20 gives 5.
        /// </summary>
        public void SetChunkVisibility(int pChunksVisibility)
        {
            this.processChunksLimit = 1 + (pChunksVisibility / 5);
        }

        /// <summary>
        /// Returns the newest bed's respawn point, or pPosition unchanged when no bed exists.
        /// </summary>
        public Vector3 GetLastBedPosition(Vector3 pPosition)
        {
            if (this.bedPositions.Count > 0)
                return this.bedPositions[this.bedPositions.Count - 1].ToVector3();
            return pPosition;
        }

        /// <summary>
        /// The false case sets pPosition to zero, so callers must check the result.
        /// </summary>
        public bool TryGetLastBedPosition(out CPosition3 pPosition)
        {
            if (this.bedPositions.Count > 0)
            {
                pPosition = this.bedPositions[this.bedPositions.Count - 1];
                return true;
            }
            pPosition = (CPosition3)CVector3.zero;
            return false;
        }

        public void SetName(string pWorldName, CCraftingDead.EGameMode pGameMode, CTexturePackManager.ETexturePack pTexturePack)
        {
            this.worldName = pWorldName;
            this.gameMode = pGameMode;
            this.texturePack = pTexturePack;
        }
        public void SetName(string pWorldName)
        {
            this.worldName = pWorldName;
        }


        /// <summary>
        /// Order each frame: queued saves run first without using the budget. Remeshes come next,
        /// each using one unit. After that come at most one load, one generation and one collider
        /// reduction while budget remains. A spare chunk is pre-instantiated when fewer than 3 are
        /// unused. With a budget of 3 and five chunks waiting, only three are remeshed this frame.
        /// </summary>
        private void Update()
        {
            int processChunks = this.processChunksLimit;
            this.SaveChunksFromQueue(true);
            // Dequeued chunks whose registeredToUpdate flag is cleared use no budget, so the loop
            // can drain many such entries in one frame.
            while (processChunks > 0 && this.chunksToUpdate.Count > 0)
            {
                CChunk chunk = this.chunksToUpdate.Dequeue();
                if (chunk.registeredToUpdate)
                {
                    chunk.UpdateMesh();
                    --processChunks;
                }
            }
            if (processChunks > 0 && this.chunksToLoad.Count > 0)
            {
                this.LoadClosestChunkFromQueue();
                --processChunks;
            }
            if (processChunks > 0 && this.chunksToGenerate.Count > 0)
            {
                this.GenerateClosestChunkFromQueue();
                --processChunks;
            }
            if (processChunks > 0 && this.chunksToReduceMesh.Count > 0)
            {
                this.chunksToReduceMesh.Dequeue().ReduceColliderMesh();
                --processChunks;
            }

            if (processChunks > 0 && this.chunkRecycler.UnusedChunks < 3)
            {                
                this.chunkRecycler.PreinstantiateChunks(1);
            }
        }

        /// <summary>
        /// A null save is skipped silently and an empty one is logged. A chunk that is already
        /// loaded keeps its processed flag, while a newly received chunk takes it from the save's p
        /// field.
        /// </summary>
        public void CreateBlocksFromSave(CSerializedChunk pSerializedChunk, CPosition3 pChunkPosition, ESource pSource)
        {
            if (pSerializedChunk == null)
                return;

            if (pSerializedChunk.k.Count == 0)
            {
                this.LogWarning("Chunk " + pChunkPosition + " has 0 size");
                return;
            }

            CChunk chunk = this.GetChunkByChunkPosition(pChunkPosition);
            if (!chunk)
            {
                chunk = this.chunkRecycler.ReceiveNewChunk(pChunkPosition);
                if (!chunk)
                {
                    CDebug.LogWarning("Cannot load chunk at" + pChunkPosition + " because of world size limit.");
                    return;
                }
                chunk.processed = pSerializedChunk.p;
            }

            this.CreateBlocksFromSave(pSerializedChunk, pChunkPosition, pSource, chunk);
        }

        /// <summary>
        /// Also called directly from CreateOneBlock, which is why the empty check is repeated here.
        /// The list k holds local positions and v holds block infos at the same index.
        /// </summary>
        private void CreateBlocksFromSave(CSerializedChunk pSerializedChunk, CPosition3 pChunkPosition, ESource pSource, CChunk pChunk)
		{
            int keyCount = pSerializedChunk.k.Count;
            if (keyCount == 0)
            {
                this.LogWarning("Chunk " + pChunkPosition + " has 0 size");
                return;
            }

            // Cleared before blocks are created, so SaveChunksFromQueue may save this chunk again
            // once loading has run.
            pChunk.needsToLoad = false;
		    for(int i = 0; i < keyCount; ++i)
		    {
                // Local position plus chunk origin gives the world position: local (3, 0, 7) in
                // chunk (20, 10, -30) becomes (23, 10, -23).
                CPosition3 pos = pSerializedChunk.k[i];
                pos.x += pChunkPosition.x;
                pos.y += pChunkPosition.y;
                pos.z += pChunkPosition.z;

			    this.CreateBlock(pSerializedChunk.v[i], pos, pSource, pChunk);	
		    }
		}

        public void SaveChunksFromQueue(bool pAsync = true)
        {
		    // Walks backwards so RemoveAt(i) shifts only entries that were already visited.
		    for(int i = this.chunksToSave.Count - 1; i >= 0; --i)
		    {
                CChunk chunk = this.chunksToSave[i];
			    // Chunks still waiting to load stay queued, so their partly filled content is not
			    // saved.
			    if (chunk.saveState == CChunk.SaveState.WantsToSave && !chunk.needsToLoad)
			    {
				    chunk.Save(pAsync);
				    this.chunksToSave.RemoveAt(i);
                }
            }
        }
	
        /// <summary>
        /// Update calls this only when chunksToLoad is not empty. The nearest entry is measured
        /// from the player to the chunk centre.
        /// </summary>
        private void LoadClosestChunkFromQueue()
        {
            Vector3 playerPos = this.playerTransform.position;
            SolvoTix.Tuple<CPosition3, ESource> closestChunkPos = null;
            float minDistance = float.MaxValue;
            var chunkCenter = CVector3.zero;
            foreach (var kvp in this.chunksToLoad)
            {
                if (kvp == null)
                {
                    CDebug.LogError("LoadClosestChunkFromQueue: kvp in chunksToLoad is null");
                    continue;
                }

                // Adding 5, half of the 10-block chunk, turns the chunk origin into its centre.
                chunkCenter.x = kvp.Item1.x + 5;
                chunkCenter.y = kvp.Item1.y + 5;
                chunkCenter.z = kvp.Item1.z + 5;

                var currentDistance = CVector3.Distance3D(playerPos, chunkCenter);
                if (currentDistance < minDistance)
                {
                    minDistance = currentDistance;
                    closestChunkPos = kvp;
                }
            }

            // The entry is removed only after LoadChunkFromSave returns, so a load that throws
            // leaves it in the set.
            try
            {
                CSingleton<CCraftingDead>.Instance.storage.LoadChunkFromSave(this, closestChunkPos.Item1, closestChunkPos.Item2, this.SupportBinnarySave);
                this.chunksToLoad.Remove(closestChunkPos);
            }
            catch
            {
                // dalsi najblizsi
                var failedChunkPos = closestChunkPos;
                minDistance = float.MaxValue;
                foreach (var kvp in this.chunksToLoad)
                {
                    if (kvp == null || kvp.Item1 == failedChunkPos.Item1)
                        continue;

                    chunkCenter.x = kvp.Item1.x + 5;
                    chunkCenter.y = kvp.Item1.y + 5;
                    chunkCenter.z = kvp.Item1.z + 5;

                    var currentDistance = CVector3.Distance3D(playerPos, chunkCenter);
                    if (currentDistance < minDistance)
                    {
                        minDistance = currentDistance;
                        closestChunkPos = kvp;
                    }
                }

                // The next closest loads in its place; the failed chunk stays queued for a retry.
                if (closestChunkPos != failedChunkPos)
                {
                    CSingleton<CCraftingDead>.Instance.storage.LoadChunkFromSave(this, closestChunkPos.Item1, closestChunkPos.Item2, this.SupportBinnarySave);
                    this.chunksToLoad.Remove(closestChunkPos);
                }
            }
        }

        /// <summary>
        /// Uses the same nearest-to-player selection as LoadClosestChunkFromQueue, but without a
        /// fallback. Update calls it only when the set is not empty.
        /// </summary>
        private void GenerateClosestChunkFromQueue()
        {
            Vector3 playerPos = this.playerTransform.position;
            SolvoTix.Tuple<CPosition3, ESource> closestChunkPos = null;
            float minDistance = float.MaxValue;
            var chunkCenter = CVector3.zero;
            foreach (var key in this.chunksToGenerate)
            {
                if (key == null)
                {
                    CDebug.LogError("GenerateClosestChunkFromQueue: chunk in chunksToGenerate is null");
                    continue;
                }

                chunkCenter.x = key.Item1.x + 5;
                chunkCenter.y = key.Item1.y + 5;
                chunkCenter.z = key.Item1.z + 5;

                var currentDistance = CVector3.Distance3D(playerPos, chunkCenter);
                if (currentDistance < minDistance)
                {
                    minDistance = currentDistance;
                    closestChunkPos = key;
                }
            }

            this.gameController.chunkRecycler.ActualChunkGenerator.CreateChunkContent(closestChunkPos.Item1, closestChunkPos.Item2);
            // Removed after CreateChunkContent returns, so content creation that throws leaves the
            // entry queued.
            this.chunksToGenerate.Remove(closestChunkPos);
        }

        public void AddPositionToGenerateQueue(CPosition3 pPos, ESource pSource)
        {
            this.chunksToGenerate.Add(new SolvoTix.Tuple<CPosition3, ESource>(pPos, pSource));
        }
        public void AddChunkToLoadQueue(CPosition3 pChunkPosition, ESource pSource)
        {
            this.chunksToLoad.Add(new SolvoTix.Tuple<CPosition3, ESource>(pChunkPosition, pSource));
        }

        /// <summary>
        /// Also clears the world name, because this describes an editor map rather than a saved
        /// world.
        /// </summary>
        public void SetGeneratorInfo(CPosition3 pMapSize, EBlockType pInsideBlock, EBlockType pTopBlock)
        {
            this.worldName = string.Empty;
            this.EditorMapSize = pMapSize;
            this.EditorInsideBlock = pInsideBlock;
            this.EditorTopBlock = pTopBlock;
        }

        /// <summary>
        /// Only sets flags; code elsewhere reads them to start editor generation.
        /// </summary>
        public void StartGenerate(bool pLoadMap)
        {
            this.EditorCanGenerateMap = true;
            this.EditorLoadMap = pLoadMap;
        }

        /// <summary>
        /// Every loaded chunk is remeshed now, so pending entries in chunksToUpdate would be
        /// redundant and are dropped.
        /// </summary>
        public void UpdateAllChunks()
        {
            foreach (var kvp in this.currentChunks)
            {
                kvp.Value.UpdateNext();
                kvp.Value.UpdateMesh();
            }
            this.chunksToUpdate.Clear();
        }

        /// <summary>Vrati BlockData umiestnene v cach, takze noveho objektu</summary>
        private CBlockDataBase GetBlockDataFromCache(EBlockType pBlockType)
        {
            // A slot that LoadCache never filled returns null.
            return this.blocksCache[(byte)pBlockType];
        }


        public CBlock CreateBlock(EBlockType pBlockType, CPosition3 pPosition, SDirectionInfo pDirectionInfo, ESource pSource, CChunk pChunk = null)
        {
            return this.CreateBlock(pBlockType, pPosition.x, pPosition.y, pPosition.z, pDirectionInfo, pSource, pChunk);
        }

        /// <summary>
        /// Unpacks the block info: t is the type, f, y, x and z build the direction, and h is the
        /// health.
        /// </summary>
        public CBlock CreateBlock(SBlockInfo pBlockInfo, CPosition3 pPosition, ESource pSource, CChunk pChunk = null)
            => this.CreateBlock(pBlockInfo.t, pPosition.x, pPosition.y, pPosition.z, new SDirectionInfo(pBlockInfo.f, pBlockInfo.y, pBlockInfo.x, pBlockInfo.z), pSource, pChunk, pBlockInfo.h);

        /// <summary>
        /// Returns the created block, or the root of a multiblock, and null when nothing could be
        /// placed.
        /// </summary>
        public CBlock CreateBlock(EBlockType pBlockType, int x, int y, int z, SDirectionInfo pDirectionInfo, ESource pSource, CChunk pChunk = null, short pHealth = 0)
        {
            if (pBlockType == EBlockType.None)
            {
                CDebug.LogWarning("BlockType je None: " + x + ", " + y + ", " + z);
                return null;
            }
            // Placeholder cannot be requested here; multiblock parts get placeholder data through
            // CreateOneBlock directly.
            if (pBlockType == EBlockType.Placeholder)
                return null;
            
            CBlockDataBase blockData = this.GetBlockDataFromCache(pBlockType);
            // Block data of type CGameObjectBlockData describes a multiblock. blockPositions[0] is
            // the root's offset and every later entry becomes a placeholder part.
            CGameObjectBlockData multiBlock = blockData as CGameObjectBlockData;
            if(multiBlock == null)
            {
                CBlock newBlock = CreateOneBlock(blockData, x, y, z, ref pDirectionInfo, pSource, pChunk, pHealth);
                if (newBlock != null)
                    newBlock.SetSingleObject();
                return newBlock;
            }
            
            // multiblock
            CPosition3 mainBlockPosition = multiBlock.blockPositions[0];
            // The root offset is added unrotated. The part offsets below are rotated by the root's
            // block and texture direction.
            CBlock multiBlockRoot = CreateOneBlock(multiBlock, x + mainBlockPosition.x, y + mainBlockPosition.y,
                                                    z + mainBlockPosition.z, ref pDirectionInfo, pSource, pChunk, pHealth);
            if(multiBlockRoot == null)
                return null;

            // A multiblock with one position is linked like an ordinary single block.
            if(multiBlock.blockPositions.Length == 1)
            {
                multiBlockRoot.SetSingleObject();
                return multiBlockRoot;
            }


            CBlock prevMultiBlock = null;
            // Holds the parts other than the root, so part i goes into slot i - 1.
            CBlock[] multiBlocks = new CBlock[multiBlock.blockPositions.Length - 1];
            SDirectionInfo relDirInfo = new SDirectionInfo(multiBlockRoot.directions.blockDirection, multiBlockRoot.directions.textureDirection, ERotation.R0, ERotation.R0);
            for (int i = 1; i <= multiBlocks.Length; ++i)
            {
                CPosition3 multiBlockPosition = multiBlock.blockPositions[i];
                CPosition3 rotatedPosition = CUtility.Rotate2(multiBlockPosition, relDirInfo);
					                
                CBlock createdBlock = CreateOneBlock(this.GetBlockDataFromCache(EBlockType.Placeholder), x + rotatedPosition.x, y + rotatedPosition.y,
                                                            z + rotatedPosition.z, ref pDirectionInfo, pSource, pChunk, pHealth);
                // Part i failed, so parts 1 to i - 1 in slots 0 to i - 2 are removed along with
                // the root, and null is returned.
                if(createdBlock == null)
                {
                    // unwind created blocks
                    for (int j = 0; j < i - 1; ++j)
                        multiBlocks[j].Remove(pSource);
                    multiBlockRoot.Remove(pSource);
                    multiBlockRoot = null;
					break;
                }

                // Builds a chain. The root gets (null, first part), each earlier part gets (root,
                // next part), and the last part gets (root, null) after the loop. A two-position
                // door gives root (null, part1) and part1 (root, null).
                if(i == 1)
                    multiBlockRoot.SetMultiObject(null, createdBlock);
                else
                    prevMultiBlock.SetMultiObject(multiBlockRoot, createdBlock);

                multiBlocks[i - 1] = createdBlock;
                prevMultiBlock = createdBlock;
            }
            if(prevMultiBlock != null)
                prevMultiBlock.SetMultiObject(multiBlockRoot, null);

            // Door and bed bookkeeping runs only when every part was placed.
            if(multiBlockRoot != null)
                this.OnMultiBlocksSucceeded(multiBlockRoot, pSource);

            return multiBlockRoot;
        }
	
        /// <summary>
        /// Places one block. It first works out the target chunk from the source: loader and world
        /// generator sources need the given chunk, init sources use it if given, and all other
        /// sources look it up from the block position. It then creates the chunk if it is missing,
        /// clears or refuses an occupied cell, sets the block, and marks the chunk for update and
        /// save.
        /// </summary>
        private CBlock CreateOneBlock(CBlockDataBase pBlockData, int x, int y, int z, ref SDirectionInfo pDirectionInfo, ESource pSource, CChunk chunk, short pHealth)
        {
            CPosition3 chunkPos;
            switch (pSource)
            {
                case ESource.DiskLoader:
                case ESource.WorldGenerator:
                    {
                        // DiskLoader and WorldGenerator read the chunk argument directly, so they
                        // must pass a non-null chunk.
                        chunkPos = chunk.position;
                        break;
                    }
                case ESource.InitWorldGenerator:
                case ESource.InitDiskLoader:
                    {
                        if (chunk)
                        {
                            chunkPos = chunk.position;
                        }
                        else
                        {
                            chunkPos = GetClosestChunkPosition(x, y, z);
                            chunk = this.GetChunkByChunkPosition(chunkPos);
                        }
                        break;
                    }
                default:
                    {
                        // For other sources any passed chunk is ignored and the chunk is found
                        // from the block's coordinates.
                        chunkPos = GetClosestChunkPosition(x, y, z);
                        chunk = this.GetChunkByChunkPosition(chunkPos);
                        break;
                    }
            }
            
            // A missing chunk makes PoiTerrainGenerator give up, while other sources receive a new
            // chunk from the recycler.
            if (!chunk)
            {
                // PoiTerrainGenerator is allowed to only edit area around already existing blocks
                if (pSource == ESource.PoiTerrainGenerator)
                    return null;

                // ked sa metoda vola prve tak sa nacitaju sused. chunky a novo vytvorene nemaju v 
                // processedchunks zaznam a volalo sa im CreateBlockFromSave a pada chyba
                chunk = this.chunkRecycler.ReceiveNewChunk(chunkPos);
                // The recycler returns null outside the world limits, and so does this method
                // then.
                if (!chunk)
                    return null;

                CBitField64 bits;
                CSerializedChunk serializedChunk;
                switch (pSource)
                {
                    case ESource.TreeGenerator:
                    case ESource.PoiGenerator:
                    case ESource.PoiTerrainGenerator:
                        // ak bol necaky z generatorov tak kvoli anticheatu musime nacitat blocky z disku
                        if (this.allProcessedChunks2D.TryGetValue(new CPosition2(chunkPos.x / 10, chunkPos.z / 10), out bits))
                        {
                            // The column key is the chunk origin's x and z divided by 10, and the
                            // bit is y / chunkSize. Chunk (20, 30, -40) reads bit 3 of column (2,
                            // -4).
                            chunk.processed = bits.GetBit(chunkPos.y / this.chunkSize);
                            if (chunk.processed)
                            {
                                try
                                {
                                    // Loaded synchronously so saved blocks are in place before the
                                    // generator's block is added.
                                    serializedChunk = CSingleton<CCraftingDead>.Instance.storage.LoadChunkFromDisk(chunkPos, this.SupportBinnarySave);
                                    this.CreateBlocksFromSave(serializedChunk, chunkPos, pSource, chunk);
                                }
                                catch 
                                {
                                    CDebug.Log("Nepodarilo sa nacitat chunk " + chunkPos + ", nacitanie sa zopakuje");
                                    // On failure the chunk is flagged and queued for a later load,
                                    // which also keeps SaveChunksFromQueue from saving it
                                    // meanwhile.
                                    chunk.needsToLoad = true;
                                    this.AddChunkToLoadQueue(chunkPos, pSource);
                                }
                            }
                        }
                        else
                            chunk.processed = false;
                        break;
                    default:
                        // Chunks created by all other sources count as processed immediately.
                        chunk.processed = true;
                        break;
                }
            }
            else
            {
                // chunk uz bol predtym vytvoreny a nastala situacia ze kod sem vbehne, takze nastavi sa processed na true aby sa block postavil
                if (!chunk.processed && 
                    pSource != ESource.PoiGenerator && pSource != ESource.PoiTerrainGenerator && pSource != ESource.TreeGenerator)
                    chunk.processed = true;
            }
            
            
            CPosition3 position = chunk.GetLocalBlockPosition(x, y, z);
            
            // An occupied cell is cleared for sources that CConfigTerrain allows, and for
            // PoiTerrainGenerator only over plants and mushrooms. Otherwise null is returned,
            // which makes CreateBlock unwind a multiblock.
            if (chunk.HasBlockAt(position))
            {
                // PoiTerrainGenerator can delete only one block surface, because the rest is equal
                if (CConfigTerrain.CanRemoveActualBlock(pSource) || 
                   (pSource == ESource.PoiTerrainGenerator && CConfigBlocks.IsBlockPlantOrMushroom(chunk.GetBlock(position, false).type)))
                {
                    chunk.RemoveBlock(position, pSource);
                }
                else
                    return null;
            }

            CBlock newBlock = chunk.SetBlock(pBlockData, position, ref pDirectionInfo, pSource, pHealth);

            switch(pBlockData.type)
            {
                // Water placed on a chunk face also marks the touching neighbour chunk.
                case EBlockType.Water01:
                    this.UpdateNearNeighbourChunks(chunkPos, position); // hlavne kvoli zapisu do save
                    break;
                default:
                    break;
            }

            chunk.UpdateNext();
            
            // Blocks coming from disk are not saved back, and editor map mode never schedules
            // saves.
            switch (pSource)
            {
                case ESource.DiskLoader:
                case ESource.InitDiskLoader:
                    break;
                default:
                    if (this.gameMode != CCraftingDead.EGameMode.EditorMap)
                        chunk.SaveNext();
                    break;
            }
            
            return newBlock;
        }

        /// <summary>
        /// Marks the pCount - 1 loaded chunks above pChunkPos as processed and skips missing ones.
        /// With y 0, pCount 3 and chunkSize 10, the chunks at y 10 and y 20 are marked.
        /// </summary>
        public void SetProcessedAllVerticalChunks(CPosition3 pChunkPos, int pCount)
        {
            int max = pChunkPos.y + pCount * this.chunkSize;
            // pChunkPos.y je vo Range(0, 64), takze prveho nereflektujeme
            pChunkPos.y += this.chunkSize;

            for (; pChunkPos.y < max; pChunkPos.y += this.chunkSize)
            {
                CChunk chunk = this.GetChunkByChunkPosition(pChunkPos);
                if (!chunk || chunk.processed == true)
                    continue;

                chunk.processed = true;
            }
        }
        // vzhladom na vysku chunkov
        public void SetProcessedChunkBit(CPosition3 pChunkPos, bool pValue = true)
        {
            // Same keying that CreateOneBlock reads: chunk (-20, 30, 50) sets bit 3 of column (-2,
            // 5).
            CPosition2 position2D = new CPosition2(pChunkPos.x / 10, pChunkPos.z / 10);
            int bitPos = pChunkPos.y / 10;

            CBitField64 bits;
            if (this.allProcessedChunks2D.TryGetValue(position2D, out bits))
            {
                bits.SetBit(bitPos, pValue);
                this.allProcessedChunks2D[position2D] = bits;
            }
            else
            {
                bits = default(CBitField64);
                bits = bits.SetBit(bitPos, pValue);
                this.allProcessedChunks2D.Add(position2D, bits);
            }
        }

        /// <summary>
        /// Doors placed by the player start closed under the root position. Beds add the cell above
        /// the root as a respawn point, at most once per position.
        /// </summary>
        private void OnMultiBlocksSucceeded(CBlock pParentBlock, ESource pSource)
        {
            switch(pParentBlock.type)
            {
                case EBlockType.DoorIron:
                case EBlockType.DoorWood:
                case EBlockType.DoorGold:
                case EBlockType.DoorDia:
                    if (pSource == ESource.PlayerClient)
                        this.doorStateMap[pParentBlock.globalPosition] = false;
                    break;
                case EBlockType.Bed:
                    // ak sa bude stavat blizsie kode (pred postavenim) tak to nefunguje a uz to POSTANE natrvlo v saves
                    // + lepsie premiestnime NPCs sem, ich perfektna pozicia je pri blocku a nie globalny pos
                    CPosition3 respawnPosition = pParentBlock.globalPosition + CPosition3.up;
                    if (!this.bedPositions.Contains(respawnPosition))
                        this.bedPositions.Add(respawnPosition);

                    if (pSource == ESource.PlayerClient)
                        this.gameController.tooltipController.AddTooltip("Respawn point was set.", 2.0f);
                    break;
            }
        }
	
        /// <summary>
        /// The newest bed's respawn cell is tried first, then cells around it at the same height,
        /// then a random top position. Finally y is set to one above the highest block in the
        /// resulting column, if that column has any block.
        /// </summary>
        public Vector3 GetRespawnPosition()
        {
            CPosition3 respawnPosition;
            Vector3 resultRespawn = CVector3.zero;
            if (this.TryGetLastBedPosition(out respawnPosition))
            {
                // ak velkost bloku v pole sedi tak je respawn na lozku inak na okolitich policiach
                if (this.gameController.playerManager.HasSpace(respawnPosition))
                {
                    resultRespawn = respawnPosition.ToVector3();
                }
                else
                {
                    CPosition2[] positionsNearBed = CUtility.GetNearPositionsToRange(respawnPosition.ToPosition2(), 2);
                    bool found = false;
                    // otestujeme ci v okolism najdeme prazdne miesto
                    foreach (CPosition2 position in positionsNearBed)
                    {
                        // position.y of the 2D point is used as the world z.
                        CPosition3 position3 = new CPosition3(position.x, respawnPosition.y, position.y);
                        if (this.gameController.playerManager.HasSpace(position3))
                        {
                            resultRespawn = position3.ToVector3();
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                        resultRespawn = this.randomExistingPositionOnTop.ToVector3();
                }
            }
            else
            {
                resultRespawn = this.randomExistingPositionOnTop.ToVector3();
            }

            // x and z are truncated by the int casts, so -0.5 becomes 0.
            CBlock highestBlock = this.GetHighestBlock((int)resultRespawn.x, (int)resultRespawn.z);
            if (highestBlock != null)
            {
                resultRespawn.y = highestBlock.globalPosition.y + 1;
            }
            return resultRespawn;
        }

        /// <summary>
        /// pBlockPos is local to the chunk, from 0 to 9. A 0 or 9 on an axis means the block lies
        /// on that face, and the chunk across that face is marked. For example, local x of 9 marks
        /// the +x neighbour.
        /// </summary>
        private void UpdateNearNeighbourChunks(CPosition3 pChunkPos, CPosition3 pBlockPos)
        {
            // Turns the chunk's block origin into its dictionary key before the neighbour offsets
            // are added.
            pChunkPos /= 10;
            CChunk neighbour;
            if (pBlockPos.x == 0)
            {
                this.currentChunks.TryGetValue(pChunkPos + CPosition3.left, out neighbour);
                if (neighbour)
                    neighbour.UpdateNext();
            }
            if (pBlockPos.x == 9)
            {
                this.currentChunks.TryGetValue(pChunkPos + CPosition3.right, out neighbour);
                if (neighbour)
                    neighbour.UpdateNext();
            }
            if (pBlockPos.y == 0)
            {
                this.currentChunks.TryGetValue(pChunkPos + CPosition3.down, out neighbour);
                if (neighbour)
                    neighbour.UpdateNext();
            }
            if (pBlockPos.y == 9)
            {
                this.currentChunks.TryGetValue(pChunkPos + CPosition3.up, out neighbour);
                if (neighbour)
                    neighbour.UpdateNext();
            }
            if (pBlockPos.z == 0)
            {
                this.currentChunks.TryGetValue(pChunkPos + CPosition3.back, out neighbour);
                if (neighbour)
                    neighbour.UpdateNext();
            }
            if (pBlockPos.z == 9)
            {
                this.currentChunks.TryGetValue(pChunkPos + CPosition3.forward, out neighbour);
                if (neighbour)
                    neighbour.UpdateNext();
            }
        }
	
        /// <summary>
        /// Returns the CChunk component of a new instance under chunkContainer; registering it in
        /// currentChunks is left to the caller.
        /// </summary>
        public CChunk CreateNewChunk()
        {
            GameObject go = GameObject.Instantiate(this.chunkPrefabGO);
            go.transform.SetParent(this.chunkContainer);
            return go.GetComponent<CChunk>();
        }

        public GameObject CreateLight(Vector3 pPosition)
        {
            // Lights come from the pool, and ReturnObjectToPool gives them back.
            CObjectsPoolId light = this.poolManager.Get<CObjectsPoolId>((int)CObjectsPoolId.EObjectPoolId.Light);
            light.transform.position = pPosition;
            return light.gameObject;
        }
        public void ReturnObjectToPool(GameObject pLight)
        {
            this.poolManager.Return(pLight, false);
        }

        /// <summary>
        /// Removes the chunk's NPCs and disables the chunk before dropping it from currentChunks.
        /// Clearing the cache stops GetChunkByChunkPosition from returning the removed chunk.
        /// </summary>
        public void RemoveChunk(CChunk pChunk)
        {
            this.gameController.npcManager.RemoveNpcsAtChunk(pChunk.position);
            pChunk.Disable();
	        CPosition3 position = pChunk.position / 10;
	        this.currentChunks.Remove(position);
            if (this.lastFoundChunk.hasValue && this.lastFoundChunk.position == position)
                this.lastFoundChunk = default(LastChunkCache);
        }

        public bool RemoveBlock(CPosition3 pPosition, ESource pSource)
        {
            CChunk chunk = this.GetChunkByWorldPosition(pPosition);
            // Returns true when no chunk is loaded at the position; otherwise it returns the
            // chunk's own result.
            return !chunk || chunk.RemoveBlock(pPosition - chunk.position, pSource);   // globalPosition - chunk.position je localPosition
        }
        /// <summary>
        /// Undoes the bookkeeping from placement: it drops the bed's respawn cell and the door
        /// state, recomputes neighbouring fences, and keeps the removed chest in currentChest.
        /// </summary>
        public void OnBlockRemoved(CPosition3 pPosition, EBlockType pType)
        {
            switch(pType)
            {
                case EBlockType.Bed:
                    this.bedPositions.Remove(pPosition + CPosition3.up);
                    break;
                case EBlockType.Fence01:
                    this.ComputeFenceDirection(pPosition, SDirectionInfo.defaultDirection, true);
                    break;
                case EBlockType.DoorIron:
                case EBlockType.DoorWood:
                case EBlockType.DoorGold:
                case EBlockType.DoorDia:
                    this.doorStateMap.Remove(pPosition);
                    break;
                case EBlockType.Chest:
					this.currentChest = this.GetChest(pPosition);
                    this.chestMap.Remove(pPosition);
                    break;
            }
        }

        #region SPLIT
        public static int GetClosestChunkCoord(float val)
        {
            // 17.5 gives 10 and -0.5 gives -10, so every value maps to the multiple of 10 at or
            // below it.
            return (int)Math.Floor(val / C_CHUNK_SIZE_D) * 10;
        }
        public static int GetClosestChunkCoord(int val)
        {
            return (int)Math.Floor(val / C_CHUNK_SIZE_D) * 10;
        }
        public static CPosition3 GetClosestChunkPosition(int x, int y, int z)
        {
            return new CPosition3()
            {
                x = (int)Math.Floor(x / C_CHUNK_SIZE_D) * 10,
                y = (int)Math.Floor(y / C_CHUNK_SIZE_D) * 10,
                z = (int)Math.Floor(z / C_CHUNK_SIZE_D) * 10
            };
        }
        /// <summary>
        /// Same flooring as the other overloads, applied to the copy that was passed in.
        /// </summary>
        public static CPosition3 GetClosestChunkPosition(CPosition3 pPosition)
        {
            pPosition.x = (int)Math.Floor(pPosition.x / C_CHUNK_SIZE_D) * 10;
            pPosition.y = (int)Math.Floor(pPosition.y / C_CHUNK_SIZE_D) * 10;
            pPosition.z = (int)Math.Floor(pPosition.z / C_CHUNK_SIZE_D) * 10;
            return pPosition;
        }
        public static CPosition3 GetClosestChunkPosition(Vector3 pPosition)
        {
            return new CPosition3()
            {
                x = (int)Math.Floor(pPosition.x / C_CHUNK_SIZE_D) * 10,
                y = (int)Math.Floor(pPosition.y / C_CHUNK_SIZE_D) * 10,
                z = (int)Math.Floor(pPosition.z / C_CHUNK_SIZE_D) * 10
            };
        }
        #endregion

        public CChunk GetChunkByWorldPosition(CPosition3 pPos)
        {
            // Snaps the block position to its chunk origin first, which GetChunkByChunkPosition
            // needs.
            return this.GetChunkByChunkPosition(GetClosestChunkPosition(pPos));
        }
        /// <summary>
        /// Expects a chunk origin that is a multiple of 10, because integer division truncates
        /// toward zero. Origin (-30, 0, 40) gives key (-3, 0, 4), but an unsnapped -5 would give 0
        /// instead of -1.
        /// </summary>
        public CChunk GetChunkByChunkPosition(CPosition3 pPos)
        {
            pPos.x /= 10;
            pPos.y /= 10;
            pPos.z /= 10;

            // Only successful lookups are cached; a miss leaves the cache unchanged and returns
            // null.
            if (this.lastFoundChunk.position == pPos && this.lastFoundChunk.hasValue)
                return this.lastFoundChunk.chunk;

            CChunk chunk;
		    if (this.currentChunks.TryGetValue(pPos, out chunk))
            {
                this.lastFoundChunk.hasValue = true;
                this.lastFoundChunk.position = pPos;
                this.lastFoundChunk.chunk = chunk;
            }
            return chunk;
        }
        /// <summary>
        /// pOffset is in chunk units and is added after dividing, and this overload bypasses the
        /// cache.
        /// </summary>
        public CChunk GetChunkByChunkPosition(CPosition3 pPos, CPosition3 pOffset)
        {
            pPos.x = pPos.x / 10 + pOffset.x;
            pPos.y = pPos.y / 10 + pOffset.y;
            pPos.z = pPos.z / 10 + pOffset.z;

            CChunk chunk;
            this.currentChunks.TryGetValue(pPos, out chunk);
            return chunk;
        }

        /// <summary>
        /// Scans up from y 0 and returns the first height with no non-empty block. Returns -1 if
        /// every height below the world top is filled.
        /// </summary>
        public int GetLowestEmptyBlock(int x, int z)
        {
            int max = this.MaxWorldSizeBlocks.y;
            CPosition3 pos = new CPosition3(x, 0, z);
            while(pos.y < max)
            {
                if(this.GetBlock(pos) == null)
                    return pos.y;
                ++pos.y;
            }
            return -1;
        }

        public int GetHighestBlockHeight(int x, int z)
        {
            // Returns -1 for a column without blocks.
            CBlock block = this.GetHighestBlock(x, z, this.MaxWorldSizeBlocks.y - 1);
            return block?.globalPosition.y ?? -1;
        }
        public CBlock GetHighestBlock(int x, int z)
        {
            return this.GetHighestBlock(x, z, this.MaxWorldSizeBlocks.y - 1);
        }
        /// <summary>
        /// Scans down from start to 0, including empty entries in the lookup but skipping blocks of
        /// type None.
        /// </summary>
        public CBlock GetHighestBlock(int x, int z, int start)
        {
            CPosition3 pos = new CPosition3(x, start, z);
            while(pos.y >= 0)
            {
                CBlock currentBlock = this.GetBlock(pos, false);
                if (currentBlock != null && currentBlock.type != EBlockType.None)
                    return currentBlock;
                --pos.y;
            }
            return null;
        }

        public bool IsDoorOpen(CPosition3 pPos)
        {
            bool open;
            // A missing entry counts as closed.
            return this.doorStateMap.TryGetValue(pPos, out open) && open;
        }
        public void InverseDoorOpen(CPosition3 pPos)
        {
            bool open;
            // A missing entry counts as closed, so the first toggle opens the door and adds it to
            // the map.
            this.doorStateMap.TryGetValue(pPos, out open);
            this.doorStateMap[pPos] = !open;
        }

		public CObjectChest GetChest(CPosition3 pPos)
		{
            CObjectChest chest;
			// Returns null when no chest is stored at the position.
			this.chestMap.TryGetValue(pPos, out chest);
			return chest;
		}

        public CBlock GetBlock(CPosition3 pPosition, bool pOnlyNonEmpty = true)
        {
            CChunk chunk = this.GetChunkByWorldPosition(pPosition);
            // Returns null if the chunk is not loaded.
            return chunk ? chunk.GetBlock(chunk.GetLocalBlockPosition(pPosition), pOnlyNonEmpty) : null;
        }


        /// <summary>
        /// Generates every queued chunk at once, drops pending remeshes without running them, and
        /// saves synchronously. chunksToLoad is left untouched.
        /// </summary>
        public void ProcessAllQueues()
        {
            // toto pouziva ComputeNeighbours metoda v npc mozok updateroch, vzdy sa donuti cela mapa CELA vygenerovat
            // prekopal som skoro celu hrru aby sa estikovalo pocas updatu pri potrebe a problem na svete nenastal
            foreach (var chunk in this.chunksToGenerate)
                this.gameController.chunkRecycler.ActualChunkGenerator.CreateChunkContent(chunk.Item1, chunk.Item2);
            this.chunksToGenerate.Clear();
            this.chunksToUpdate.Clear();
            this.SaveChunksFromQueue(false);
        }

        public void SaveAllChunks()
        {
            // Saves every loaded chunk asynchronously, whether or not it is queued.
            foreach (var kvp in this.currentChunks)
                kvp.Value.Save(true);
        }

        /// <summary>
        /// Here the helper gets a copy of pDirection, so the caller's value is unchanged. The ref
        /// overload below lets the helper write the result back.
        /// </summary>
        public int ComputeFenceDirection(CPosition3 pPos, SDirectionInfo pDirection, bool pIsRemoving)
		{
            return CFenceUtility.ComputeFenceDirection(this, pPos, ref pDirection, pIsRemoving);
        }
        public int ComputeFenceDirection(CPosition3 pPos, ref SDirectionInfo pDirection, bool pIsRemoving)
		{
			return CFenceUtility.ComputeFenceDirection(this, pPos, ref pDirection, pIsRemoving);
        }

        public CSerializedWorld Save()
        {
            // Fills the CSerializedWorld created in Awake using this world and the day controller.
            return this.serializedWorld.Set(this, this.gameController.dayController);
        }


        /// <summary>
        /// hasValue is needed because a default position alone cannot tell an empty cache from a
        /// real entry.
        /// </summary>
        private struct LastChunkCache
        {
            public bool hasValue;
            public CPosition3 position;
            public CChunk chunk;
        }
    }
}
