/*
 * Static NPC tuning: spawn probabilities and limits, shooting offsets, per-day bonus tables,
 * per-type generator data, the enemy wave plan and per-biome spawn lists split by category. Static
 * field initializers run before the static constructor body, so enemyWaveManager already exists
 * when the constructor fills it with enemy counts for days 1 to 98. GetCategory divides the same
 * 15 types that npcGeneratorData lists into Friendly and Enemy.
 */
using System.Collections.Generic;
using UnityEngine;


namespace CraftingDead
{
    public static class CConfigNPC
    {
        #region Konstanty

        public const float              C_NPC_HEADSHOT_MULTIPLIER               = 3.0f;             //Nasobitel dmg pri hlavovom zasahu NPC
        public const float              C_NPC_PROBABILITY_PER_CHUNK             = 0.075f;           //Pravdepodobnost vygenerovania NPC v danom chunku (POZOR / vysoka hodnota bude casto volat NPC generator (aj tak uz bola pred tym)
        public const float              C_NPC_PROBABILITY_PER_BLOCK		        = 0.00075f;         //Pravdepodobnost vygenerovania npc na block
        /// <summary>
        /// The cap is this fraction of the per-chunk chance times the 16 x 16 blocks of a chunk.
        /// </summary>
        public const float              C_MAX_NPC_COUNT_PER_CHUNK	            = 0.70f;            //Maximalny pocet NPC na chunk, vztiahnuty k C_NPC_PROBABILITY_PER_CHUNK (takze 0.075 * 16 * 16 * 0.7 = cca. 13 NPC)
        public const float              C_MIN_SPAWNING_DISTANCE_FROM_BED        = 8.0f;             //Minimalna vzdialenost od kazdeho Player_Spawn POI pre generovanie npc
        public const float              C_MIN_SPAWNING_DISTANCE_FROM_PLAYER     = 8.0f;             //Minimalna vzdialenost od ekvice hraca pre generovanie npc
        /// <summary>
        /// No int count can exceed int.MaxValue, so at this value the limit never stops generation.
        /// </summary>
        public const int                C_LIMIT_NPC_COUNT                       = int.MaxValue;	    //Pocet NPC max (omezuje NPCGenerator::GenerateNPC) - pri konecnej hre by mal byt vypnuty! pouzicame pre debugging (vid CConfigNPC.C_NPC_PROBABILITY_PER_* )

        /// <summary>
        /// The horizontal pair is symmetric at ±1.9, while the vertical pair further down runs
        /// unevenly from -2 to 18.
        /// </summary>
        public const float              MIN_HORIZONTAL_SHOOTING_OFFSET          = -1.9f;
        public const float              MAX_HORIZONTAL_SHOOTING_OFFSET          = 1.9f;
        public const float              MIN_VERTICAL_SHOOTING_OFFSET            = -2.0f;
        public const float              MAX_VERTICAL_SHOOTING_OFFSET            = 18f;
        #endregion


        #region Vlny

        /// <summary>
        /// Five entries rising from 0 to 0.5.
        /// </summary>
        public static readonly float[]  additionalEnemyProbabilityPerDay        = {
                                                                                    0,
                                                                                    0.05f,
                                                                                    0.1f,
                                                                                    0.15f,
                                                                                    0.50f,
                                                                                }; //Maximalny bonus pravdepodobnosti generovania enemy v zavislosti od dna

        public const float              additionalEnemyProbabilityEachDay       = 0.01f;

        /// <summary>
        /// Five entries rising from 0.5 to 2.
        /// </summary>
        public static readonly  float[]
                                        increaseEnemyVisibilityRangeAtNightPerDay=  {
                                                                                        0.5f,
                                                                                        1f,
                                                                                        1.1f,
                                                                                        1.2f,
                                                                                        2f,
                                                                                    }; //Zvysit hladaci radius pri nocnej pochode

        /// <summary>
        /// The object initializer sets only MinDistanceFromPlayer. The static constructor adds the
        /// per-day counts afterwards.
        /// </summary>
        public static readonly CEnemyWaveManager    enemyWaveManager            = new CEnemyWaveManager {
                                                                                    MinDistanceFromPlayer = 10.0f
                                                                                };

        #endregion


        #region NPCGenerator
        /// <summary>
        /// Friendly types use the three-argument SNpcGeneratorData form with false. Enemy types use
        /// the four-argument form with true, so the flag matches what GetCategory returns. The
        /// first argument is 1 for every friendly type and 1 to 10 for enemy types.
        /// </summary>
        public static readonly Dictionary<ENpcType, SNpcGeneratorData> 
                                        npcGeneratorData    =   new Dictionary<ENpcType, SNpcGeneratorData>(new ENpcTypeComparer()) {
                                                                    { ENpcType.Sheep,       new SNpcGeneratorData(1, 0.5f, false) },
                                                                    { ENpcType.Horse,       new SNpcGeneratorData(1, 0.5f, false) },
                                                                    { ENpcType.Cow,         new SNpcGeneratorData(1, 0.5f, false) },
                                                                    { ENpcType.Chicken,     new SNpcGeneratorData(1, 0.5f, false) },
                                                                    { ENpcType.Pig,         new SNpcGeneratorData(1, 0.5f, false) },
                                                                    { ENpcType.Doe,         new SNpcGeneratorData(1, 0.5f, false) },
                                                                    { ENpcType.Camel,       new SNpcGeneratorData(1, 0.5f, false) },
                                                                    { ENpcType.Zombie,      new SNpcGeneratorData(1, 0.3f, 1.0f, true) },
                                                                    { ENpcType.Bear,        new SNpcGeneratorData(1, 0.1f, 1.0f, true) },
                                                                    { ENpcType.FingerDog,   new SNpcGeneratorData(1, 0.3f, 1.0f, true) },
                                                                    { ENpcType.ZombieBasicPro, new SNpcGeneratorData(2, 0.3f, 1.0f, true) },
                                                                    { ENpcType.ZombieFatBoy, new SNpcGeneratorData(3, 0.3f, 1.0f, true) },
                                                                    { ENpcType.ZombieBee, new SNpcGeneratorData(6, 0.3f, 1.0f, true) },
                                                                    { ENpcType.Skeleton, new SNpcGeneratorData(8, 0.3f, 1.0f, true) },
                                                                    { ENpcType.ZombieSpider, new SNpcGeneratorData(10, 0.3f, 1.0f, true) }                                                                  
                                                                };

        /// <summary>
        /// The entries are stored in this order: fence, the four doors, chest, furnace, bed.
        /// </summary>
        public static readonly EBlockType[]
                                        prioritizedBlocksForEnemy = { EBlockType.Fence01, EBlockType.DoorWood, EBlockType.DoorIron, EBlockType.DoorGold, EBlockType.DoorDia, EBlockType.Chest, EBlockType.Furnace, EBlockType.Bed };
        #endregion


        #region Osidleni
        //- Kategorie na biotopy v jednotlivych stavech
        public static readonly Dictionary<ENpcCategory, Dictionary<EBiomeType, ENpcType[]>>
                                        npcCategoriesData = new Dictionary<ENpcCategory, Dictionary<EBiomeType, ENpcType[]>>(new ENpcCategoryComparer()) {
                                                {
                                                    ENpcCategory.Friendly,
                                                    new Dictionary<EBiomeType, ENpcType[]>(new EBiomeTypeComparer()) {
                                                        { EBiomeType.All,       new ENpcType[] { ENpcType.Horse } },
                                                        { EBiomeType.Field,     new ENpcType[] { ENpcType.Horse, ENpcType.Sheep, ENpcType.Cow, ENpcType.Chicken, ENpcType.Pig, ENpcType.Doe } },
                                                        { EBiomeType.Desert,    new ENpcType[] { ENpcType.Horse, ENpcType.Chicken, ENpcType.Pig, ENpcType.Camel } },
                                                        { EBiomeType.Tundra,    new ENpcType[] { ENpcType.Horse, ENpcType.Sheep, ENpcType.Doe } },
                                                    }
                                                },
                                                {
                                                    ENpcCategory.Enemy,
                                                    new Dictionary<EBiomeType, ENpcType[]>(new EBiomeTypeComparer()) {
                                                        { EBiomeType.All,       new ENpcType[] { ENpcType.Zombie, ENpcType.ZombieFatBoy, ENpcType.ZombieBasicPro, ENpcType.ZombieBee, ENpcType.ZombieSpider, ENpcType.FingerDog, ENpcType.Skeleton, ENpcType.Bear } },
                                                        { EBiomeType.Field,     new ENpcType[] { ENpcType.Zombie, ENpcType.ZombieFatBoy, ENpcType.ZombieBasicPro, ENpcType.ZombieBee, ENpcType.ZombieSpider, ENpcType.FingerDog, ENpcType.Skeleton, ENpcType.Bear } },
                                                        { EBiomeType.Desert,    new ENpcType[] { ENpcType.Zombie, ENpcType.ZombieFatBoy, ENpcType.ZombieBasicPro, ENpcType.ZombieBee, ENpcType.ZombieSpider, ENpcType.FingerDog, ENpcType.Skeleton, ENpcType.Bear } },
                                                        { EBiomeType.Tundra,    new ENpcType[] { ENpcType.Zombie, ENpcType.ZombieFatBoy, ENpcType.ZombieBasicPro, ENpcType.ZombieBee, ENpcType.ZombieSpider, ENpcType.FingerDog, ENpcType.Skeleton, ENpcType.Bear } },
                                                    }
                                                }
                                            };
        #endregion


        /// <summary>
        /// For each day the count is (day - 1) - 5 * completedWeeks + 2, with a bonus of 7 * week
        /// on every seventh day. For example, day 6 gives 7, day 7 gives 6 - 5 + 7 + 2 = 10, day 8
        /// drops to 4, and day 14 gives 13 - 10 + 14 + 2 = 19.
        /// </summary>
        static CConfigNPC()
        {
            int baseCount = 2;
            // Covers days 1 through 98, because 99 fails the loop test.
            for (int i=1; i<99; i++) 
            {
                // Integer division, so days 7 to 13 give week 1 and days 14 to 20 give week 2.
                int week = i / 7;
                // Takes 5 off for each completed week, which stops the count from growing
                // linearly. Even so, the value before baseCount never goes below 0, so every day
                // gets at least 2.
                int enemyCount = i-1 - week * 5;
                // Days 7, 14, 21 and so on get a spike of 7 per week number, up to day 98 with 97
                // - 70 + 98 + 2 = 127.
                if (i % 7 == 0) {
                    enemyCount += 7*week;
                }
                enemyCount += baseCount; 
                enemyWaveManager.Add(i, enemyCount);
            }
        }


        #region Helper

        /// <summary>
        /// Types that no case lists return ENpcCategory.None.
        /// </summary>
        public static ENpcCategory   GetCategory(ENpcType pType) {
            switch (pType)
            {
                case ENpcType.Sheep:
                case ENpcType.Horse:
                case ENpcType.Cow:
                case ENpcType.Chicken:
                case ENpcType.Pig:
                case ENpcType.Doe:
                case ENpcType.Camel:
                    return  ENpcCategory.Friendly;

                case ENpcType.ZombieFatBoy:
                case ENpcType.Skeleton:
                case ENpcType.ZombieBee:
                case ENpcType.ZombieSpider:
                case ENpcType.FingerDog:
                case ENpcType.ZombieBasicPro:
                case ENpcType.Zombie:
                case ENpcType.Bear:
                    return  ENpcCategory.Enemy;
            }
            return  ENpcCategory.None;
        }

        #endregion
    }
}
