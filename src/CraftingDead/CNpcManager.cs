/*
 * Keeps the population of NPCs: after the world is generated it tries to spawn one on a timer and
 * removes any that fall below height zero. Types are picked by weighted chance from generator data
 * filtered by day count, and by biome for creative mode. Each spawn is placed from a pool and
 * recorded in npcList, which also drives day and night events, pausing, queries and saving. Ground
 * NPCs whose chunk below is not visible yet are disabled and parked in npcToActivate until
 * OnChunkLoaded turns them on. Awake must run before any generation, because it creates the list,
 * pool and caches that the loops use. Only OnNpcDied takes an entry out of the list and hands its
 * object back to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolvoTix;
using CraftingDead;

namespace CraftingDead
{
    public class CNpcManager : CMonoBehaviour
    {
        /// <summary>
        /// Seconds SpawningLoop waits between spawn attempts; each interval yields at most one new
        /// NPC.
        /// </summary>
        [SerializeField] [Tooltip("Generovat nove NPC po nejakom case")] private float spawningTimer;
        /// <summary>
        /// Block types a ground spawn may stand on when the down-block check is on; membership is
        /// tested with Array.IndexOf.
        /// </summary>
        [SerializeField] [Tooltip("Bloky, na ktorych sa NPC budu generovat")] private EBlockType[] spawningBlocks;

        /// <summary>
        /// Pool indexed by the integer value of ENpcType; objects come out in GenerateNPC and go
        /// back in OnNpcDied.
        /// </summary>
        [SerializeField] private CPoolControllerBase poolManager;

        /// <summary>
        /// Every successfully generated NPC, including disabled ones waiting for their chunk; its
        /// count is compared with maxNpcCount before each spawn.
        /// </summary>
        private List<CNpcBase> npcList;

        /// <summary>
        /// Per-type generator settings copied from the config dictionary in Awake, using the enum
        /// comparer.
        /// </summary>
        private Dictionary<ENpcType, SNpcGeneratorData> npcGeneratorData;

        //NPC sa su embednute pri generacii chunkov, kedze mozu chodit po terrene (aj kedze su disable je to efektivnejsie ako raycastovat pri kazdom generovani terenu)
        //Vo funkcii OnChunkLoaded sa tieto NPC zapnu/vygeneruju, ak nedojde ku generacii noveho chunku (napr. vtedy, ked si hrac uchova NPC v pixelovej alebo celkovej vzdialenosti)
        private MultiValueDictionary<CPosition2, CNpcBase> npcToActivate;

        /// <summary>
        /// Scratch buffer cleared and refilled on every GetRandomNPC call, so one list is reused
        /// instead of allocating.
        /// </summary>
        private List<KeyValuePair<ENpcType, float>> probabilityTable;

        //Current world controller
        private CWorld world;

        /// <summary>
        /// Single container that Save clears and refills, so every call returns the same instance.
        /// </summary>
        private SerializedNPCs serializedNpcs;

        //Cache
        private CDayController dayController;
        private CEnemyWaveManager waveManager;

        /// <summary>
        /// Builds a fresh list on every read, holding types whose minDaysCount is at most the
        /// current day count; on day 3 a type with minimum 4 is left out.
        /// </summary>
        private List<KeyValuePair<ENpcType, SNpcGeneratorData>> possibleNpcsToGenerate
        {
            get
            {
                int dayCount = CSingleton<CInGameController>.Instance.dayController.dayCount;
                List<KeyValuePair<ENpcType, SNpcGeneratorData>> result = new List<KeyValuePair<ENpcType, SNpcGeneratorData>>();
                foreach (KeyValuePair<ENpcType, SNpcGeneratorData> data in npcGeneratorData)
                {
                    if (data.Value.minDaysCount <= dayCount)
                    {
                        result.Add(data);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Random yaw about the up axis in whole degrees; the integer Range excludes 360, giving 0
        /// to 359.
        /// </summary>
        private Quaternion randomHorizontalRotation => Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), CVector3.up);

        /// <summary>
        /// Cap is 70 percent of the total chunk count, rounded; 100 chunks allow 70 NPCs. Math.Min
        /// keeps the value within int range before the cast.
        /// </summary>
        private int maxNpcCount => (int)Math.Min(Math.Round(0.7f * CSingleton<CInGameController>.Instance.levelGenerator.totalChunksCount), int.MaxValue);


        //=================================================================================================
        //INIT AND LOOPS
        //=================================================================================================

        private void Awake()
        {
            CAssert.AutoCheck(this);

            world = CSingleton<CInGameController>.Instance.world;
            npcList = new List<CNpcBase>();
            // The dictionary constructor copies the config entries, so changes here do not touch
            // CConfigNPC.
            npcGeneratorData = new Dictionary<ENpcType, SNpcGeneratorData>(CConfigNPC.npcGeneratorData, new ENpcTypeComparer());
            npcToActivate = new MultiValueDictionary<CPosition2, CNpcBase>(new CPosition2Comparer());
            probabilityTable = new List<KeyValuePair<ENpcType, float>>();
            serializedNpcs = new SerializedNPCs().Init();

            dayController = CSingleton<CInGameController>.Instance.dayController;

            // The pool is initialised here, before any Get in GenerateNPC can run.
            poolManager.Init();
            waveManager = CConfigNPC.enemyWaveManager;
        }

        public void OnWorldGenerated()
        {
            // With the debug flag set, neither loop starts; GenerateNPC checks the same flag for
            // direct calls.
            if (CScriptableSingleton<CConfigDebug>.Instance.noGenerateEnemies)
            {
                return;
            }

            // Both coroutines loop forever and only stop when this component's coroutines stop.
            StartCoroutine(SpawningLoop());
            StartCoroutine(RemovingLoop());
        }

        private bool PositionTooCloseToPlayer(CPosition3 pos)
        {
            // Full 3D distance with a fixed threshold of 8 units.
            return CVector3.Distance3D(CSingleton<CInGameController>.Instance.playerTransform.position, pos.ToVector3()) < 8;
        }

        //Hrac na chvilu "prestane existovat" pre vsetkych nepriatelov (napriklad, ked hralec spi, je volne pobehovat v okoli)
        public void IgnorePlayerFor(float pDuration)
        {
            // With no NPCs at all, nothing is changed and no timer is scheduled.
            if (npcList.Count == 0) return;

            SetCanAttackAtPlayerToAllEnemies(false);
            // After pDuration, StopIgnoringPlayer re-enables attacks, but only on enemies alive at
            // that moment.
            CTimerExtensionsForMonoBehaviour.Timer(this, StopIgnoringPlayer, pDuration, true);
        }

        public void StopIgnoringPlayer()
        {
            SetCanAttackAtPlayerToAllEnemies(true);
        }

        private void SetCanAttackAtPlayerToAllEnemies(bool pValue)
        {
            // Only alive CEnemyNpc entries are touched; NPCs spawned later keep whatever flag they
            // start with.
            foreach (CEnemyNpc npc in GetNpcsByType<CEnemyNpc>(true))
            {
                npc.canAttackAtPlayer = pValue;
            }
        }

        //Kazdych xx sekund sa vygeneruje novy NPC
        private IEnumerator SpawningLoop()
        {
            while (true)
            {
                // After the interval, waits frame by frame while the game is paused, so no spawn
                // happens during a pause.
                yield return new WaitForSeconds(spawningTimer);
                while (CSingleton<CInGameController>.Instance.paused == true) yield return null;

                CPosition3 pos = world.randomExistingPositionOnTop;
                // Rerolls a random top position, one per frame, until it is at least 8 units from
                // the player.
                while (PositionTooCloseToPlayer(pos))
                {
                    pos = world.randomExistingPositionOnTop;
                    yield return null;
                }

                // The result is discarded; the attempt can still fail on the cap, screen, bed or
                // block checks and just logs a warning.
                GenerateRandomNPC(pos.ToVector3());
            }
        }

        //Kazdych xx sekund sa skontroluje NPCcka, ci spadli pod mapu
        private IEnumerator RemovingLoop()
        {
            while (true)
            {
                yield return new WaitForSeconds(5.0f);
                while (CSingleton<CInGameController>.Instance.paused == true) yield return null;

                // Walks backwards so entries removed during the loop do not shift indices that
                // have not been visited yet.
                for (int i = npcList.Count - 1; i >= 0; i--)
                {
                    CNpcBase npc = npcList[i];

                    // Disabled NPCs, such as ones parked for an unloaded chunk, are skipped even
                    // if their height is below zero.
                    if (!npc.gameObject.activeSelf) continue;

                    if (npc.transform.position.y < 0)
                    {
                        npc.Remove();
                    }
                }
            }
        }


        //=================================================================================================
        //GENERATORS
        //=================================================================================================

        public CNpcBase GenerateRandomNPC(Vector3 pPosition, bool pCheckDistances = true, bool pCheckDownBlocks = true, bool pFixHeight = false)
        {
            // Creative mode draws a friendly type for the local biome; survival mode draws from
            // every type allowed by day count, ignoring biome; any other mode returns null.
            switch (CSingleton<CInGameController>.Instance.gameMode)
            {
                case CCraftingDead.EGameMode.CreativeMode:
                {
                    return GenerateRandomNPC(ENpcCategory.Friendly, pPosition, pCheckDistances, pCheckDownBlocks, pFixHeight);
                }
                case CCraftingDead.EGameMode.SurvivalMode:
                {
                    ENpcType type = GetRandomNPC(possibleNpcsToGenerate);
                    return GenerateNPC(type, pPosition, randomHorizontalRotation, CVector3.zero, pCheckDistances, pCheckDownBlocks, pFixHeight);
                }
            }

            return null;
        }

        public CNpcBase GenerateRandomNPC(ENpcCategory pCategory, Vector3 pPosition, bool pCheckDistances = true, bool pCheckDownBlocks = true, bool pFixHeight = false)
        {
            // Without a chunk at that position the Plain biome is assumed.
            CChunk chunk = world.GetChunkByWorldPosition(pPosition);
            EBiomeType biomeType = (chunk != null) ? chunk.biomeType : EBiomeType.Plain;
            bool success = CConfigNPC.npcCategoriesData.TryGetValue(pCategory, out var typesByBiome);
            // Both the category lookup and the biome lookup must succeed, or a warning is logged
            // and null returned.
            if (!success || !typesByBiome.TryGetValue(biomeType, out var npcTypes))
            {
                CDebug.LogWarning("Nejsou specifikovane NPC pro biom" + biomeType);
                return null;
            }

            // Intersects the day-filtered types with the biome list, keeping the order of
            // possibleNpcsToGenerate; the inner break stops at the first match.
            List<KeyValuePair<ENpcType, SNpcGeneratorData>> generatorDataInBiome = new List<KeyValuePair<ENpcType, SNpcGeneratorData>>();
            List<KeyValuePair<ENpcType, SNpcGeneratorData>> possibleNpcs = possibleNpcsToGenerate;
            int possibleNpcsCount = possibleNpcs.Count;
            for (int i = 0; i < possibleNpcsCount; i++)
            {
                KeyValuePair<ENpcType, SNpcGeneratorData> data = possibleNpcs[i];
                foreach (ENpcType type in npcTypes)
                {
                    if (data.Key == type)
                    {
                        generatorDataInBiome.Add(data);
                        break;
                    }
                }
            }

            // An empty intersection yields ENpcType.None, which GenerateNPC logs as an error
            // before returning null.
            ENpcType npcType = GetRandomNPC(generatorDataInBiome);
            return GenerateNPC(npcType, pPosition, randomHorizontalRotation, CVector3.zero, pCheckDistances, pCheckDownBlocks, pFixHeight);
        }

        public CNpcBase GenerateNPC(ENpcType pNpcType, Vector3 pPosition, bool pCheckDistances = true, bool pCheckDownBlocks = true, bool pFixHeight = false)
        {
            return GenerateNPC(pNpcType, pPosition, randomHorizontalRotation, CVector3.zero, pCheckDistances, pCheckDownBlocks, pFixHeight);
        }

        /// <summary>
        /// Fresh spawns pass health and armor of 0 to Spawn; Load passes the saved state, velocity
        /// and values instead.
        /// </summary>
        private CNpcBase GenerateNPC(ENpcType pNpcType, Vector3 pPosition, Quaternion pRotation, Vector3 pVelocity, bool pCheckDistances, bool pCheckDownBlocks, bool pFixHeight, 
            EMovingState pMovingState = EMovingState.Standing, short pHealth = 0, short pArmor = 0, bool pClimbing = false)
        {
            if (CScriptableSingleton<CConfigDebug>.Instance.noGenerateEnemies)
            {
                return null;
            }

            if (pNpcType == ENpcType.None)
            {
                CDebug.LogError("Cannot generate " + pNpcType);
                return null;
            }

            if (npcList.Count >= maxNpcCount)
            {
                CDebug.LogWarning("Cannot generate new NPC, there is " + npcList.Count + "/" + maxNpcCount + " NPCs in world");
                return null;
            }

            // Only a warning; the enemy is still generated.
            if (world.gameMode == CCraftingDead.EGameMode.CreativeMode && CConfigNPC.GetCategory(pNpcType) == ENpcCategory.Enemy)
            {
                CDebug.LogWarning("Generating enemy (" + pNpcType + ") in Creative mode!");
            }

            if (pCheckDistances)
            {
                // Viewport coordinates lie in 0..1 on screen, and z greater than 0 means the point
                // is in front of the camera.
                Vector3 viewportPos = Camera.main.WorldToViewportPoint(pPosition);
                bool visibleInScreen = viewportPos.z > 0f && viewportPos.x > 0.0f && viewportPos.x < 1f && viewportPos.y > 0.0 && viewportPos.y < 1f;
                // Rejects only when the point is both on screen and within 8 units horizontally; a
                // close point off screen is allowed.
                if (visibleInScreen && CVector3.Distance2D(pPosition, CSingleton<CInGameController>.Instance.playerTransform.position) < 8)
                {
                    CDebug.LogWarning("Cannot generate " + pNpcType + ", it will be too close to player");
                    return null;
                }

                // Also rejects points within 8 horizontal units of the last bed, when one is
                // known.
                if (CSingleton<CInGameController>.Instance.world.TryGetLastBedPosition(out CPosition3 lastBedPosition) && CVector3.Distance2D(pPosition, lastBedPosition.ToVector3()) < 8)
                {
                    CDebug.LogWarning("Cannot generate " + pNpcType + ", it will be too close to bed");
                    return null;
                }
            }

            if (pCheckDownBlocks)
            {
                // Block directly below the spawn point, one unit down.
                CPosition3 downPos = pPosition;
                downPos.y -= 1;
                CBlock downBlock = world.GetBlock(downPos);

                if (downBlock == null || Array.IndexOf(spawningBlocks, downBlock.type) == -1)
                {
                    if (pFixHeight)
                    {
                        // Scans down the column: takes the highest block at or below downPos.y,
                        // and if it is spawnable puts the NPC one above it; otherwise searches
                        // again below it. From y 20, a non-spawnable block at 15 sends the search
                        // to 14, and a spawnable block at 12 gives a spawn height of 13. No block
                        // found ends the scan with null.
                        while (true)
                        {
                            downBlock = world.GetHighestBlock(downPos.x, downPos.z, downPos.y);
                            if (downBlock == null)
                            {
                                CDebug.LogWarning("Cannot generate " + pNpcType);
                                return null;
                            }

                            if (Array.IndexOf(spawningBlocks, downBlock.type) >= 0)
                            {
                                pPosition.y = downBlock.globalPosition.y + 1;
                                break;
                            }

                            downPos.y = downBlock.globalPosition.y - 1;
                        }
                    }
                    else
                    {
                        CDebug.LogWarning("Cannot generate " + pNpcType + (downBlock != null ? " on unsupported block (" + downBlock.type + ")" : " on empty space"));
                        return null;
                    }
                }
            }

            // The pool slot is the enum's integer value, so each NPC type has its own pool.
            CNpcPoolId npcPoolId = poolManager.Get<CNpcPoolId>((int)pNpcType);
            Transform npcTransform = npcPoolId.transform;
            npcTransform.position = pPosition;
            npcTransform.rotation = pRotation;
            CNpcBase npc = npcPoolId.GetComponent<CNpcBase>();
            // Spawn runs with the requested state before the active-or-parked decision below.
            npc.Spawn(pMovingState, pVelocity, pHealth, pArmor, pClimbing);

            bool successfullyGenerated = true;
            // Flying NPCs are checked against the set of processed 2D chunk coordinates and are
            // only disabled, not queued in npcToActivate, when outside it.
            if (npc.typeOfMove == EMovingType.Flying)
            {
                // Chunk coordinates are the closest chunk origin on each axis divided by chunk
                // size.
                CPosition2 chunkCoord = new CPosition2(CWorld.GetClosestChunkCoord(pPosition.x) / world.chunkSize, CWorld.GetClosestChunkCoord(pPosition.z) / world.chunkSize);
                if (world.currentProcessedChunks2D.Contains(chunkCoord))
                {
                    successfullyGenerated = OnNpcGenerated(npc);
                }
                else
                {
                    npcPoolId.gameObject.SetActive(false);
                }
            }
            else
            {
                // Lowering the local copy by one finds the chunk holding the ground under the NPC;
                // the transform already has the unlowered position.
                pPosition.y = pPosition.y - 1f;
                CPosition3 chunkPosition = CWorld.GetClosestChunkPosition(pPosition);
                CChunk downChunk = world.GetChunkByChunkPosition(chunkPosition);
                // Activation needs the chunk below to exist and be visible; otherwise the NPC
                // waits in npcToActivate under that chunk's x and z.
                if (downChunk && downChunk.visible)
                {
                    successfullyGenerated = OnNpcGenerated(npc);
                }
                else
                {
                    npcToActivate.Add(new CPosition2(chunkPosition.x, chunkPosition.z), npc);
                    npcPoolId.gameObject.SetActive(false);
                }
            }

            // Parked NPCs count as successful and enter npcList, so they count toward the cap
            // before they are ever activated.
            if (successfullyGenerated)
            {
                npcList.Add(npc);
                return npc;
            }

            return null;
        }

        /// <summary>
        /// Runs both at spawn and at deferred activation; an occupied position removes the NPC and
        /// returns false.
        /// </summary>
        private bool OnNpcGenerated(CNpcBase npc)
        {
            if (IsPositionFree(npc)) return true;
            CDebug.LogWarning("Cannot generate " + npc + " in occupied space", npc.gameObject);
            npc.Remove();
            return false;
        }

        /// <summary>
        /// Weighted roulette pick: with weights A 2, B 1 and C 1 the total is 4, and a roll of 2.5
        /// skips A (2.5 is not below 2), leaves 0.5, and picks B. An empty list returns None.
        /// </summary>
        private ENpcType GetRandomNPC(List<KeyValuePair<ENpcType, SNpcGeneratorData>> pNpcsToGenerate)
        {
            probabilityTable.Clear();

            float maxValue = 0;

            //Najprv si vytvorim tabulku pravdepodobnosti pre nahodny vyber
            int tableCount = pNpcsToGenerate.Count;
            for (int i = 0; i < tableCount; i++)
            {
                KeyValuePair<ENpcType, SNpcGeneratorData> data = pNpcsToGenerate[i];
                // Weight depends on whether it is day and on the current day count.
                float probability = data.Value.GetProbability(dayController.isDay, dayController.dayCount);
                maxValue += probability;
                probabilityTable.Add(new KeyValuePair<ENpcType, float>(data.Key, probability));
            }

            //Potom si vyberiem nahodny NPC
            float randomValue = UnityEngine.Random.Range(0f, maxValue);

            int genCount = probabilityTable.Count;
            for (int i = 0; i < genCount; i++)
            {
                KeyValuePair<ENpcType, float> data = probabilityTable[i];

                if (randomValue < data.Value)
                {
                    return data.Key;
                }

                randomValue -= data.Value;
            }

            return ENpcType.None;
        }

        #region Generators Events

        /// <summary>
        /// Covers 10 units from the chunk origin in x and z, and any height at or above the
        /// origin's y; iterating backwards survives removals during the loop.
        /// </summary>
        public void RemoveNpcsAtChunk(CPosition3 pChunkPos)
        {
            CPosition3 chunkEnd = new CPosition3(pChunkPos.x + 10, pChunkPos.y + 10, pChunkPos.z + 10);

            for (int i = npcList.Count - 1; i >= 0; i--)
            {
                CNpcBase craftingDeadNpc = npcList[i];
                Vector3 npcPos = craftingDeadNpc.transform.position;
                if (npcPos.x >= pChunkPos.x && npcPos.x < chunkEnd.x && npcPos.z >= pChunkPos.z && npcPos.z < chunkEnd.z && npcPos.y >= pChunkPos.y)
                {
                    craftingDeadNpc.Remove();
                }
            }
        }

        public void OnChunkLoaded(CPosition3 pChunkPos)
        {
            CPosition2 key = new CPosition2(pChunkPos.x, pChunkPos.z);
            // Every NPC parked under this chunk's x and z is enabled, and each then goes through
            // the same occupancy check as a direct spawn.
            if (npcToActivate.TryGetValue(key, out HashSet<CNpcBase> npcSet))
            {
                foreach (CNpcBase npc in npcSet)
                {
                    npc.gameObject.SetActive(true);
                    npcToActivate.Remove(key);
                    OnNpcGenerated(npc);
                }
            }
        }

        private bool IsPositionFree(CNpcBase pNpc)
        {
            // Zero direction sweeps from the current pose; the position counts as free when the
            // sweep reports no hit.
            bool free = pNpc.GetComponent<Rigidbody>().SweepTest(CVector3.zero, 0, QueryTriggerInteraction.Ignore) == false;
            // The 0.1 sweep is only compared for a diagnostic warning; the result comes from the
            // zero-distance sweep.
            bool free2 = pNpc.GetComponent<Rigidbody>().SweepTest(CVector3.zero, 0.1f, QueryTriggerInteraction.Ignore) == false;
            if (free != free2)
            {
                CDebug.LogWarning("Sweep 0: " + free + " vs. Sweep 0.1: " + free2, pNpc.gameObject);
            }

            return free;
        }

        #endregion

        //=================================================================================================
        //NPC CONTROLLER
        //=================================================================================================

        public void OnNpcDied(CNpcBase npc)
        {
            // Drops the NPC from tracking and returns its object to the pool, where GenerateNPC
            // can reuse it.
            npcList.Remove(npc);
            poolManager.Return(npc.gameObject);
        }

        public void OnDayStart()
        {
            // Only in survival: the wave manager hides its enemies, then every tracked NPC,
            // including parked ones, gets OnDayStart.
            if (world.gameMode == CCraftingDead.EGameMode.SurvivalMode)
            {
                waveManager.HideEnemies();

                int npcCount = npcList.Count;
                for (int i = 0; i < npcCount; i++)
                {
                    npcList[i].OnDayStart();
                }
            }
        }

        public void OnNightStart()
        {
            if (world.gameMode == CCraftingDead.EGameMode.SurvivalMode)
            {
                // Night mirrors day: the wave manager spawns enemies, then every tracked NPC is
                // told the night began.
                waveManager.SpawnEnemies();

                int npcCount = npcList.Count;
                for (int i = 0; i < npcCount; i++)
                {
                    npcList[i].OnNightStart();
                }
            }
        }

        /// <summary>
        /// Forwards the pause state to every tracked NPC, including disabled ones.
        /// </summary>
        public void OnPause(bool pValue)
        {
            int npcCount = npcList.Count;
            for (int i = 0; i < npcCount; i++)
            {
                npcList[i].Pause(pValue);
            }
        }

        /// <summary>
        /// Lazy and backwards, so the caller sees the newest NPCs first; the `as` cast plus Unity's
        /// boolean check skips other types and destroyed objects.
        /// </summary>
        public IEnumerable<T> GetNpcsByType<T>(bool pAliveOnly) where T : CNpcBase
        {
            for (int i = npcList.Count - 1; i >= 0; i--)
            {
                T item = npcList[i] as T;
                if (!item) continue;
                if (pAliveOnly && !item.isActive) continue;
                yield return item;
            }
        }

        /// <summary>
        /// Lazy and forward, matching on the NPC's own type field instead of its class.
        /// </summary>
        public IEnumerable<CNpcBase> GetNpcsByType(ENpcType pType, bool pAliveOnly)
        {
            for (int i = 0; i < npcList.Count; i++)
            {
                CNpcBase item = npcList[i];
                if (item.typeOfNpc != pType) continue;
                if (pAliveOnly && !item.isActive) continue;
                yield return item;
            }
        }

        /// <summary>
        /// Null data loads nothing. Distance, block and height checks are off so saved positions
        /// are used as-is, but the cap and debug flag still apply.
        /// </summary>
        public void Load(SerializedNPCs pNpcData, int pVersion)
        {
            if (pNpcData == null) return;

            for (int i = 0; i < pNpcData.npcs.Count; i++)
            {
                CSerializedNPC npcData = pNpcData.npcs[i];

                // Saves from version 5 or older with a None type load as Zombie.
                if (pVersion <= 5 && npcData.type == ENpcType.None)
                {
                    npcData.type = ENpcType.Zombie;
                }

                GenerateNPC(npcData.type, npcData.position, npcData.rotation, npcData.velocity, false, false, false, npcData.state, npcData.health, npcData.armor, npcData.climb);
            }
        }

        /// <summary>
        /// Only NPCs whose isActive is true are written; the rest are not saved.
        /// </summary>
        public SerializedNPCs Save()
        {
            serializedNpcs.npcs.Clear();

            for (int i = 0; i < npcList.Count; i++)
            {
                CNpcBase npc = npcList[i];
                if (npc.isActive)
                {
                    serializedNpcs.npcs.Add(npc.Save());
                }
            }

            return serializedNpcs;
        }
    }
}
