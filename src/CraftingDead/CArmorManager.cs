/*
 * Builds and runs the armor tab of the cross menu. Armor items come from the inventory manager:
 * equipped ones are placed into the playerArmor body slots, and the rest become instantiated
 * prefabs in a scrolling grid. Init must run before the grid lists are used. SetSize computes the
 * column count, and ReloadGUI does nothing until it has run. Clicking any item calls SelectedItem,
 * which moves the highlight and equips, unequips or swaps through SetGuiSelectedItem, then
 * RecalculateArmor sums the worn pieces into the armor text and the player manager.
 * needToReloadGUI marks when the grid layout must be rebuilt.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;
using CConfigArmor = CraftingDead.CConfigArmor;

namespace CraftingDead {
    public class CArmorManager : MonoBehaviour {
        [SerializeField]
        [Tooltip("Reference na objekt inventare")]
        private CInventoryManager blockManager;

        [Tooltip("Prefab polozky do armor inventare")]
        [SerializeField]
        protected GameObject armorItemPrefab;

        [Tooltip("Mezera mezi jednotlivymi polozkami v armor inventari")]
        [SerializeField]
        private float inventoryItemSpace = 75F;

        [Tooltip("Sirka mezery mezi pravou stranou armor menu a posledni polozkou v rade")]
        [SerializeField]
        private float endPosX = 10F;

        [Tooltip("Obrazek ramecku polozky, ktera neni vybrana")]
        [SerializeField]
        protected Sprite defaultFrame;

        [Tooltip("Obrazek ramecku polozky, ktera je vybrana")]
        [SerializeField]
        protected Sprite selectedFrame;

        [Tooltip("Misto, kam se budou polozky armor vkladat")]
        [SerializeField]
        private RectTransform itemsTableTransform;

        [Tooltip("Reference na brneni hrace")]
        [SerializeField]
        private CArmorItemComponent[] playerArmor;

        [Tooltip("Reference na scrollbar")]
        [SerializeField]
        private Scrollbar scrollbar;

        [Tooltip("Reference na text zbroje")]
        [SerializeField]
        private Text armorText;

        [Tooltip("Reference na 3D model hrace")]
        [SerializeField]
        private GameObject playerModel;

        /// <summary>
        /// Starts true so the first ReloadGUI after SetSize lays out the grid.
        /// </summary>
        private bool needToReloadGUI = true;
        /// <summary>
        /// Set only by SetSize. Until then columns is zero, and the modulo in ReloadGUI would
        /// divide by zero.
        /// </summary>
        private bool wasWindowSet;
        private int columns;

        /// <summary>
        /// Grid entries only; the worn body slots live in playerArmor.
        /// </summary>
        private List<CArmorItemComponent> armorItems;
        /// <summary>
        /// The last clicked item, whose frame shows the selected sprite. Null after an item is
        /// equipped from the grid.
        /// </summary>
        private CArmorItemComponent selectedItem;

        #region PROTECTED

        #region UNITY

        private void Awake() {
            CAssert.AutoCheck(this);
        }

        #endregion
        #endregion

        #region PUBLIC

        /// <summary>
        /// The list is created only once, and LoadItemsPrefabs skips types already in the grid, so
        /// calling Init again adds no duplicates.
        /// </summary>
        public void Init() {
            if (this.armorItems == null) {
                this.armorItems = new List<CArmorItemComponent>();
            }

            this.LoadItemsPrefabs(this.blockManager.GetItemsByCategory(EBlockCategory.Armor, false));
        }

        /// <summary>
        /// Waits one frame before reading the table rect, so its width comes from the current
        /// layout.
        /// </summary>
        public IEnumerator SetSize() {
            yield return null;
            float width = this.itemsTableTransform.rect.width - this.endPosX;
            float itemSize = ((RectTransform) this.armorItemPrefab.transform).sizeDelta.x;

            // One column is taken off the number that fits. For example, 400 width minus 10 end
            // gap, with an 80 wide item, gives 3 columns.
            this.columns = (int) (width / itemSize) - 1;
            // From here ReloadGUI may lay out the grid.
            this.wasWindowSet = true;
        }

        /// <summary>
        /// Runs each time the armor tab is shown. It rebuilds the grid if marked, refreshes the
        /// armor total and hides the bottom bar, which OnDisable shows again.
        /// </summary>
        private void OnEnable() {
            // Update inventory
            this.ReloadGUI();
            this.RecalculateArmor();

            CInGameController.Instance.bottomBar.gameObject.SetActive(false);
        }

        private void OnDisable() {
            // The bar is restored only when a controller singleton still exists.
            if (!CSingleton<CInGameController>.IsNull) {
                CInGameController.Instance.bottomBar.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// If the type is already shown in a slot or in the grid with a positive inventory amount,
        /// only its amount text is updated. Otherwise a new grid entry is created. For example,
        /// picking up a second helmet that is already worn changes the slot text to "2" and adds
        /// nothing to the grid.
        /// </summary>
        public void AddItem(EBlockType pArmor) {
            if (this.CheckEquipedItems(pArmor) || this.CheckNonEquipedItems(pArmor)) {
                return;
            }

            this.LoadItemPrefab(pArmor);
            this.needToReloadGUI = true;
        }

        /// <summary>
        /// The same checks return early while the inventory still holds a positive amount and only
        /// update the text. When the amount reaches zero, or the type is not shown at all, every
        /// grid entry of that type is destroyed.
        /// </summary>
        public void RemoveItem(EBlockType pArmor) {
            if (this.CheckEquipedItems(pArmor) || this.CheckNonEquipedItems(pArmor)) {
                return;
            }

            this.UnloadItemPrefab(pArmor);
            // A worn piece that is used up leaves its body slot and its protection too.
            foreach (CArmorItemComponent slot in this.playerArmor) {
                if (slot.Type == pArmor) {
                    slot.Reset();
                    // Recalculated for each matching slot, so the shown total drops as soon as the
                    // worn piece is cleared.
                    this.RecalculateArmor();
                }
            }
            this.needToReloadGUI = true;
        }

        /// <summary>
        /// Returns true only when a slot holds the type and the inventory amount is above zero,
        /// after writing that amount into the slot. The first match decides the result.
        /// </summary>
        private bool CheckEquipedItems(EBlockType pArmor) {
            int length = this.playerArmor.Length;

            for (int i = 0; i < length; i++) {
                if (this.playerArmor[i].Type == pArmor) {
                    int itemAmount = this.blockManager.GetItemAmount(pArmor);

                    if (itemAmount <= 0) {
                        return false;
                    }

                    this.playerArmor[i].ChangeAmountText(itemAmount);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same rule as CheckEquipedItems, applied to the grid entries.
        /// </summary>
        private bool CheckNonEquipedItems(EBlockType pArmor) {
            int length = this.armorItems.Count;

            for (int i = 0; i < length; i++) {
                if (this.armorItems[i].Type == pArmor) {
                    int itemAmount = this.blockManager.GetItemAmount(pArmor);

                    if (itemAmount <= 0) {
                        return false;
                    }

                    this.armorItems[i].ChangeAmountText(itemAmount);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Equipped items that have an armor category go straight into the slot indexed by their
        /// EArmorType value. That slot order must match SwitchItems, which maps Helmet, Vest, Pants
        /// and Boots to 0 to 3. Every other item is queued and then instantiated into the grid.
        /// </summary>
        protected void LoadItemsPrefabs(List<KeyValuePair<EBlockType, SInventoryItem>> pItems) {
            int length = pItems.Count;
            List<EBlockType> blocksToLoad = new List<EBlockType>();

            for (int i = 0; i < length; i++) {
                KeyValuePair<EBlockType, SInventoryItem> item = pItems[i];

                // Only grid entries are checked here; body slots are filled again through Init.
                if (this.armorItems.Any(x => x.Type == item.Key)) {
                    continue;
                }

                SInventoryItem invItem = item.Value;
                CConfigArmor.EArmorType armorType;

                if (invItem.isEquipped && CConfigArmor.armorCategory.TryGetValue(item.Key, out armorType)) {
                    this.playerArmor[(int) armorType].Init(this, item.Key, this.blockManager.GetItemAmount(item.Key));
                }
                else {
                    blocksToLoad.Add(item.Key);
                }
            }

            length = blocksToLoad.Count;

            for (int i = 0; i < length; i++) {
                this.LoadItemPrefab(blocksToLoad[i]);
            }
        }

        /// <summary>
        /// The entry starts inactive; ReloadGUI later positions it and activates it.
        /// </summary>
        private void LoadItemPrefab(EBlockType pItemType) {
            GameObject itemGO = Instantiate(this.armorItemPrefab, this.itemsTableTransform);
            itemGO.name = "ItemA" + pItemType;
            itemGO.SetActive(false);

            int itemAmount = this.blockManager.GetItemAmount(pItemType);
            CArmorItemComponent armorItem = itemGO.GetComponent<CArmorItemComponent>();
            armorItem.Init(this, pItemType, itemAmount);
            this.armorItems.Add(armorItem);
        }

        /// <summary>
        /// Walks backwards so removing entries does not shift indices that are still to be visited.
        /// Every entry of the given type is destroyed. List.Remove finds its entry through the
        /// overridden Equals, that is, by Type.
        /// </summary>
        private void UnloadItemPrefab(EBlockType pItemType) {
            int length = this.armorItems.Count;

            for (int i = length - 1; i >= 0; i--) {
                CArmorItemComponent armorItem = this.armorItems[i];

                if (armorItem.Type == pItemType) {
                    Destroy(armorItem.gameObject);
                    this.armorItems.Remove(armorItem);
                }
            }
        }

        /// <summary>
        /// Sends an analytics event, moves the selected frame from the previous item to this one,
        /// then lets SwitchItems act on the matching body slot.
        /// </summary>
        public virtual void SelectedItem(CArmorItemComponent pInventoryItem) {
            CSingleton<CCraftingDead>.Instance.ga.SendLogEvent(
                new EventHitBuilder().SetEventCategory("Game")
                                     .SetEventAction("Player Used Armor")
                                     .SetEventLabel(pInventoryItem.Type.ToString())
                                     .SetEventValue(0)
            );

            if (this.selectedItem != null) {
                this.HighlightItem(this.selectedItem, this.defaultFrame);
            }

            this.selectedItem = pInventoryItem;
            this.HighlightItem(this.selectedItem, this.selectedFrame);
            this.SwitchItems(pInventoryItem);
        }

        private void HighlightItem(CArmorItemComponent pItem, Sprite pFrameSprite) {
            pItem.SetFrameImage(pFrameSprite);
        }

        /// <summary>
        /// Types without an entry in armorCategory do nothing, so they can be selected but never
        /// worn.
        /// </summary>
        private void SwitchItems(CArmorItemComponent pSelectedItem) {
            CConfigArmor.EArmorType armorType;

            if (CConfigArmor.armorCategory.TryGetValue(pSelectedItem.Type, out armorType)) {
                switch (armorType) {
                    case CConfigArmor.EArmorType.Helmet:
                        this.SetGuiSelectedItem(this.playerArmor[0]);
                        break;

                    case CConfigArmor.EArmorType.Vest:
                        this.SetGuiSelectedItem(this.playerArmor[1]);
                        break;

                    case CConfigArmor.EArmorType.Pants:
                        this.SetGuiSelectedItem(this.playerArmor[2]);
                        break;

                    case CConfigArmor.EArmorType.Boots:
                        this.SetGuiSelectedItem(this.playerArmor[3]);
                        break;
                }
            }
        }

        /// <summary>
        /// An empty slot with a grid item selected equips that item. A filled slot selected through
        /// itself unequips it back to the grid. A filled slot with a grid item selected swaps the
        /// two types and their amounts. Selecting an empty slot through itself returns early, after
        /// marking the grid for reload but before recalculating.
        /// </summary>
        public void SetGuiSelectedItem(CArmorItemComponent pEquipedArmorItem) {
            this.needToReloadGUI = true;

            // Read before any change, while selectedItem still holds its type.
            int selectedAmmount = this.blockManager.GetItemAmount(this.selectedItem.Type);

            if (pEquipedArmorItem.Type == EBlockType.None) {
                if (this.selectedItem.IsEquiped) {
                    return;
                }

                pEquipedArmorItem.Init(this, this.selectedItem.Type, selectedAmmount);
                this.blockManager.EquipItem(this.selectedItem.Type, true);
                this.UnloadItemPrefab(this.selectedItem.Type);
                // Destroy takes effect only at the end of the frame, so hiding removes the old
                // entry from view at once.
                this.selectedItem.Hide();

                // Cleared because the grid entry it pointed to has just been destroyed.
                this.selectedItem = null;
            }
            else {
                if (this.selectedItem.IsEquiped) {
                    this.blockManager.EquipItem(this.selectedItem.Type, false);
                    this.LoadItemPrefab(this.selectedItem.Type);

                    // Reset comes last because the two calls above read selectedItem.Type, and the
                    // selected item here is this slot itself.
                    pEquipedArmorItem.Reset();
                }
                else {
                    // The worn type and amount are saved before Init overwrites the slot, so the
                    // grid entry can take them.
                    EBlockType equipedType = pEquipedArmorItem.Type;
                    int equipedAmmount = this.blockManager.GetItemAmount(pEquipedArmorItem.Type);

                    this.blockManager.EquipItem(pEquipedArmorItem.Type, false);
                    this.blockManager.EquipItem(this.selectedItem.Type, true);

                    pEquipedArmorItem.Init(this, this.selectedItem.Type, selectedAmmount);
                    this.selectedItem.Init(this, equipedType, equipedAmmount);
                }
            }

            // The pulse flag is raised so the armor indicator pulses when the cross menu closes.
            this.RecalculateArmor(true);
            this.ReloadGUI();
        }

        /// <summary>
        /// Adds up the armorPower value of each slot's type. A type missing from the table adds 0
        /// because TryGetValue leaves power at its default. For example, slots worth 10 and 25 with
        /// two empty slots give a total of 35 and the text "&lt;translated label&gt;35 %".
        /// </summary>
        private void RecalculateArmor(bool pPulse = false) {
            int length = this.playerArmor.Length;
            int power;
            int armorPower = 0;

            for (int i = 0; i < length; i++) {
                EBlockType eBlockType = this.playerArmor[i].Type;

                CConfigArmor.armorPower.TryGetValue(eBlockType, out power);

                armorPower += power;
            }

            string armorString = CSingleton<CTranslation>.Instance.GetText("CrossMenu.Armor.Armor");
            this.armorText.text = string.Concat(armorString, armorPower, " %");

            CInGameController.Instance.playerManager.UpdateArmor(armorPower);

            // Picked up and cleared by CCrossMenuManager.OnDisable.
            CInGameController.Instance.crossMenu.DoPulseArmor = pPulse;
        }

        /// <summary>
        /// Lays out the grid row by row. With 3 columns and a spacing of 75, item 4 gets column 1
        /// and row 1, so it is placed at (75, -75).
        /// </summary>
        public void ReloadGUI(bool pReloadAnyway = false) {
            if (!this.wasWindowSet) {
                return;
            }

            if (!this.needToReloadGUI && !pReloadAnyway) {
                return;
            }

            int row = -1;
            int inventoryItemsCount = this.armorItems.Count;

            for (int i = 0; i < inventoryItemsCount; i++) {
                CArmorItemComponent inventoryItem = this.armorItems[i];

                int columnOrder = i % this.columns;

                if (columnOrder == 0) {
                    // Row starts at -1, so the first item moves it to row 0.
                    row++;
                }

                GameObject itemGO = inventoryItem.gameObject;
                itemGO.transform.SetParent(this.itemsTableTransform);
                itemGO.transform.localScale = CVector3.one;
                itemGO.transform.localPosition = new Vector2(
                    this.inventoryItemSpace * columnOrder, this.inventoryItemSpace * -row
                );
                itemGO.SetActive(true);
            }

            Vector3 newSize = this.itemsTableTransform.sizeDelta;
            // The row count is divided as a float, so a partial row adds a fraction of the 74 px
            // row height. For example, 7 items in 3 columns give (2.33 + 1) × 74 ≈ 246.7. The
            // parent's rect.y is the offset of its lower edge from the pivot, zero or negative,
            // and 25 more is added.
            newSize.y = ((float) this.armorItems.Count / this.columns + 1) * 74 +
                        ((RectTransform) this.itemsTableTransform.parent).rect.y + 25;

            this.itemsTableTransform.sizeDelta = newSize;

            this.needToReloadGUI = false;
        }

        #endregion
    }
}
