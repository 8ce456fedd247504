/*
 * Builds and lays out the inventory grid, one instantiated prefab per type shown, placed in rows
 * from startPos. Objects for unequipped types sit in inventoryItemList and equipped ones in
 * inventoryItemListInactive. Any change sets needToReloadGUI, and ReloadGUI redraws only when that
 * flag is set and SetSize has computed the column count. On a click the script hands the swap to
 * the inventory manager, which calls back here to reuse the clicked object.
 */
using SolvoTix;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
    public class CInventoryMenuScript : CMonoBehaviour
    {
        [Tooltip("Prefab polozky do inventare")]
        [SerializeField]
        protected GameObject inventoryItemPrefab;

        /// <summary>
        /// Used as both the horizontal and the vertical step between grid cells.
        /// </summary>
        [Tooltip("Mezera mezi jednotlivymi polozkami v inventari")]
        [SerializeField]
        private float inventoryItemSpace = 75f;

        [Tooltip("Obrazek ramecku polozky, ktera neni vybrana")]
        [SerializeField]
        protected Sprite defaultFrame;

        [Tooltip("Obrazek ramecku polozky, ktera je vybrana")]
        [SerializeField]
        protected Sprite selectedFrame;

        [Tooltip("Misto, kam se budou polozky inventare vkladat")]
        [SerializeField]
        private RectTransform itemsTableTransform;

        /// <summary>
        /// Local position of the first cell; columns grow rightward and rows downward from here.
        /// </summary>
        [Tooltip("Zaciatocna pozicia prvni polozky")]
        [SerializeField]
        private Vector2 startPos = new Vector2(-300, 240);

        [Tooltip("Sirka mezery mezi pravou stranou block menu a posledni polozkou v rade")]
        [SerializeField]
        private float endPosX = 10;

        /// <summary>
        /// The last clicked object; it carries the selected frame, and SetGuiItemOnSelectedPlace
        /// reuses or removes it.
        /// </summary>
        protected CInventoryItemComponent selectedItem;

        /// <summary>
        /// Set by Init, and LoadItemPrefab creates nothing until then.
        /// </summary>
        public bool wasInitialized;

        private bool wasWindowSet;
        /// <summary>
        /// Items per row, computed by SetSize and used for both cell placement and table height.
        /// </summary>
        private int columns;

        public List<CInventoryItemComponent> inventoryItemList = new List<CInventoryItemComponent>();
        public List<CInventoryItemComponent> inventoryItemListInactive = new List<CInventoryItemComponent>();

        /// <summary>
        /// Starts true so that the first ReloadGUI after SetSize lays out the grid.
        /// </summary>
        public bool needToReloadGUI = true;

        /// <summary>
        /// Resolved through the controller singleton on every access.
        /// </summary>
        virtual protected CInventoryManager inventoryManager { get { return CSingleton<CInGameController>.Instance.crossMenu.GetBlockManager(); } }

        private void Awake()
        {
            CAssert.AutoCheck(this);
        }

        /// <summary>
        /// A coroutine that must finish before ReloadGUI does anything. Width is this panel's width
        /// plus the table parent's width minus endPosX, divided by the prefab width, less two.
        /// Example: 800 + 200 - 10 = 990 over a 75 wide prefab gives 13 - 2 = 11 columns.
        /// </summary>
        public IEnumerator SetSize()
        {
            // Toto je tu kvoli problemu s vysokostou HUD dolnej listy
            yield return null;

            float size = ((RectTransform)transform).sizeDelta.x + ((RectTransform)itemsTableTransform.parent).sizeDelta.x - endPosX;
            float prefabSize = ((RectTransform)inventoryItemPrefab.transform).sizeDelta.x;

            columns = (int)(size / prefabSize) - 2;
            wasWindowSet = true;
        }

        public void Init()
        {
            wasInitialized = true;
            LoadItemsPrefabs();
        }

        /// <summary>
        /// Creates an object for each item not on the bar, with equipped items going to the
        /// inactive list. prefabsLoaded makes this run once per inventory manager.
        /// </summary>
        protected void LoadItemsPrefabs()
        {
            if (inventoryManager.prefabsLoaded)
            {
                return;
            }

            Dictionary<EBlockType, SInventoryItem> items = inventoryManager.GetItems(false);
            foreach (KeyValuePair<EBlockType, SInventoryItem> item in items)
            {
                SInventoryItem pieceValue = item.Value;
                if (pieceValue.inBottomBar)
                {
                    continue;
                }

                LoadItemPrefab(item.Key, item.Value.isEquipped);
            }

            inventoryManager.prefabsLoaded = true;
        }

        /// <summary>
        /// Searches both lists, so an equipped type also counts as present.
        /// </summary>
        public bool ContainsType(EBlockType pType)
        {
            foreach (CInventoryItemComponent item in inventoryItemList)
            {
                if (item.type == pType)
                {
                    return true;
                }
            }

            foreach (CInventoryItemComponent item in inventoryItemListInactive)
            {
                if (item.type == pType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// New objects start inactive and are placed and shown by the next layout. Equipped ones go
        /// to the inactive list, which ReloadGUI never places.
        /// </summary>
        public void LoadItemPrefab(EBlockType pItemType, bool pEquiped = false)
        {
            if (!wasInitialized)
            {
                return;
            }

            GameObject item = Instantiate(inventoryItemPrefab, itemsTableTransform);
            item.name = "Item" + pItemType;
            item.SetActive(false);

            int amount = inventoryManager.GetItemAmount(pItemType);

            CInventoryItemComponent inventoryItem = item.GetComponent<CInventoryItemComponent>();
            inventoryItem.Init(this, pItemType, amount, pEquiped);

            if (pEquiped)
            {
                inventoryItemListInactive.Add(inventoryItem);
            }
            else
            {
                inventoryItemList.Add(inventoryItem);
            }

            needToReloadGUI = true;
        }

        /// <summary>
        /// Walks backwards because each unload removes entries from the list.
        /// </summary>
        public void UnloadAllItemPrefabs()
        {
            for (int i = inventoryItemList.Count - 1; i >= 0; i--)
            {
                UnloadItemPrefab(inventoryItemList[i].type);
            }
        }

        /// <summary>
        /// Destroys the type's object and drops it from the active list; the equipped list is left
        /// as it is.
        /// </summary>
        public void UnloadItemPrefab(EBlockType pItemType)
        {
            for (int i = 0; i < inventoryItemList.Count; i++)
            {
                CInventoryItemComponent item = inventoryItemList[i];
                if (item.type == pItemType)
                {
                    Destroy(item.gameObject);
                    inventoryItemList.Remove(item);
                }
            }

            needToReloadGUI = true;
        }

        /// <summary>
        /// pMenu decides which menu script each listed item refers back to, so the same objects can
        /// serve the cross menu and both chest views. Equipped items are skipped before that step,
        /// and items on the bar after it.
        /// </summary>
        public void ReloadGUI(Menu pMenu = Menu.InventoryCross)
        {
           
            if (wasWindowSet && needToReloadGUI)
            {
                int y = -1;
                int placedCount = 0;
                for (int i = 0; i < inventoryItemList.Count; i++)
                {
                    CInventoryItemComponent item = inventoryItemList[i];
                    if (item.isEquiped) // Equiped item neni v inventari a nevime jeho slot.
                    {
                        continue;
                    }

                    switch (pMenu)
                    {
                        case Menu.InventoryCross:
                            item.inventoryMenuScript = this;
                            break;
                        case Menu.InventoryChest:
                            item.inventoryMenuScript = CInGameController.Instance.chestMenu.inventoryChestMenuScript;
                            break;
                        case Menu.ChestChest:
                            item.inventoryMenuScript = CInGameController.Instance.chestMenu.chestChestMenuScript;
                            break;
                    }

                    // Items on the bottom bar keep their object but get no cell.
                    if (!item.isInInventory)
                    {
                        continue;
                    }

                    // placedCount counts only items laid out; every columns items start a new row.
                    // Example with 11 columns: the 12th item gets x 0, y 1.
                    int x = placedCount % columns;
                    placedCount++;

                    if (x == 0)
                    {
                        y++;
                    }

                    GameObject itemObject = item.gameObject;
                    itemObject.transform.SetParent(itemsTableTransform);
                    itemObject.transform.localScale = CVector3.one;
                    itemObject.transform.localPosition = startPos + (new Vector2(x * inventoryItemSpace, -y * inventoryItemSpace));
                    itemObject.SetActive(true);
                }

                // Resetuje velkost pozadia inventara podla najhornej polozky v inventari
                Vector3 tableSize = itemsTableTransform.sizeDelta;
                // The height counts every listed item, whether placed or not. Example: 22 items in
                // 11 columns gives (2 + 1) * 74, plus the parent rect y, plus 25.
                tableSize.y = (inventoryItemList.Count / (float)columns + 1) * 74 + ((RectTransform)itemsTableTransform.parent).rect.y + 25;

                itemsTableTransform.sizeDelta = tableSize;

                needToReloadGUI = false;
            }
        }

        public void SetReloadGUI()
        {
            needToReloadGUI = true;
        }

        /// <summary>
        /// Moves the highlight from the previous object to the clicked one, then asks the inventory
        /// manager to swap it with the selected bar slot.
        /// </summary>
        public virtual void SelectedItem(CInventoryItemComponent pInventoryItem)
        {
            needToReloadGUI = true;

            if (selectedItem != null)
            {
                HighlightItem(selectedItem, defaultFrame);
            }

            selectedItem = pInventoryItem;
            HighlightItem(selectedItem, selectedFrame);

            inventoryManager.SwitchItems(pInventoryItem.type);
        }

        /// <summary>
        /// Called back during that swap with the type that left the bar. None means the slot was
        /// empty, so the clicked object is removed and the grid redrawn. Otherwise the same object
        /// is re-initialised for the returned type and its amount, which keeps the grid layout.
        /// </summary>
        public void SetGuiItemOnSelectedPlace(EBlockType pNewItem)
        {
            if (pNewItem == EBlockType.None)
            {
                UnloadItemPrefab(selectedItem.type);
                selectedItem.Hide();
                selectedItem = null;
                ReloadGUI();
            }
            else
            {
                selectedItem.name = "Item" + pNewItem;
                int amount = inventoryManager.GetItemAmount(pNewItem);
                selectedItem.Init(this, pNewItem, amount, false);
            }
        }

        /// <summary>
        /// Updates the amount text. An equipped object whose count changes goes back to the active
        /// list so the next layout places it. A type with no object only marks the grid dirty.
        /// </summary>
        public void RefreshItem(EBlockType pType, int pAmount)
        {
            foreach (CInventoryItemComponent item in inventoryItemList)
            {
                if (item.type == pType)
                {
                    item.ChangeAmountText(pAmount);
                    return;
                }
            }

            foreach (CInventoryItemComponent item in inventoryItemListInactive)
            {
                if (item.type == pType)
                {
                    item.ChangeAmountText(pAmount);

                    // Items has to be active and reloaded in grid
                    inventoryItemListInactive.Remove(item);
                    inventoryItemList.Add(item);
                    needToReloadGUI = true;

                    return;
                }
            }

            needToReloadGUI = true;
        }

        /// <summary>
        /// Hides the first matching object when its type goes onto the bar; taking it off the bar
        /// marks the grid dirty so the object gets placed again.
        /// </summary>
        public void SetItemInBottomBar(EBlockType pType, bool pIsInBottomBar)
        {
            foreach (CInventoryItemComponent item in inventoryItemList)
            {
                if (item.type == pType)
                {
                    item.isInInventory = !pIsInBottomBar;

                    if (!pIsInBottomBar)
                    {
                        needToReloadGUI = true;
                    }

                    break;
                }
            }
        }

        public void HighlightItem(CInventoryItemComponent pItem, Sprite pFrameSprite)
        {
            pItem.SetFrameImage(pFrameSprite);
        }

        /// <summary>
        /// Equipping moves the object to the inactive list, and unequipping moves it back or
        /// creates a fresh object if none was equipped.
        /// </summary>
        public void EquipItem(EBlockType pType, bool pState)
        {
            CInventoryItemComponent lItem;
            if (pState)
            {
                int count = inventoryItemList.Count;
                for (int i = 0; i < count; i++)
                {
                    if (inventoryItemList[i].type == pType)
                    {
                        lItem = inventoryItemList[i];
                        inventoryItemList.RemoveAt(i);
                        inventoryItemListInactive.Add(lItem);

                        lItem.Equip(true);
                        return;
                    }
                }
            }
            else
            {
                int count = inventoryItemListInactive.Count;
                for (int i = 0; i < count; i++)
                {
                    if (inventoryItemListInactive[i].type == pType)
                    {
                        lItem = inventoryItemListInactive[i];
                        inventoryItemListInactive.RemoveAt(i);
                        inventoryItemList.Add(lItem);

                        lItem.Equip(false);
                        return;
                    }
                }
                LoadItemPrefab(pType);
            }
        }
    }
}
