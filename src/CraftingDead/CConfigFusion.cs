/*
 * Static lookup tables for fusion. One table maps energy blocks to a value. Three tables share the
 * same five product keys and hold each product's SProduct, its paired resource and its energy use.
 * GetAllItems and GetAllEnergies return the keys of the product table and the energy table as new
 * lists. CheckFusionItemTab uses the same two tables to decide whether a block type belongs to a
 * tab.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CraftingDead
{
    public static class CConfigFusion
    {
        #region Puliki

        /// <summary>
        /// Uses the default equality comparer, unlike the three combo tables below.
        /// </summary>
        public static readonly Dictionary<EBlockType, int> fusionEnergy = new Dictionary<EBlockType, int> {
            { EBlockType.PlankWood, 1 },
            { EBlockType.Battery, 5 },
        };

        /// <summary>
        /// Its keys decide membership of the Resource tab in CheckFusionItemTab and make up the
        /// list that GetAllItems returns.
        /// </summary>
        public static readonly Dictionary<EBlockType, SProduct> fusionCombosProduct = new Dictionary<EBlockType, SProduct>(new EBlockComparer()) {
            { EBlockType.CoalIngot, new SProduct( new SResource(EBlockType.CoalIngot, 1), 15 ) },
            { EBlockType.Battery, new SProduct(new SResource(EBlockType.Battery, 1), 5) },
            { EBlockType.Generator, new SProduct(new SResource(EBlockType.Generator, 1), 10) },
            { EBlockType.ChemicalBarrel, new SProduct(new SResource(EBlockType.ChemicalBarrel, 1), 5) },
            { EBlockType.HighScaleGenerator, new SProduct(new SResource(EBlockType.HighScaleGenerator, 1), 15) }
        };
        /// <summary>
        /// Pairs each product with one resource, for example CoalIngot with one Coal and Battery
        /// with one Ruby.
        /// </summary>
        public static readonly Dictionary<EBlockType, SResource> fusionCombosResource = new Dictionary<EBlockType, SResource>(new EBlockComparer()) {
            { EBlockType.CoalIngot, new SResource(EBlockType.Coal, 1 ) },
            { EBlockType.Battery, new SResource(EBlockType.Ruby, 1) },
            { EBlockType.Generator, new SResource(EBlockType.Gold, 1 ) },
            { EBlockType.ChemicalBarrel, new SResource(EBlockType.Plastic, 1) },
            { EBlockType.HighScaleGenerator, new SResource(EBlockType.Diamond, 1) },
        };
        /// <summary>
        /// Every product currently uses 1.
        /// </summary>
        public static readonly Dictionary<EBlockType, int> fusionCombosEnergy = new Dictionary<EBlockType, int>(new EBlockComparer()) {
            { EBlockType.CoalIngot, 1 },
            { EBlockType.Battery, 1 },
            { EBlockType.Generator, 1 },
            { EBlockType.ChemicalBarrel, 1 },
            { EBlockType.HighScaleGenerator, 1 },
        };    // Spotreba energie v jednotlivych minutach

        #endregion


        #region	Metody

        /// <summary>
        /// Copies the keys into a new list, so a caller can change the list without touching the
        /// table. The order follows the dictionary's enumeration.
        /// </summary>
        public static List<EBlockType>      GetAllItems()
        {
            return  new  List<EBlockType>(fusionCombosProduct.Keys);
        }

        public static List<EBlockType>      GetAllEnergies()
        {
            return  new  List<EBlockType>(fusionEnergy.Keys);
        }
            
        //Kontrola, ci pre dany EBlockType existuje recept
        public static bool  CheckFusionItemTab(EBlockType pFusionItem, EFusionTab pTab)
        {
            // Battery is a key in both tables, so it passes for both tabs. PlankWood passes only
            // for Energy, and any other tab value falls through to false.
            switch( pTab )
            {
                case EFusionTab.Resource: 
                    return fusionCombosProduct.ContainsKey( pFusionItem );

                case EFusionTab.Energy:
                    return fusionEnergy.ContainsKey( pFusionItem );
            }
            return false;
        }

        #endregion
    }
}
