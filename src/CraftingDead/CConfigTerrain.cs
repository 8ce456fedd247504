using UnityEngine;
using System.Collections.Generic;
using SolvoTix;
using System.Linq;


namespace CraftingDead 
{
    public static class CConfigTerrain
    {
        #region Konstanty

        public const int        C_RARE_BLOCKS_GROUP_COUNT				= 4;				// Pocet typu nerostu
        public const float	    C_GRASS_PROBABILITY						= 0.06f;			// Urcuje uroven travy, trava se prednostne generuje u vody a u mnicha
        public const float	    C_MUSHROOM_PROBABILITY					= 0.0025f;			// Urcuje mnozstvi hub u mnicha
        public const float	    C_TREES_PROBABILITY_MIN					= 0.0f;				// Pravdepodobnost vygenerovani stromu na Chunk (minimalni)
        /// <summary>
        /// A tree is only generated where the sampled noise falls between the minimum and maximum
        /// chances.
        /// </summary>
        public const float	    C_TREES_PROBABILITY_MAX					= 0.016f;			// Pravdepodobnost vygenerovani stromu na Chunk (maximalni - skutecne generovani se uskutecni kdyz noise(position) sampled z countu z poissonu projde noise v rozmezi min max ) 
        public const float	    C_TREE_SMALL_PROBABILITY				= 0.6f;				// Pravdepodobnost velikosti stromu
        public const float	    C_TREE_MEDIUM_PROBABILITY				= 0.25f;			// Pravdepodobnost velikosti stromu
        public const int	    C_GEN_MIN_HEIGHT						= 5;				// Minimalni vyska terenu kde se zakladaji world objekty
        public const int	    C_GEN_MAX_HEIGHT						= 64;				// Maximalni vyska terenu kde se zakladaji world objekty
        public const int	    C_RARES_MIN_HEIGHT						= 4;				// Minimalni vyska terenu kde se zakladaji vzacne bloky (POVINNA KONSTANTA pro generovani sutru)
        public const int	    C_RARES_MAX_HEIGHT						= 10;				// Maximalni vyska terenu kde se zakladaji vzacne bloky
        /// <summary>
        /// Evaluates to 6, the height band for rare blocks.
        /// </summary>
        public const int	    C_RARES_HEIGHT_DIFF						= C_RARES_MAX_HEIGHT - C_RARES_MIN_HEIGHT;	// Delta vysky terenu kde se zakladaji vzacne bloky (min - max)
        public const int	    C_PLAIN_WORLD_SIZE						= 30;				// Velikost roviny v generovanem chunku

        public const EBiomeType INITIAL_BIOME_TYPE                      = EBiomeType.Field;  // (Do budoucna) Biom na starte
        public const int        MINIMAL_CHUNKS_BIOME                    = 150;              // Minimalna velkost jednoho biomu pocitana v poctoch chunkov
        public const int        MINIMAL_BIOME_SIZE                      = 15;               // Minimalna velkost jednoho biomu vo verzii < C1910 (Edit: Mechanika stale ostala unsupported vo verziach C1910+, takze sa tato ignoruje a/alebo reworkne)
        public const float      CHANCE_TO_BIOTOP_CHANGE                 = 0.003f;           //Pravdepodobnost zmeny biotopu pri generovani v depend na VE (kratsie rozpati biomov pri vysokej VE, v opacnom pripade dlhsie)
        #endregion


        #region Instancni promenne

        /// <summary>
        /// Per-biome spawn chances, checked in list order. Names have to match prefab names exactly
        /// or the POI will not be found.
        /// </summary>
        static readonly List<SPoiInfo>                                                                      biotopPoi = new List<SPoiInfo> {
                                                                                                                        new SPoiInfo(EBiomeType.Field, "Tower", 0.005f),
                                                                                                                        new SPoiInfo(EBiomeType.Field, "Small zombie fort", 0.0005f),
                                                                                                                        new SPoiInfo(EBiomeType.Field, "Small ruin", 0.0005f),
                                                                                                                        new SPoiInfo(EBiomeType.Field, "Well", 0.0005f), 
                                                                                                                        new SPoiInfo(EBiomeType.Field, "Pyramid", 0.0005f),
                                                                                                                        new SPoiInfo(EBiomeType.Field, "MiniStone", C_MUSHROOM_PROBABILITY),
                                                                                                                        new SPoiInfo(EBiomeType.Field, "MiniStoneIron", 0.008f),
                                                                                                                        new SPoiInfo(EBiomeType.Field, "MiniStoneCoal", 0.005f),
                                                                                                                        new SPoiInfo(EBiomeType.Field, "MiniStoneGold", 0.0025f),
                                                                                                                        new SPoiInfo(EBiomeType.Field, "MiniWood", 0.005f),
                                                                                                                        new SPoiInfo(EBiomeType.Field, "Lake", 0.0007f),
                                                                                                                        new SPoiInfo(EBiomeType.Desert, "MiniStone", 0.005f),
                                                                                                                    };	//NAZVY MUSI ODPOVIDAT NAZVUM PO CExampleGameAssets.PrefabName


        /// <summary>
        /// Per-block chance for each rare ore; Coal and Iron are ten times more common than Diamond
        /// and Ruby.
        /// </summary>
        public static readonly List<Tuple<EBlockType, float>>                                               blocksRareGeneratorData 
                                                                                                        =   new List<Tuple<EBlockType, float>>(){
                                                                                                            new Tuple<EBlockType, float> ( EBlockType.Coal, 0.05f ),
                                                                                                            new Tuple<EBlockType, float> ( EBlockType.Diamond, 0.005f ),
                                                                                                            new Tuple<EBlockType, float> ( EBlockType.Ruby, 0.005f ),
                                                                                                            new Tuple<EBlockType, float> ( EBlockType.Gold, 0.01f ),
                                                                                                            new Tuple<EBlockType, float> ( EBlockType.Iron, 0.05f ),
                                                                                                        };

        /// <summary>
        /// Every biome listed in chunkGeneratorsChances needs a generator here, or the lookup below
        /// returns null.
        /// </summary>
        public static readonly Dictionary<EBiomeType, CChunkGenerator>                                      chunkGenerators    =   new Dictionary<EBiomeType, CChunkGenerator>{
                                                                                                                                { EBiomeType.Field, new CFieldChunkGenerator(EBiomeType.Field) },
                                                                                                                                { EBiomeType.Desert, new CDesertChunkGenerator(EBiomeType.Desert) },
                                                                                                                                { EBiomeType.Tundra, new CTundraChunkGenerator(EBiomeType.Tundra) },
                                                                                                                           };

        /// <summary>
        /// Relative weights, not probabilities; they are divided by the sum of the weights that are
        /// still allowed.
        /// </summary>
        public static readonly Dictionary<EBiomeType, float>                                                chunkGeneratorsChances
                                                                                                        =   new Dictionary<EBiomeType, float> {
                                                                                                                { EBiomeType.Field, 1f },
                                                                                                                { EBiomeType.Desert, 10f },
                                                                                                                { EBiomeType.Tundra, 10f },
                                                                                                            };
        
        #endregion


        #region Verejne metody

        // Specialni getter pro dropdownlist.
        public static string[]  GetAllPoiNames()
        {
            return  biotopPoi.Select(x => x.name).ToArray();
        }

        /// <summary>
        /// pBiomeType is left out of both the weight sum and the pick, e.g. excluding Desert gives
        /// a sum of 11 and Field a share of 1/11. The shares add up in dictionary order until they
        /// reach the random value, and when none does, Desert is returned.
        /// </summary>
        public static CChunkGenerator       GetRandomBiomeGenerator(EBiomeType pBiomeType=EBiomeType.None)
        {
            float   maxSum = 0f;
            foreach( KeyValuePair<EBiomeType, float> el in chunkGeneratorsChances )
                if( pBiomeType != el.Key )
                    maxSum  += el.Value;

            float   rnd = UnityEngine.Random.value;
            float   sum = 0f;
            CChunkGenerator     gen;
            foreach( KeyValuePair<EBiomeType, float> el in chunkGeneratorsChances )
                if( pBiomeType != el.Key && (sum += el.Value / maxSum) >= rnd ) {
                    chunkGenerators.TryGetValue(el.Key, out gen);
                    return gen;
                }
            return chunkGenerators[EBiomeType.Desert];
        }

        /// <summary>
        /// Walks the entries for this biome and subtracts each chance from the random value, so the
        /// chances add up. E.g. Field adds to about 0.031, so about 97% of calls return null, as
        /// do biomes with no entries.
        /// </summary>
        public static string                GetRandomPoi(EBiomeType pBiomeType)
        {
            int len = biotopPoi.Count;
            float rnd = UnityEngine.Random.value;
            SPoiInfo info;
            for (int i=0; i<len; ++i) {
                info = biotopPoi[i];
                if (info.biome == pBiomeType)
                {
                    if (rnd < info.probability)
                        return info.name;
                    rnd -= info.probability;
                }
            }
            return  null;	// Generovani POI je pouze dodatkem. Mechanika se memerne ovlivni NIC ak sa bude na danej pozicii generovat pyramida/veza atd...len je to viac thematicke nez je block mnicha ponovat me. 
        }

        /// <summary>
        /// Only POI generation and loading from disk may overwrite an existing block.
        /// </summary>
        public static bool                  CanRemoveActualBlock(ESource pSource)
        {
            switch( pSource )
            {
                case ESource.PoiGenerator:
                case ESource.DiskLoader:
                    return  true;
                    
                default:    break;
            }
            return  false;
        }
        #endregion


        #region Ostatne triedy

        public struct Tundra
        {
            #region KONSTANTY

            public const float	    C_SNOW_PROBABILITY						= 0.0025f;			// Urcuje mnozstvi snehu v tundre
            #endregion
        }
        #endregion
    }
}
