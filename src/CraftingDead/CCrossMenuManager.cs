/*
 * Hosts the tabbed cross menu. CBookmarks selects tabs by index: 0 armor, 1 craft, 2 blocks and 3
 * fusion. The menu opens and closes through the in-game manager under the name "CrossMenu". Init
 * caches the controller references that Open, Close, ToggleMenu and IsInventoryOpen rely on.
 * CacheMenu activates the menu once, initialises each tab manager and visits every tab so their
 * size coroutines run, then hides the menu again. DoPulseArmor is raised by the armor manager and
 * consumed on close to pulse the armor indicator.
 */
using System.Collections;
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead {
    public class CCrossMenuManager : CMonoBehaviour {
        [Tooltip("Recttransform korenoveho rodice")]
        [SerializeField]
        private RectTransform hudRectTransform;

        [Tooltip("CanvasScaler korenoveho rodice")]
        [SerializeField]
        private CanvasScaler hudCanvasScaler;

        [Tooltip("GUI jednotlivych tabu")]
        [SerializeField]
        private GameObject[] tabsObject;

        [Tooltip("Manazer skript block tabu")]
        [SerializeField]
        public CInventoryManager inventoryManager;

        [Tooltip("Manazer skript craft tabu")]
        [SerializeField]
        private CCraftingManager craftingManager;

        [Tooltip("Manazer skript armor tabu")]
        [SerializeField]
        private CArmorManager armorManager;

        [Tooltip("Manazer skript fusion tabu")]
        [SerializeField]
        private CFusionManager fusionManager;

        [Tooltip("Manazer tabu")]
        [SerializeField]
        private CBookmarks tabsManager;

        private CInGameManager inGameManager;
        private CInGameController inGameController;

        public bool DoPulseArmor = false;

        /// <summary>
        /// True only while the cross menu is the current menu and the blocks tab is active.
        /// </summary>
        public bool IsInventoryOpen {
            get { return this.inGameManager.GetActualMenu() == "CrossMenu" && this.tabsManager.activeBookmark == 2; }
        }

        #region UNITY

        /// <summary>
        /// Widens every tab by however much the HUD is wider than the canvas reference width, then
        /// starts on the blocks tab. For example, a 2220 wide HUD with a 1920 reference makes each
        /// tab 300 wider.
        /// </summary>
        private void Awake() {
            CAssert.AutoCheck(this);

            float extraWidth;

            extraWidth = this.hudRectTransform.sizeDelta.x - this.hudCanvasScaler.referenceResolution.x;

            for (int i = 0; i < this.tabsObject.Length; i++) {
                RectTransform rectTransform = (RectTransform) this.tabsObject[i].transform;

                // Width
                rectTransform.sizeDelta = new Vector2(
                    rectTransform.sizeDelta.x + extraWidth, rectTransform.sizeDelta.y
                );
            }

            this.tabsManager.SetBookmark(2);
        }

        /// <summary>
        /// A full garbage collection is forced each time the menu opens and each time it closes.
        /// </summary>
        private void OnEnable() {
            System.GC.Collect();
        }

        private void OnDisable() {
            System.GC.Collect();

            if (this.DoPulseArmor) {
                // Cleared before pulsing so a later close does not repeat the pulse.
                this.DoPulseArmor = false;
                this.inGameController.handPicker.InfoPlayerManager.PulseArmor();
            }
        }

        #endregion UNITY

        #region PUBLIC
        /// <summary>
        /// Each click handler switches only when its tab is not already active.
        /// </summary>
        public void ArmorClick() {
            if (this.tabsManager.activeBookmark != 0) {
                this.tabsManager.SetBookmark(0);
            }
        }

        public void CraftClick() {
            if (this.tabsManager.activeBookmark != 1) {
                this.tabsManager.SetBookmark(1);
            }
        }

        public void BlockClick() {
            if (this.tabsManager.activeBookmark != 2) {
                this.tabsManager.SetBookmark(2);
            }
        }

        public void FusionClick() {
            if (this.tabsManager.activeBookmark != 3) {
                this.tabsManager.SetBookmark(3);
            }
        }

        public CArmorManager GetArmorManager() {
            return this.armorManager;
        }

        public CCraftingManager GetCraftManager() {
            return this.craftingManager;
        }

        public CInventoryManager GetBlockManager() {
            return this.inventoryManager;
        }

        public CFusionManager GetFusionManager() {
            return this.fusionManager;
        }

        public void ButtonBackToGameAction() {
            this.Close();
        }

        public void Init() {
            this.inGameController = CSingleton<CInGameController>.Instance;
            this.inGameManager = this.inGameController.inGameManager;
        }

        /// <summary>
        /// Init on the armor manager must come before its SetSize. The armor tab is made active
        /// before SetSize runs so the tab's table has a layout to measure. The blocks tab is
        /// visited last, so it remains the active tab when the menu is hidden.
        /// </summary>
        public IEnumerator CacheMenu() {
            // without yield return, main menu will glitch when opening crossmenu first time
            this.gameObject.SetActive(true);

            // Init armour
            this.armorManager.Init();
            this.tabsManager.SetBookmark(0);
            yield return this.StartCoroutine(this.armorManager.SetSize());

            // Init crafting
            this.craftingManager.Init();
            this.tabsManager.SetBookmark(1);

            // Init fusion
            this.fusionManager.Init();
            this.tabsManager.SetBookmark(3);

            // Init blocks
            this.tabsManager.SetBookmark(2);
            yield return this.StartCoroutine(this.inventoryManager.inventoryMenuScript.SetSize());

            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Passes true to SetPauseMovement when closing the menu and false when opening it.
        /// </summary>
        public void ToggleMenu() {
            if (this.inGameManager.GetActualMenu() == "CrossMenu") {
                this.inGameManager.CloseActualMenu(true);
                CSingleton<CInGameController>.Instance.SetPauseMovement(true);
            }
            else {
                this.inGameManager.ShowMenu("CrossMenu", false);
                CSingleton<CInGameController>.Instance.SetPauseMovement(false);
            }
        }

        /// <summary>
        /// Unlike ToggleMenu, opening this way leaves the movement pause state alone.
        /// </summary>
        public void Open() {
            if (this.inGameManager.GetActualMenu() != "CrossMenu") {
                this.inGameManager.ShowMenu("CrossMenu", false);
            }
        }

        /// <summary>
        /// Flips the pause state with TogglePauseMovement instead of setting it, and does nothing
        /// unless the cross menu is current.
        /// </summary>
        public void Close() {
            if (this.inGameManager.GetActualMenu() == "CrossMenu") {
                this.inGameController.TogglePauseMovement();
                this.inGameManager.CloseActualMenu(true);
            }
        }

        #endregion PUBLIC
    }
}
