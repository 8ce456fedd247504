/*
 * Manages the in-game menus and HUD on top of CMenuManager. Awake registers every menu from the
 * inspector, hooks menu showing to the game controller's SetPause and screen hits to analytics,
 * opens InGameMenu and configures the rate timer. The IsIn... properties compare the current menu
 * name with fixed strings, and the ShowMenu and CloseActualMenu overrides add a click sound. When
 * EnableRateMenu is on, pausing or resuming the app restarts the rate timer, which keeps
 * postponing itself by 5 seconds until InGameMenu is the showing menu.
 */
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
    /// <summary>
    /// Spravovani menu a HUDu ve hre.
    /// </summary>
    public class CInGameManager : CMenuManager
    {
        /// <summary>
        /// Reference na vsetky menu.
        /// </summary>
        [Tooltip("Povinne. Reference na vsetky menu.")]
        [SerializeField]
        private CAddMenuComponent[] menus;
        /// <summary>
        /// HUD objekty v hre.
        /// </summary>
        [Tooltip("HUD objekty v hre.")]
        [SerializeField]
        private RectTransform[] uiRectTransforms;
        /// <summary>
        /// Reference na casovac rate menu
        /// </summary>
        [Tooltip("Povinne. Reference na casovac rate menu")]
        [SerializeField]
        public CRateController rateController;

        [HideInInspector]
        public bool appPaused = false;

        private CAudioHandle audioHandle;

        /// <summary>
        /// Je aktualne zobrazeno menu kriziku?
        /// </summary>
        public bool IsInCrossMenu
        {
            get { return GetActualMenu() == "CrossMenu"; }
        }

        /// <summary>
        /// Je aktualne zobrazeno menu smrti?
        /// </summary>
        public bool IsInDeathMenu
        {
            get { return GetActualMenu() == "DeathMenu"; }
        }

        /// <summary>
        /// Je aktualne zobrazeno menu truhlice?
        /// </summary>
        public bool IsInChestMenu
        {
            get { return GetActualMenu() == "ChestMenu"; }
        }

        /// <summary>
        /// Je aktualne zobrazeno refferal menu?
        /// </summary>
        public bool IsInPromoMenu
        {
            get { return GetActualMenu() == "PromoMenu"; }
        }

        /// <summary>
        /// Je aktualne zobrazeno menu kteremu nemuze byt vyvolan pause menu?
        /// </summary>
        public bool IsInNotPausedMenu
        {
            // PromoMenu is not part of this set, so only the cross, chest and death menus block
            // the pause menu.
            get { return IsInCrossMenu || IsInChestMenu || IsInDeathMenu; }
        }

        public bool EnableRateMenu { get; set; }

        /// <summary>
        ///     Inicializace
        /// </summary>
        private void Awake()
         {
            CAssert.AutoCheck(this);

            EnableRateMenu = false;

            foreach (CAddMenuComponent menu in menus)
            {
                AddMenu(menu);
            }

            this.SetShowMenuAction(CSingleton<CInGameController>.Instance.SetPause);

            SetGoogleAnalytics(CSingleton<CCraftingDead>.Instance.ga.SendScreenHit);
            ShowMenu("InGameMenu");

            // The debug config can keep the rate timer paused. The next lines cap the rate menu at
            // 7 showings and set its time to 60 * 60 * 8 = 28800, which is eight hours if counted
            // in seconds.
            this.rateController.IsPaused = CScriptableSingleton<CConfigDebug>.Instance.noShowRateMenu;
            this.rateController.MaxMenuShow = 7;
            this.rateController.RateMenuTime = 60 * 60 * 8;

            // audioHandle stays null until this line, and the ShowMenu("InGameMenu") call above
            // already runs the override's PlayButtonSound, which is why that method checks for
            // null.
            audioHandle = new CAudioHandle(gameObject);

        }

        private void Start()
        {
            CSingleton<CCraftingDead>.Instance.ga.SendScreenHit("InGameMenu");

            // The first-start help opens only in survival mode, when the debug config does not
            // suppress it and the game has not yet recorded it as shown; the menu under it is not
            // hidden.
            if (CSingleton<CInGameController>.Instance.gameMode == CCraftingDead.EGameMode.SurvivalMode &&
                !CScriptableSingleton<CConfigDebug>.Instance.noShowHelp &&
                !CSingleton<CCraftingDead>.Instance.firstStartHelpShown)
            {
                this.ShowMenu("FirstStartHelp", false);
            }
        }
        
        private void OnApplicationPause(bool pPaused) {

            if (this.EnableRateMenu) {
                // The pause state is kept so StartRateTimer can pass it on to the rate controller.
                appPaused = pPaused;

                this.StartRateTimer();
            }


        }


        public void StartRateTimer()
        {
            // While any other menu is open, the start is postponed by scheduling this method again
            // after 5 seconds.
            if (this.actualShowingMenu != "InGameMenu")
            {
                this.Timer(StartRateTimer, 5f, true);

                return;
            }

            // The callback given to StartTimer repeats the same check and reschedules the start
            // when another menu is open at that moment.
            this.rateController.StartTimer(appPaused, delegate ()
            {
                if (this.actualShowingMenu != "InGameMenu")
                {
                    this.Timer(StartRateTimer, 5f, true);

                    return;
                }
            });
        }

        public override void ShowMenu(string pNameMenu, bool pHideParentMenu)
        {
            base.ShowMenu(pNameMenu, pHideParentMenu);

            PlayButtonSound();
        }

        public override void CloseActualMenu(bool pOpenParentMenu = true)
        {
            base.CloseActualMenu(pOpenParentMenu);

            PlayButtonSound();
        }

        private void PlayButtonSound()
        {
            if(audioHandle != null)
            {
                audioHandle.PlaySound(EOthersSound.ButtonClick);
            }
        }
    }
}
