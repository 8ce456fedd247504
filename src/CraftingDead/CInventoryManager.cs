/*
 * Holds the player's item counts per block type in a dictionary of SInventoryItem values. Every
 * change is passed on to the inventory menu, the armor manager and the bottom bar. Init must run
 * before any call that reaches the bottom bar or the armor manager, because it caches both.
 * SInventoryItem is a struct, so each update reads a copy, changes it and writes it back. Counts
 * change only in survival mode, and the inBottomBar flag decides whether an item shows on the bar
 * or in the inventory grid.
 */
using SolvoTix;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CraftingDead
{
    public class CInventoryManager : CMonoBehaviour
    {
        [Tooltip("Skript ovladajici menu inventare")]
        [SerializeField]
        public CInventoryMenuScript inventoryMenuScript;

        /// <summary>
        /// RemoveItem deletes an entry once its amount reaches exactly 0.
        /// </summary>
        private Dictionary<EBlockType, SInventoryItem> inventoryItems = new Dictionary<EBlockType, SInventoryItem>(new EBlockTypeComparer());
        private CBottomBarManager bottomBarManager;
        private CArmorManager armorManager;
        
        /// <summary>
        /// Returns the live dictionary, not a copy.
        /// </summary>
        public Dictionary<EBlockType, SInventoryItem> itemsAll { get { return inventoryItems; } }
        /// <summary>
        /// Each read builds a new filtered dictionary from the current entries.
        /// </summary>
        public Dictionary<EBlockType, SInventoryItem> itemsInInventoryOnly { get { return GetItems(false); } }
        public Dictionary<EBlockType, SInventoryItem> itemsInBottomBarOnly { get { return GetItems(true); } }

        /// <summary>
        /// Set by the menu script after its first load, so later menu Init calls skip creating item
        /// objects again.
        /// </summary>
        public bool prefabsLoaded;

        private void Awake()
        {
            CAssert.AutoCheck(this);
        }

        /// <summary>
        /// Passes false, so the grid is laid out again only if the menu already has a pending
        /// change.
        /// </summary>
        private void OnEnable()
        {
            ReloadGUI(false);
        }

        /// <summary>
        /// Copies the given items in, overwriting entries of the same type and keeping all others.
        /// When pBackpackItems is given, each item's inBottomBar comes from membership in that
        /// list; when it is null, the incoming flags stand. The menu script is initialised last so
        /// that it sees the filled dictionary.
        /// </summary>
        public void Init(Dictionary<EBlockType, SInventoryItem> pInventoryItems, IList<EBlockType> pBackpackItems = null)
        {
            bottomBarManager = CInGameController.Instance.bottomBar;
            armorManager = CInGameController.Instance.crossMenu.GetArmorManager(); 

            foreach (KeyValuePair<EBlockType, SInventoryItem> item in pInventoryItems)
            {
                SInventoryItem sInventoryItem = item.Value;
                if (pBackpackItems != null)
                {
                    sInventoryItem.inBottomBar = pBackpackItems.Contains(item.Key);
                }
                inventoryItems[item.Key] = sInventoryItem;
            }

            inventoryMenuScript.Init();
        }

        /// <summary>
        /// Uses the dictionary indexer, so a missing type throws KeyNotFoundException;
        /// GetItemAmount is the form that does not throw.
        /// </summary>
        public SInventoryItem GetItem(EBlockType pType)
        {
            return inventoryItems[pType];
        }

        /// <summary> Returns item inventory amount or 0 if there is no item.</summary>
        public int GetItemAmount(EBlockType pType)
        {
            SInventoryItem item;
            if (!inventoryItems.TryGetValue(pType, out item))
            {
                return 0;
            }

            return item.amount;
        }

        /// <summary>
        /// Swaps the selected bar item with a clicked inventory item, and the flags are set first
        /// so the menu and the bar both see the new state. The clicked grid object is then reused
        /// for the type leaving the bar, and the new type fills the selected slot. If the selected
        /// slot was empty, SetGuiItemOnSelectedPlace(None) removes the clicked object from the grid
        /// instead.
        /// </summary>
        public void SwitchItems(EBlockType pInventoryItemType)
        {
            EBlockType backpackItemType = bottomBarManager.SelectedItemType;
            SetItemState(backpackItemType, false);
            SetItemState(pInventoryItemType, true);

            inventoryMenuScript.SetGuiItemOnSelectedPlace(backpackItemType);
            bottomBarManager.SetItemOnSelectedPlace(pInventoryItemType);
        }

        /// <summary>
        /// Only counts in survival mode; in any other mode the call does nothing and no GUI or
        /// armor update happens.
        /// </summary>
        public void AddItem(EBlockType pType, int pAmount = 1, bool pEquiped = false)
        {
            if (pAmount <= 0)
            {
                CDebug.Log("Nic k pridani.");
                return;
            }

            if (CInGameController.Instance.gameMode != CCraftingDead.EGameMode.SurvivalMode)
            {
                return;
            }

            SInventoryItem inventoryItemValue;
            if (inventoryItems.TryGetValue(pType, out inventoryItemValue))
            {
                inventoryItemValue.amount += pAmount;
                inventoryItems[pType] = inventoryItemValue;

                inventoryMenuScript.RefreshItem(pType, inventoryItemValue.amount);
            }
            else
            {
                // TryGetValue left a default struct here, so the amount starts at 0. Adding 3 of a
                // new type stores 3 with both flags false, and a new menu object is created.
                inventoryItemValue.amount += pAmount;
                inventoryItems.Add(pType, inventoryItemValue);

                inventoryMenuScript.LoadItemPrefab(pType, pEquiped);
            }

            // Armor is also passed to the armor manager once per call, whatever pAmount is.
            if (CConfigBlocks.GetBlockCategory(pType) == EBlockCategory.Armor)
            {
                armorManager.AddItem(pType);
            }

            // Comes last so the bar redraw reads the updated amount.
            bottomBarManager.OnAddedPiece(pType);
        }

        /// <summary>
        /// Works only in survival mode, and a missing type is logged and ignored. The amount drops
        /// by pAmount, and at exactly 0 the entry and its menu object are removed; otherwise only
        /// the amount text is refreshed. Example: 5 minus 2 leaves 3, while 5 minus 5 deletes the
        /// entry.
        /// </summary>
        public void RemoveItem(EBlockType pType, int pAmount = 1)
        {
            if (CInGameController.Instance.gameMode != CCraftingDead.EGameMode.SurvivalMode)
            {
                return;
            }

            SInventoryItem inventoryItemValue;
            try
            {
                inventoryItemValue = inventoryItems[pType];
            }
            catch (KeyNotFoundException)
            {
                Debug.Log("Tento blok neni v inventari!");
                return;
            }

            inventoryItemValue.amount -= pAmount;
            if (inventoryItemValue.amount == 0)
            {
                inventoryItems.Remove(pType);
                inventoryMenuScript.UnloadItemPrefab(pType);
            }
            else
            {
                inventoryItems[pType] = inventoryItemValue;
                inventoryMenuScript.RefreshItem(pType, inventoryItemValue.amount);
            }

            if (CConfigBlocks.GetBlockCategory(pType) == EBlockCategory.Armor)
            {
                armorManager.RemoveItem(pType);
            }

            // Runs after the dictionary change, so for a deleted type the bar reads amount 0,
            // clears the held item and empties the slot.
            bottomBarManager.OnRemovedPiece(pType);
        }

        public bool IsInInventory(EBlockType pType)
        {
            if (pType == EBlockType.None)
            {
                return false;
            }
            else
            {
                return inventoryItems.ContainsKey(pType);
            }
        }

        /// <summary>
        /// A missing type reads as amount 0 and so passes only when pAmount is 0 or less. Example:
        /// with 4 held, asking for 4 gives true and asking for 5 gives false.
        /// </summary>
        public bool IsInInventoryAmount(EBlockType pType, int pAmount)
        {
            if (pType == EBlockType.None)
            {
                return false;
            }

            SInventoryItem pieceValue;
            inventoryItems.TryGetValue(pType, out pieceValue);

            return pieceValue.amount >= pAmount;
        }

        /// <summary>
        /// Records whether a type sits on the bar, and the menu uses this to hide or show the
        /// type's grid object. None is ignored, and a missing type is logged.
        /// </summary>
        public void SetItemState(EBlockType pType, bool pInBottomBar)
        {
            if (pType == EBlockType.None)
            {
                return;
            }

            SInventoryItem item;
            if (!inventoryItems.TryGetValue(pType, out item))
            {
                CDebug.LogError(pType + " nenajdeny v inventari (inventoryItems)", this);
                return;
            }

            item.inBottomBar = pInBottomBar;
            inventoryItems[pType] = item;
            inventoryMenuScript.SetItemInBottomBar(pType, pInBottomBar);
        }

        /// <summary>
        /// Creates a menu object for a held type unless the menu already has one in either its
        /// active or its equipped list.
        /// </summary>
        public void AddPrefab(EBlockType pType, bool pIsEquiped = false)
        {
            if (!inventoryItems.ContainsKey(pType))
            {
                CDebug.LogError(pType + " nenajdeny v inventari (inventoryItems)", this);
            }
            else if (!inventoryMenuScript.ContainsType(pType))
            {
                inventoryMenuScript.LoadItemPrefab(pType, pIsEquiped);
            }
        }

        /// <summary>
        /// Builds a new dictionary holding only the items whose inBottomBar equals pInBottomBar.
        /// </summary>
        public Dictionary<EBlockType, SInventoryItem> GetItems(bool pInBottomBar)
        {
            Dictionary<EBlockType, SInventoryItem> itemsCorrected = new Dictionary<EBlockType, SInventoryItem>(new EBlockTypeComparer());
            foreach (KeyValuePair<EBlockType, SInventoryItem> item in inventoryItems)
            {
                if (item.Value.inBottomBar == pInBottomBar)
                {
                    itemsCorrected.Add(item.Key, item.Value);
                }
            }
            return itemsCorrected;
        }

        /// <summary>
        /// An item matches when every bit of its category is also set in pCategory, so a combined
        /// mask returns items from each category it contains. With pIgnoreBottomBar set, items on
        /// the bar are left out.
        /// </summary>
        public List<EBlockType> GetItemTypesByCategory(EBlockCategory pCategory, bool pIgnoreBottomBar)
        {
            List<EBlockType> itemTypes = new List<EBlockType>();

            foreach (KeyValuePair<EBlockType, SInventoryItem> item in inventoryItems)
            {
                if (pIgnoreBottomBar)
                {
                    if (item.Value.inBottomBar)
                    {
                        continue;
                    }
                }

                EBlockCategory category = CConfigBlocks.GetBlockCategory(item.Key);
                if ((category & pCategory) == category)
                {
                    itemTypes.Add(item.Key);
                }
            }

            return itemTypes;
        }

        /// <summary>
        /// Same bar filter as above, without the category test.
        /// </summary>
        virtual public List<EBlockType> GetAllItemsType(bool pIgnoreBottomBar)
        {
            List<EBlockType> itemTypes = new List<EBlockType>();

            foreach (KeyValuePair<EBlockType, SInventoryItem> item in inventoryItems)
            {
                if (pIgnoreBottomBar)
                {
                    if (item.Value.inBottomBar)
                    {
                        continue;
                    }
                }
                itemTypes.Add(item.Key);
            }
            
            return itemTypes;
        }

        /// <summary>
        /// Same filter as GetItemTypesByCategory, but returns the key and value pairs.
        /// </summary>
        public List<KeyValuePair<EBlockType, SInventoryItem>> GetItemsByCategory(EBlockCategory pCategory, bool pIgnoreBottomBar)
        {
            List<KeyValuePair<EBlockType, SInventoryItem>> items = new List<KeyValuePair<EBlockType, SInventoryItem>>();

            foreach (KeyValuePair<EBlockType, SInventoryItem> item in inventoryItems)
            {
                if (pIgnoreBottomBar)
                {
                    if (item.Value.inBottomBar)
                    {
                        continue;
                    }
                }

                EBlockCategory category = CConfigBlocks.GetBlockCategory(item.Key);
                if ((category & pCategory) == category)
                {
                    items.Add(item);
                }
            }

            return items;
        }

        /// <summary>
        /// Iterates over a snapshot because RemoveItem deletes dictionary entries during the loop.
        /// Each bar item loses its whole amount, which removes it in survival mode.
        /// </summary>
        public void RemoveAllItemsFromBottomBar()
        {
            KeyValuePair<EBlockType, SInventoryItem>[] pairs = inventoryItems.ToArray();

            foreach (KeyValuePair<EBlockType, SInventoryItem> item in pairs)
            {
                SInventoryItem pieceValue = item.Value;
                if (pieceValue.inBottomBar)
                {
                    RemoveItem(item.Key, item.Value.amount);
                }
            }
        }

        /// <summary>
        /// Stores the equipped flag first, then lets the bottom bar take the type off a slot. The
        /// menu's own equip handling runs only for a type that was not on the bar.
        /// </summary>
        public void EquipItem(EBlockType pType, bool pEquiped)
        {
            SInventoryItem item;
            if (inventoryItems.TryGetValue(pType, out item))
            {
                item.isEquipped = pEquiped;
                inventoryItems[pType] = item;
            }

            if (bottomBarManager.EquipItem(pType))
            {
                return;
            }
            
            inventoryMenuScript.EquipItem(pType, pEquiped);
        }

        /// <summary>
        /// pReloadAnyway marks the menu dirty first; without it, the menu lays out only when a
        /// change is already pending.
        /// </summary>
        public virtual void ReloadGUI(bool pReloadAnyway = false)
        {
            if (pReloadAnyway)
            {
                inventoryMenuScript.SetReloadGUI();
            }

            inventoryMenuScript.ReloadGUI();
        }
    }
}
