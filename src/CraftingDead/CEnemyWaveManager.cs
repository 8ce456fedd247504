/*
 * Stores an enemy count per day and uses it to spawn enemy NPCs around the player and later to
 * thin them out. SpawnEnemies reads the current day's count and places that many enemies in random
 * directions, all at one random distance from the player, each standing on the highest block
 * there, and makes them follow the player. HideEnemies reads the previous day's count: attacking
 * and following enemies are made to stop, and up to that many of the rest are removed, farthest
 * from the player first. Both methods do nothing when no in-game controller exists.
 */
using UnityEngine;
using System.Collections.Generic;
using SolvoTix;

namespace CraftingDead
{
    public class CEnemyWaveManager
    {
        /// <summary>
        /// Maps a day number to its enemy count; Add throws if the day is already present.
        /// </summary>
        private readonly Dictionary<int, int> waves = new Dictionary<int, int>(new IntDictionaryComparer());
        // Properties
        public float MinDistanceFromPlayer
        {
            get;
            set;
        }
        // Methods
        public CEnemyWaveManager()
        {
        }
        /// <summary>
        /// A day with no entry yields 0, because TryGetValue leaves the out value at its default.
        /// </summary>
        public int GetEnemyCount(int pDay)
        {
            int count;
            waves.TryGetValue(pDay, out count);
            return count;
        }
        public void Add(int pDay, int pCount)
        {
            waves.Add(pDay, pCount);
        }
        public void SpawnEnemies()
        {
            if (CSingleton<CInGameController>.IsNull)
            {
                return;
            }

            int count = GetEnemyCount(CSingleton<CInGameController>.Instance.dayController.dayCount);
            CDebug.Log("CEnemyWaveManager: generate " + count + " enemies:");
            if (count == 0)
            {
                return;
            }

            CWorld world = CSingleton<CInGameController>.Instance.world;
            Vector3 playerPosition = CSingleton<CInGameController>.Instance.playerTransform.position;
            // One distance is drawn per call and shared by every enemy, so they spawn on a ring;
            // e.g. MinDistanceFromPlayer 20 and chunksVisibility 4 give a distance between 20 and
            // 40.
            float distance = Random.Range(MinDistanceFromPlayer, CSingleton<CInGameController>.Instance.chunkRecycler.chunksVisibility * 10);

            for (int i = 0; i < count; i++)
            {
                Vector2 randomDirection = Random.insideUnitCircle.normalized;
                Vector3 randomPosition = playerPosition;
                randomPosition.x += randomDirection.x * distance;
                randomPosition.z += randomDirection.y * distance;

                CBlock highestBlock = world.GetHighestBlock((int)randomPosition.x, (int)randomPosition.z);
                if (highestBlock == null)
                {
                    CDebug.LogWarning("CEnemyWaveManager: Position " + randomPosition + " is out of world");
                    // Retries this enemy with a new random direction at the same distance.
                    i--;
                    continue;
                }

                // One above the top block, so the enemy stands on the surface.
                randomPosition.y = highestBlock.globalPosition.y + 1;

                // The as cast yields null when the generated NPC is not a CEnemyNpc, and then the
                // follow step is skipped.
                CEnemyNpc npc = CSingleton<CInGameController>.Instance.npcManager.GenerateRandomNPC(ENpcCategory.Enemy, randomPosition, false, true, true) as CEnemyNpc;
                if (npc)
                {
                    npc.StartFollowPlayer();
                }
            }
        }

        public void HideEnemies()
        {
            if (CSingleton<CInGameController>.IsNull)
            {
                return;
            }

            // Uses the count of the day before the current one.
            int count = GetEnemyCount(CSingleton<CInGameController>.Instance.dayController.dayCount - 1);

            List<CEnemyNpc> remainingEnemies = null;

            foreach (CEnemyNpc enemy in CSingleton<CInGameController>.Instance.npcManager.GetNpcsByType<CEnemyNpc>(true))
            {
                switch (enemy.movingState)
                {
                    case EMovingState.Attacking:
                        CDebug.Log("CEnemyWaveManager: stop attacking: " + enemy, enemy.gameObject);
                        enemy.StopAttacking(true);
                        break;
                    
                    case EMovingState.Following:
                        CDebug.Log("CEnemyWaveManager: stop following player: " + enemy, enemy.gameObject);
                        enemy.StopFollowingPlayer();
                        enemy.LookAtPlayer(true);
                        enemy.SetMovingState(EMovingState.Walking);
                        break;
                    
                    default:
                        // Only these enemies are candidates for removal, and none are collected
                        // when the count is 0.
                        if (count > 0)
                        {
                            if (remainingEnemies == null)
                            {
                                remainingEnemies = new List<CEnemyNpc>();
                            }
                            remainingEnemies.Add(enemy);
                        }
                        break;
                }
            }

            if (remainingEnemies != null)
            {
                remainingEnemies.Sort(new NearNpcComparer(CSingleton<CInGameController>.Instance.playerTransform.position));
                
                // The list is sorted nearest first, so walking it backwards removes the farthest
                // enemies first.
                for (int i = remainingEnemies.Count - 1; i >= 0; i--)
                {
                    // The post-decrement lets exactly count enemies through; e.g. with count 2 and
                    // five candidates, the two farthest are removed and the loop breaks on the
                    // third.
                    if (count-- == 0)
                    {
                        break;
                    }

                    CEnemyNpc enemy = remainingEnemies[i];
                    CDebug.Log("CEnemyWaveManager: remove: " + enemy, enemy.gameObject);
                    enemy.Remove();
                }

            }

        }

        /// <summary>
        /// Orders enemies by ascending Distance2D from a player position captured once at
        /// construction.
        /// </summary>
        private class NearNpcComparer : IComparer<CEnemyNpc>
        {
            private Vector3 playerPosition;

            public NearNpcComparer(Vector3 pPlayerPosition)
            {
                playerPosition = pPlayerPosition;
            }

            public int Compare(CEnemyNpc x, CEnemyNpc y)
            {
                float dx = CVector3.Distance2D(x.transform.position, playerPosition);
                float dy = CVector3.Distance2D(y.transform.position, playerPosition);
                return dx.CompareTo(dy);
            }
        }
    }
}
