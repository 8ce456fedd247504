/*
 * Player constants, plus the starting inventory and backpack list for each mode. Survival uses a
 * fixed table. Creative, EditorPoi and EditorMap each build their table on the first read of
 * inventoryItems: every EBlockType value except a few excluded ones gets a count of 99, and the
 * result is cached in a private static field for later reads. Creative excludes None, Placeholder
 * and DarkMaterial, while the two editor modes exclude only None and Placeholder.
 */
using System.Collections.Generic;
using System;


namespace CraftingDead
{
    public static class CConfigPlayer
    {
        #region Konstanty

        public const int    C_START_HEALTH              = 100;

        public const int    C_START_ARMOR               = 0;

        public const float  DEFAULT_RANGE               = 9f;

        public const float  DEFAULT_NPC_RANGE           = 2f;

        public const int    C_BOTTOM_BAR_ITEM_COUNT     = 7;

        public const int    C_CRAFT_SOURCE_RANGE        = 8;
        #endregion


        /////////////////////////////////////////////////////////////////
        //- Survival
        public struct SurvivalMode {
            /// <summary>
            /// Fixed table of seven block types, keyed with EBlockTypeComparer.
            /// </summary>
            public static readonly Dictionary<EBlockType, SInventoryItem>       inventoryItems      = new Dictionary<EBlockType, SInventoryItem>(new EBlockTypeComparer()) {
                                                                                                        { EBlockType.PlankWood, new SInventoryItem(100, false) },
                                                                                                        { EBlockType.StonePickAxe, new SInventoryItem(1, false) },
                                                                                                        { EBlockType.DoorIron, new SInventoryItem(1, false) },
                                                                                                        { EBlockType.ItemMaterial, new SInventoryItem(30, false) },
                                                                                                        { EBlockType.LightPost, new SInventoryItem(1, false) },
                                                                                                        { EBlockType.Cactus, new SInventoryItem(8, false) },
                                                                                                        { EBlockType.Torch, new SInventoryItem(20, false) },
                                                                                                    };
            /// <summary>
            /// Lists block types separately from inventoryItems. StoneKnife, StoneAxe and StoneBow
            /// appear only here.
            /// </summary>
            public static readonly EBlockType[]                                 backpackItems       = { EBlockType.PlankWood, EBlockType.StoneKnife, EBlockType.StoneAxe, EBlockType.StoneBow, EBlockType.Torch };
        }


        /////////////////////////////////////////////////////////////////
        //- Kreativni
        public struct CreativeMode 
        {
            public const int    C_ITEM_COUNT    = 99;

            /// <summary>
            /// Stays null until the first read of inventoryItems, which then fills and keeps it.
            /// </summary>
            private static      Dictionary<EBlockType, SInventoryItem>           _inventoryItems = null;
            public static       Dictionary<EBlockType, SInventoryItem>           inventoryItems
            {
                get {
                    // Only the first read builds the dictionary. Later reads return the same
                    // instance, so changes made by a caller persist for all later readers.
                    if( _inventoryItems == null )
                    {
                        Dictionary<EBlockType, SInventoryItem>  d   = new Dictionary<EBlockType, SInventoryItem>(new EBlockTypeComparer());
                        // Enum.GetValues yields every defined value. Two enum names with the same
                        // value would make Add throw on the duplicate key.
                        foreach( EBlockType el in Enum.GetValues(typeof(EBlockType)) )
                            if( Array.IndexOf(forbiddenBlocks, el) == -1 )
                                d.Add(el, new SInventoryItem(C_ITEM_COUNT, false));
                        _inventoryItems = d;
                    }
                    return  _inventoryItems;
                }
            }

            /// <summary>
            /// Declared after the property, but it is set during type initialization, which happens
            /// before any getter can run.
            /// </summary>
            private static readonly EBlockType[]    forbiddenBlocks = new EBlockType[] { EBlockType.None, EBlockType.Placeholder, EBlockType.DarkMaterial, };
            /// <summary>
            /// Same first five entries as the editor lists, plus DoorIron and WoodSpikes.
            /// </summary>
            public static readonly EBlockType[]     backpackItems   = { EBlockType.StonePickAxe, EBlockType.GreyBrick, EBlockType.PlankBigOak, EBlockType.RedBrick, EBlockType.Stones, EBlockType.DoorIron, EBlockType.WoodSpikes };
        }


        /////////////////////////////////////////////////////////////////
        //- POI Editor
        public struct EditorPoi
        {
            /// <summary>
            /// The table is built the same way as in EditorMap. Unlike CreativeMode it keeps
            /// DarkMaterial.
            /// </summary>
            public const int C_ITEM_COUNT = 99;

            private static Dictionary<EBlockType, SInventoryItem> _inventoryItems = null;
            public static Dictionary<EBlockType, SInventoryItem> inventoryItems
            {
                get
                {
                    if (_inventoryItems == null)
                    {
                        Dictionary<EBlockType, SInventoryItem> d = new Dictionary<EBlockType, SInventoryItem>(new EBlockTypeComparer());
                        foreach (EBlockType el in Enum.GetValues(typeof(EBlockType)))
                            switch (el)
                            {
                            // None and Placeholder are the only values the switch skips. Every
                            // other value falls to the default branch.
                            case EBlockType.None:
                            case EBlockType.Placeholder:
                                break;

                            default:
                                d.Add(el, new SInventoryItem(C_ITEM_COUNT, false));
                                break;
                            }
                        _inventoryItems = d;
                    }
                    return _inventoryItems;
                }
            }

            /// <summary>
            /// Same five items as the EditorMap backpack.
            /// </summary>
            public static readonly EBlockType[]     backpackItems = { EBlockType.StonePickAxe, EBlockType.GreyBrick, EBlockType.PlankBigOak, EBlockType.RedBrick, EBlockType.Stones };
        }


        /////////////////////////////////////////////////////////////////
        //- Map Editor
        public struct EditorMap
        {
            /// <summary>
            /// Count given to every block type in this mode's table.
            /// </summary>
            public const int C_ITEM_COUNT = 99;

            private static Dictionary<EBlockType, SInventoryItem> _inventoryItems = null;
            public static Dictionary<EBlockType, SInventoryItem> inventoryItems
            {
                get
                {
                    if (_inventoryItems == null)
                    {
                        Dictionary<EBlockType, SInventoryItem> d = new Dictionary<EBlockType, SInventoryItem>(new EBlockTypeComparer());
                        foreach (EBlockType el in Enum.GetValues(typeof(EBlockType)))
                            switch (el)
                            {
                                // Same exclusions as EditorPoi, so both editor tables contain the
                                // same keys.
                                case EBlockType.None:
                                case EBlockType.Placeholder:
                                    break;

                                default:
                                    d.Add(el, new SInventoryItem(C_ITEM_COUNT, false));
                                    break;
                            }
                        _inventoryItems = d;
                    }
                    return _inventoryItems;
                }
            }

            /// <summary>
            /// The first five entries of the creative backpack, without DoorIron and WoodSpikes.
            /// </summary>
            public static readonly EBlockType[]     backpackItems = { EBlockType.StonePickAxe, EBlockType.GreyBrick, EBlockType.PlankBigOak, EBlockType.RedBrick, EBlockType.Stones };
        }
    }
}
