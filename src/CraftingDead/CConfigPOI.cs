/*
 * A value-type equality comparer for EBiomeType, and two small data structs. SPoiPosInfo holds a
 * min/max pair of CPosition2 limits. SPoiInfo ties a biome to a POI name and a spawn probability,
 * and the terrain config builds its POI list from it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolvoTix;


namespace CraftingDead
{
    ////////////////////////////////////////
    //- Porovnavac biomu
    public struct   EBiomeTypeComparer : IEqualityComparer<EBiomeType>
    {
        /// <summary>
        /// Two biomes are equal only when their enum values are equal.
        /// </summary>
        public bool     Equals(EBiomeType x, EBiomeType y)
        {
            return  x == y;
        }

        /// <summary>
        /// Uses the enum's integer value as the hash, so distinct values get distinct hashes.
        /// </summary>
        public int      GetHashCode(EBiomeType obj)
        {
            return  (int)obj;
        }
    }


    ////////////////////////////////////////
    //- Edit Mode
    public struct   SPoiPosInfo
    {
        public      CPosition2      limitMin;
        public      CPosition2      limitMax;
        public      SPoiPosInfo(CPosition2 pLimitMin, CPosition2 pLimitMax)
        {
            limitMin    = pLimitMin;
            limitMax    = pLimitMax;
        }
        /// <summary>
        /// Holds the default value of both limit fields, the same as new SPoiPosInfo().
        /// </summary>
        public static readonly SPoiPosInfo      empty   = new SPoiPosInfo();
    }


    ////////////////////////////////////////
    //- Procedural Spawn POI
    public struct   SPoiInfo
    {
        public SPoiInfo(EBiomeType pBiomeType, string pName, float pProbability)
        {
            biome       = pBiomeType;
            name        = pName;
            probability = pProbability;
        }
        public EBiomeType   biome;
        public string       name;
        public float        probability;
    }
}
