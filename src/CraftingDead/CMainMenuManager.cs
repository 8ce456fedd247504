using UnityEngine;
using SolvoTix;

namespace CraftingDead
{
    /// <summary>
    /// Trida spravuje hlavni menu hry
    /// </summary>
    public class CMainMenuManager : CMenuManager
    {
        /// <summary>
        /// Reference na vsechny menu
        /// </summary>
        [SerializeField, Tooltip("Povinne. Reference na vsechny menu")]
        private CAddMenuComponent[] menus;
        /// <summary>
        /// Reference na casovac rate menu
        /// </summary>
        [SerializeField, Tooltip("Povinne. Reference na casovac rate menu")]
        public CRateController rateController;

        private CAudioHandle audioHandle;

        #region Unity methods
        /// <summary>
        /// Automaticka metoda Unity, kontroluje referece
        /// </summary>
        void Awake()
        {
            System.GC.Collect();

            //kontrola referenci
#if CHECK_ASSIGNED
            CAssert.AutoCheck(this, EObjectsToCheck.All, EPublicFieldsSettings.All);
#endif

            foreach (var M in menus)
            {
                this.AddMenu(M);
            }

            SetGoogleAnalytics(CSingleton<CCraftingDead>.Instance.ga.SendScreenHit);
            CSingleton<CCraftingDead>.Instance.adController.StopDisplayingAds();

            rateController.MaxMenuShow = 7;
            rateController.RateMenuTime = 28800; //pocet sekund v 8 hodinach

            rateController.IsPaused = CScriptableSingleton<CConfigDebug>.Instance.noShowRateMenu;

            audioHandle = new CAudioHandle(gameObject);
        }

        void OnApplicationPause(bool pPaused) {
            rateController.StartTimer(pPaused);
        }

        /// <summary>
        /// Automaticka metoda Unity, kontroluje input uzivatele.
        /// </summary>
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                //pokud nejsou zadne menu, vypneme hru
                if (this.GetActualMenu() == string.Empty)
                {
                    new AndroidJavaClass("com.crazy.craft.Ads").CallStatic("exitGame");
                }
                else
                {
                    this.CloseActualMenu();
                }
            }
        }
        #endregion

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

        void PlayButtonSound()
        {
            if (audioHandle != null) {
                audioHandle.PlaySound(EOthersSound.ButtonClick);
            }
        }

        public void ExitApp() {
            new AndroidJavaClass("com.crazy.craft.Ads").CallStatic("exitGame");
        }
    }
}
