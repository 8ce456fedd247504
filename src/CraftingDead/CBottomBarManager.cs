/*
 * Keeps a seven-slot bar of block types in step with the inventory manager, and draws each slot's
 * icon, count and frame. Awake caches the managers through the in-game controller singleton, so
 * every other call needs Awake to have run first. Slot contents live in barItems, while each
 * type's inBottomBar flag lives in the inventory manager; methods that move a type onto or off the
 * bar flip that flag as well. Most changes end in LoadGuiItem, which redraws one slot and in
 * survival mode may also empty it.
 */
using SolvoTix;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
    public class CBottomBarManager : CMonoBehaviour
    {
        [Tooltip("Obrazek pouzivany pro nevybranou polozku")]
        [SerializeField]
        private Sprite defaultBarItemImage;
        [Tooltip("Obrazek pouzivany pro vybranou polozku")]
        [SerializeField]
        private Sprite selectedBarItemImage;
        [Tooltip("Obrazky ramecku polozek ve spodnim panelu")]
        [SerializeField]
        private Image[] barItemFrames;
        [Tooltip("Obrazky polozek ve spodnim panelu")]
        [SerializeField]
        private Image[] barItemImages;
        [Tooltip("Mnozstvi polozky ve spodnim panelu")]
        [SerializeField]
        private Text[] barItemCounters;

        /// <summary>
        /// Radius passed to IsBlockTypeNear when the cross menu opens; Awake reads it from the
        /// player config.
        /// </summary>
        private int sourceSearchRadius;

        private CInventoryManager inventoryManager;
        private CCraftingManager craftingManager;
        private CFusionManager fusionManager;
        private CInGameController inGameController;
        private CInGameManager inGameManager;
        private CPlayerManager playerManager;

        /// <summary>
        /// Maps slot index to block type, with EBlockType.None marking an empty slot.
        /// </summary>
        private EBlockType[] barItems;
        /// <summary>
        /// Bar loops use this count and barItems is created with it in Awake; the Inspector arrays
        /// need at least this many entries.
        /// </summary>
        private readonly int C_BOTTOMBAR_ITEMS = 7;

        /// <summary>
        /// Hands out the live array rather than a copy, so a caller that writes to it changes the
        /// bar without any redraw.
        /// </summary>
        public EBlockType[] BackpackItems { get { return barItems; } }
        /// <summary>
        /// Stays at 0, the int default, until SelectItem clamps a value into it.
        /// </summary>
        public int SelectedIndex { get; private set; }
        public EBlockType SelectedItemType { get { return barItems[SelectedIndex]; } }

        /// <summary>
        /// Reaches the managers through the controller and its cross menu, so both must already
        /// exist when this component wakes.
        /// </summary>
        private void Awake()
        {
            CAssert.AutoCheck(this);

            inGameController = CInGameController.Instance;
            inGameManager = inGameController.inGameManager;
            playerManager = inGameController.playerManager;

            inventoryManager = inGameController.crossMenu.GetBlockManager();
            craftingManager = inGameController.crossMenu.GetCraftManager();
            fusionManager = inGameController.crossMenu.GetFusionManager();

            barItems = new EBlockType[C_BOTTOMBAR_ITEMS];
            sourceSearchRadius = CConfigPlayer.C_CRAFT_SOURCE_RANGE;
        }

        /// <summary>
        /// Keeps the current SelectedIndex, so a first call selects slot 0.
        /// </summary>
        public void Init(IList<EBlockType> pBackpackItems)
        {
            Init(pBackpackItems, SelectedIndex);
        }

        /// <summary>
        /// Fills slots by position, so entry i of pBackpackItems goes to slot i, and a None entry
        /// leaves that slot unchanged. A type is placed only if the inventory holds it; it is then
        /// flagged as on the bar, which hides it from the inventory grid. Types the inventory lacks
        /// are logged and skipped. The full redraw runs before selection because SelectItem redraws
        /// only the old and new slots.
        /// </summary>
        public void Init(IList<EBlockType> pBackpackItems, int pSelectedIndex)
        {
            for (int i = 0; i < pBackpackItems.Count; i++)
            {
                EBlockType blockType = pBackpackItems[i];
                if (blockType == EBlockType.None)
                {
                    continue;
                }

                if (inventoryManager.IsInInventory(blockType))
                {
                    barItems[i] = blockType;
                    inventoryManager.SetItemState(blockType, true);
                }
                else
                {
                    CDebug.LogError(blockType + " je v spodnom panelu (BackpackItems), ale nie je v inventari (inventoryItems)", this);
                }
            }

            ReloadGUI();
            SelectItem(pSelectedIndex);
        }

        /// <summary>
        /// Redraws every slot; in survival mode this also empties any slot whose type has run out.
        /// </summary>
        public void ReloadGUI()
        {
            for (int i = 0; i < C_BOTTOMBAR_ITEMS; i++)
            {
                LoadGuiItem(i);
            }
        }

        /// <summary>
        /// Redraws only the first slot holding pItemType, and does nothing when the type is not on
        /// the bar.
        /// </summary>
        public void LoadGuiItem(EBlockType pItemType)
        {
            for (int i = 0; i < C_BOTTOMBAR_ITEMS; i++)
            {
                if (barItems[i] == pItemType)
                {
                    LoadGuiItem(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Sets the icon, counter and opacity for one slot, then its frame, and a hidden slot gets
        /// alpha 0 rather than a disabled image. Example in survival mode: a type with amount 5
        /// shows its sprite and the text 5. At amount 0 the slot is set to None and hidden.
        /// </summary>
        private void LoadGuiItem(int pItemIndex)
        {
            EBlockType blockType = barItems[pItemIndex];
            // Color is a struct, so the alpha is changed on a local copy and written back after
            // the branches.
            Color imageColor = barItemImages[pItemIndex].color;

            if (blockType == EBlockType.None)
            {
                barItemImages[pItemIndex].sprite = null;
                barItemCounters[pItemIndex].text = string.Empty;

                imageColor.a = 0f;

            }
            else
            {
                // Outside survival mode the bar shows icons without counts and never empties
                // slots.
                if (CInGameController.Instance.gameMode != CCraftingDead.EGameMode.SurvivalMode)
                {
                    barItemImages[pItemIndex].sprite = CConfigBlocks.GetBlockSprite(blockType);
                    barItemCounters[pItemIndex].text = string.Empty;
                    imageColor.a = 1f;
                }
                else
                {
                    int amount = inventoryManager.GetItemAmount(blockType);
                    if (amount == 0)
                    {
                        barItems[pItemIndex] = EBlockType.None;
                        barItemImages[pItemIndex].sprite = null;
                        barItemCounters[pItemIndex].text = string.Empty;
                        imageColor.a = 0f;
                    }
                    else
                    {
                        barItemImages[pItemIndex].sprite = CConfigBlocks.GetBlockSprite(blockType);
                        barItemCounters[pItemIndex].text = amount.ToString();
                        imageColor.a = 1f;
                    }
                }
            }

            barItemImages[pItemIndex].color = imageColor;
            barItemFrames[pItemIndex].sprite = pItemIndex != SelectedIndex ? defaultBarItemImage : selectedBarItemImage;
        }

        /// <summary>
        /// The redraw can empty the slot, so the player may be handed None here, which keeps the
        /// held item in step with the bar.
        /// </summary>
        public void ReloadSelectedGuiItem()
        {
            LoadGuiItem(SelectedIndex);
            playerManager.SelectItem(SelectedItemType);
        }

        public void ItemClick(int pIndex)
        {
            SelectItem(pIndex);
        }

        /// <summary>
        /// Uses the menu name the in-game manager reports to open or close the cross menu; a click
        /// from any other menu is ignored.
        /// </summary>
        public void ItemInventoryClick()
        {
            switch (inGameManager.GetActualMenu())
            {
                case "InGameMenu":
                    OpenCrossMenu();
                    break;
                case "CrossMenu":
                    CloseCrossMenu();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Recomputes the near-crafting-table and near-furnace flags before the menu opens, so the
        /// crafting and fusion managers see the player's current surroundings; the fusion manager
        /// reuses the furnace result.
        /// </summary>
        private void OpenCrossMenu()
        {
            craftingManager.IsNearCraftingTable = playerManager.IsBlockTypeNear(EBlockType.CraftingTable, sourceSearchRadius);
            craftingManager.IsNearFurnace = playerManager.IsBlockTypeNear(EBlockType.Furnace, sourceSearchRadius);
            fusionManager.IsNearFurnace = craftingManager.IsNearFurnace;

            inGameController.handPicker.OnHandMove(0);
            inGameController.crossMenu.ToggleMenu();

            new AndroidJavaClass("com.crazy.craft.Ads").CallStatic("showInterstitial", "intersBag");
        }

        private void CloseCrossMenu()
        {
            inGameController.crossMenu.ToggleMenu();
        }

        /// <summary>
        /// Ignored while the chest menu is open. The index is clamped to the number of frame
        /// images, so with seven images -1 selects slot 0 and 99 selects slot 6.
        /// </summary>
        public void SelectItem(int pIndex)
        {
            if (inGameController.inGameManager.IsInChestMenu)
            {
                return;
            }

            int previousIndex = SelectedIndex;
            SelectedIndex = Mathf.Clamp(pIndex, 0, barItemImages.Length - 1);

            EBlockType backpackItemType = barItems[SelectedIndex];

            // Pokud je vybrany lib do ruky a k tomu zaroven inventar, musi se reloadnout jiny objekt v inventari.
            if (backpackItemType != EBlockType.None && inGameController.crossMenu.IsInventoryOpen)
            {
                // Item uz neni v bottomBar.
                inventoryManager.SetItemState(barItems[SelectedIndex], false);
                // aa zobrazi se v inventari.
                inventoryManager.AddPrefab(barItems[SelectedIndex], false);
                inventoryManager.ReloadGUI();
                // The slot is cleared only after the inventory has taken the type back.
                // SelectedItemType below is then None, so selecting a filled slot while the
                // inventory is open leaves the player holding nothing.
                barItems[SelectedIndex] = EBlockType.None;
            }

            // GUI.

            playerManager.SelectItem(SelectedItemType);
            
            // Both slots are redrawn so the selected frame moves; if the old and new index are the
            // same, that slot is drawn twice.
            LoadGuiItem(previousIndex);
            LoadGuiItem(SelectedIndex);
        }

        /// <summary>
        /// Puts pType into the lowest empty slot, unless the type is already anywhere on the bar or
        /// no slot is free. Example: with [Stone, None, Wood, None, ...], Sand goes to slot 1. The
        /// method changes neither the type's inBottomBar flag nor the slot's image.
        /// </summary>
        public void AddToPanelOnFreePlace(EBlockType pType)
        {
            int freePlace = -1;
            for (var i = 0; i < barItems.Length; i++)
            {
                EBlockType backpackPiece = barItems[i];

                if (pType == backpackPiece)
                {
                    return;
                }
                else if (backpackPiece == EBlockType.None && freePlace == -1)
                {
                    freePlace = i;
                }
            }

            if (freePlace == -1)
            {
                return;
            }

            barItems[freePlace] = pType;
        }

        /// <summary>
        /// Overwrites the selected slot unless pType already sits in some slot, the selected one
        /// included. The replaced type's flag is not touched here, because SwitchItems in the
        /// inventory manager resets it before making this call.
        /// </summary>
        public void SetItemOnSelectedPlace(EBlockType pType)
        {
            foreach (EBlockType item in barItems)
            {
                if (pType == item)
                {
                    return;
                }
            }
            
            barItems[SelectedIndex] = pType;
            ReloadSelectedGuiItem();
        }

        /// <summary>
        /// Reached from AddItem after the count has changed; a type that is not on the bar needs no
        /// redraw.
        /// </summary>
        public void OnAddedPiece(EBlockType pType)
        {
            if (Array.IndexOf(barItems, pType) == -1)
            {
                return;
            }

            LoadGuiItem(pType);
        }

        /// <summary>
        /// Once the count reaches 0, the player's held item is set to None, whichever slot holds
        /// the type; the redraw then empties that slot in survival mode.
        /// </summary>
        public void OnRemovedPiece(EBlockType pType)
        {
            if (Array.IndexOf(barItems, pType) == -1)
            {
                return;
            }

            if(inventoryManager.GetItemAmount(pType) == 0)
            {
                playerManager.SelectItem(EBlockType.None);
            }

            LoadGuiItem(pType);
        }

        /// <summary>
        /// Blanks every slot's sprite and counter text without changing barItems. It then selects
        /// slot 0, and SelectItem rebuilds slot 0 and the previously selected slot from barItems.
        /// </summary>
        public void RemoveAllItems()
        {
            for (int i = 0; i < C_BOTTOMBAR_ITEMS; i++)
            {
                barItemImages[i].sprite = null;
                barItemCounters[i].text = string.Empty;
            }

            SelectItem(0);
        }

        /// <summary>
        /// Takes pType off the bar: its flag is cleared, the inventory creates an equipped menu
        /// object for it if none exists, and the slot becomes empty. Returns true only when a slot
        /// held pType; CInventoryManager.EquipItem then skips its own menu update.
        /// </summary>
        public bool EquipItem(EBlockType pType)
        {
            int count = barItems.Length;
            for (int i = 0; i < count; i++)
            {
                if (barItems[i] == pType)
                {
                    // Item uz neni v bottomBar.
                    inventoryManager.SetItemState(barItems[i], false);
                    // aa zobrazi se v inventari.
                    inventoryManager.AddPrefab(barItems[i], true);

                    barItems[i] = EBlockType.None;

                    if(SelectedIndex == i)
                    {
                        playerManager.SelectItem(EBlockType.None);
                    }

                    LoadGuiItem(i);

                    return true;
                }
            }

            return false;
        }
    }
}
