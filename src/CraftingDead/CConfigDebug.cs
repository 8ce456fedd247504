/*
 * Holds debug and development switches as public serialized fields, grouped in the Inspector by
 * Header attributes and described by Tooltip attributes. The fields cover log filtering, player
 * cheats, world-generation and UI toggles, item and NPC spawn picks, day/night overrides, a forced
 * biome and a map name. The class only stores values and does not act on them itself.
 * ResetDefaults turns a subset of the switches back off and leaves the rest as they are.
 */
using System;
using UnityEngine;
using SolvoTix;
using CraftingDead;


namespace CraftingDead
{
    [CAssetPath("CConfigDebug")]
    public class CConfigDebug : CScriptableSingleton<CConfigDebug> 
	{

        #region Definice typu a struktur

        /// <summary>
        /// Each member is a distinct power of two, so members combine with bitwise OR and can be
        /// tested with a mask, and None (0) means no bits are set.
        /// </summary>
        [Flags]
        public enum EDeveloper
        {
            None = 0,
            Ales = 1,
            Henrich = 2,
            Karel = 4,
            Adam = 8,

            /// <summary>
            /// Sets all four single-bit members, 1 | 2 | 4 | 8 = 15.
            /// </summary>
            AllLogs = Ales | Henrich | Karel | Adam
        }

        /// <summary>
        /// Serializable lets Unity show this struct as a nested group inside the owning field.
        /// </summary>
        [Serializable]
        public struct DayNight 
        {
            [Tooltip("Ci pouzivat nastavenie z CConfigDebugu")]
            public bool     enabled;
            [Tooltip("Jeden den bude mit 30 sekund")]
            public bool     quickDay;
            [Tooltip("Nonstop svetlo")]
            public bool     nonstopDay;
            [Tooltip("Nonstop tma")]
            public bool     nonstopNight;
            [Tooltip("Od ktereho dne zacne hra")]
            public int      dayCount;

            /// <summary>
            /// A parameterless new DayNight() would leave dayCount at 0. This constructor sets it
            /// to 1 and clears the three mode switches. pEnabled is the only value the caller
            /// supplies.
            /// </summary>
            public DayNight(bool pEnabled)
            {
                enabled = pEnabled;
                quickDay = false;
                nonstopDay = false;
                nonstopNight = false;
                dayCount = 1;
            }
        }

        /// <summary>
        /// Has no constructor, so new BiomeSettings() gives enabled false and type at the enum's
        /// default value.
        /// </summary>
        [Serializable]
        public struct BiomeSettings 
        {
            [Tooltip("Ci pouzivat nastavenie z CConfigDebugu")]
            public bool         enabled;
            public EBiomeType   type;
        }

        #endregion


        #region Instancni promenne

        [Tooltip("Jake logy se mi budou zobrazovat")]
        public EDeveloper       developer;
        [Tooltip("Urcuje zda chceme pouzit mobilni ovladani nebo automaticky vybrat dle cilove platformy")]
        public bool             mobileMode;
        [Tooltip("Povolit logovanie kategorii")]
        public string[]         loggingCategories;

        [Header("Player")]
        [Tooltip("Nastaveni nesmrtelnosti")]
        public bool						immortality;
        [Tooltip("Letaci mod")]
        public bool						flyMode;

        [Header("World")]
        [Tooltip("Herni mod")]
        public CCraftingDead.EGameMode	gameMode;
        [Tooltip("Texture pack")]
        public CTexturePackManager.ETexturePack    texturePack;
        [Tooltip("Vzdy pouzit nahodny nazov sveta")]
        public bool                     randomWorldName;
        [Tooltip("Nezobrazovat napovedu")]
        public bool                     noShowHelp;
        [Tooltip("Nezobrazovat reklamu")]
        public bool						noShowInterstitialAds;
        [Tooltip("Nezobrazovat banner")]
        public bool						noShowBanner;
        [Tooltip("Nezobrazovat rate menu")]
        public bool						noShowRateMenu;
        [Tooltip("Nezobrazovat promo")]
        public bool						noShowPromo;
        [Tooltip("Zakaz generovani stromov")]
        public bool						noGenerateTrees;
        [Tooltip("Zakaz generovani POI")]
        public bool						noGeneratePOI;
        [Tooltip("Zakaz generovani nepratel")]
        public bool						noGenerateEnemies;
        [Tooltip("Zakaz zobrazeni pomocniku v editor modu")]
        public bool						noEditorModeHelpers;
        [Tooltip("Item na vygenerovanie")]
        public EBlockType				itemType;
        [Tooltip("Item na vygenerovanie")]
        public string					itemName;
        [Tooltip("Typ NPC na spawnovanie")]
        public ENpcType					npcType;
        [Tooltip("Stav NPC")]
        public EMovingState				npcState;

        [Header("Logs")]
        public bool                     soundLogging = true;
        /// <summary>
        /// Uses the constructor rather than the default struct value so that dayCount starts at 1.
        /// </summary>
        public DayNight                 dayNight = new DayNight(false);
        public BiomeSettings            biome = new BiomeSettings();
        [Tooltip("Nazev nacitane mapy v Counter Craft")]
        public string                    MapNameCS = string.Empty;

        #endregion


        #region Verejne instancni metody

        //Defaultna konfiguracia pre debug
        public void ResetDefaults()
        {
            // Resets only the fields listed below. developer, mobileMode, loggingCategories,
            // noGeneratePOI, noEditorModeHelpers, itemType, npcType, npcState, MapNameCS and
            // biome.type keep their current values.
            immortality = false;
            // Replaces the whole struct, so quickDay and both nonstop switches turn off and
            // dayCount goes back to 1.
            dayNight = new DayNight(false);
            noShowHelp = false;
            noShowInterstitialAds = false;
            noShowRateMenu = false;
            noShowPromo = false;
            noShowBanner = false;
            noGenerateTrees = false;
            noGenerateEnemies = false;
            itemName = string.Empty;
            flyMode = false;
            randomWorldName = false;
            soundLogging = false;
            // Clears only the enabled switch and leaves the stored biome type unchanged.
            biome.enabled = false;
            gameMode = CCraftingDead.EGameMode.None;
            texturePack = CTexturePackManager.ETexturePack.None;
        }

        #endregion
    }
}
