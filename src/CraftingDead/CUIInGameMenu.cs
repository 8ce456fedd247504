using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// In-game HUD screen. It opens the pause menu and remembers a visibility state for each HUD
    /// object so the HUD can be hidden and later restored.
    /// </summary>
    public class CUIInGameMenu : CMonoBehaviour
    {        
        /// <summary>
        ///     Reference na vsetky HUD objekty.
        /// </summary>
        [Tooltip("Povinne. Reference na vsetky menu.")]
        [SerializeField]
        private GameObject[] hudObjects;
        /// <summary>
        ///     Reference na pozadie reklamneho banneru
        /// </summary>
        [Tooltip("Pozadie reklamneho banneru")]
        [SerializeField]
        private RectTransform bannerBackground;
        /// <summary>
        ///     Reference na manazera menu spravujici in game menu.
        /// </summary>
        private CInGameManager menuManager;
        /// <summary>
        ///     Pole s ulozenymi stavky HUDu.
        /// </summary>
        private EVisibleState[] hudObjectsState;

        /// <summary>
        ///     Stavy v jakych muzou byt HUD objekty.
        /// </summary>
        public enum EVisibleState
        {
            NotSet,
            Visible,
            Invisible,
        }

        /// <summary>
        ///     Inicializace.
        /// </summary>
        private void Awake()
        {
            CAssert.AutoCheck(this);

            menuManager = CSingleton<CInGameController>.Instance.inGameManager;
            // Indexed in parallel with hudObjects. Every entry starts as NotSet, which is the enum
            // default.
            hudObjectsState = new EVisibleState[hudObjects.Length];
        }

        /// <summary>
        ///     Tlacitko pausa menu.
        /// </summary>
        public void ButtonPausaMenuAction()
        {
            // The pause button works only from the bare HUD, so pause menus cannot stack on other
            // menus.
            if (menuManager.GetActualMenu() != "InGameMenu")
            {
                return;
            }

            switch (CSingleton<CInGameController>.Instance.gameMode)
            {
                case CCraftingDead.EGameMode.SurvivalMode:
                case CCraftingDead.EGameMode.CreativeMode:
                case CCraftingDead.EGameMode.EditorMap:
                    menuManager.ShowMenu("PausaMenu", false);
                    break;
                // In POI editor mode the pause button opens the editor menu instead of the pause
                // menu.
                case CCraftingDead.EGameMode.EditorPoi:
                    menuManager.ShowMenu("EditorMenu", false);
                    break;
            }
        }

        /// <summary>
        /// Povolit HUD.
        /// </summary>
        /// <param name="pToggle">Zda HUD povolit nebo ne.</param>
        public void SetHud(bool pToggle)
        {           
            foreach (GameObject hudObject in hudObjects)
            {
                hudObject.SetActive(pToggle);
            }
        }

        /// <summary>
        /// Nastavi viditelnost specificke casti HUDu.
        /// </summary>
        /// <param name="pObject">Cast HUDu.</param>
        /// <param name="pVisible">Zda bude cast viditelna nebo ne.</param>
        public void SetHudObject(GameObject pObject, bool pVisible)
        {
            // false maps to Invisible and true to Visible, so this overload never stores NotSet.
            SetHudObject(pObject, !pVisible ? EVisibleState.Invisible : EVisibleState.Visible);
        }

        /// <summary>
        /// Nastavi viditelnost specificke casti HUDu.
        /// </summary>
        /// <param name="pObject">Cast HUDu.</param>
        /// <param name="pVisibleState">Ma byt cast viditelna? Muze byt taky si pamatovat nastaveni.</param>
        public void SetHudObject(GameObject pObject, EVisibleState pVisibleState)
        {
            // Objects not listed in hudObjects are ignored. The new state is also stored so that
            // LoadHudState can restore it later.
            for (int i = 0, cnt = hudObjects.Length; i < cnt; i++)
            {
                if (pObject == hudObjects[i])
                {
                    pObject.SetActive(ConvertEVisibleStateToBool(pObject.activeSelf, pVisibleState));
                    hudObjectsState[i] = pVisibleState;
                }
            }
        }

        /// <summary>
        /// Ulozi stav HUDu objektu abychom vedeli ho v budoucnu zobrazit/neukazat
        /// </summary>
        public void SaveHudState()
        {
            for (int i = 0, cnt = hudObjects.Length; i < cnt; i++)
            {
                // Snapshots the current active flags, which replaces any NotSet entries.
                this.hudObjectsState[i] = !hudObjects[i].activeSelf ? EVisibleState.Invisible : EVisibleState.Visible;
            }
        }

        /// <summary>
        /// Nastavi stavy HUDu z pameti
        /// </summary>
        public void LoadHudState(bool pSetIfNotDefined = true)
        {
            for (int i = 0, cnt = hudObjects.Length; i < cnt; i++)
            {
                GameObject go = hudObjects[i];

                // With the default argument, a NotSet entry forces the object visible. With false,
                // a NotSet entry leaves the object as it is.
                if (pSetIfNotDefined && this.hudObjectsState[i] == EVisibleState.NotSet)
                {
                    go.SetActive(true);
                }
                else
                {
                    go.SetActive(ConvertEVisibleStateToBool(go.activeSelf, this.hudObjectsState[i]));
                }
            }
        }

        /// <summary>
        /// Veme informaci z EVisibleState a preformatuje ji na bool
        /// </summary>
        /// <param name="pActualState">Aktualni hodnota false/true. Pouzito pokud je State = NotSet</param>
        /// <param name="pVisibleState">Ref na EVisibleState objekt</param>
        /// <returns>True/False = urcuje, jestli ma objket byt viditelny nebo ne</returns>
        private bool ConvertEVisibleStateToBool(bool pActualState, EVisibleState pVisibleState)
        {
            switch (pVisibleState)
            {
                case EVisibleState.Visible: return true;
                case EVisibleState.Invisible: return false;
                // NotSet keeps whatever the object currently has.
                case EVisibleState.NotSet: return pActualState;
            }

            return true;
        }

        #region Banner
        public void OnBannerLoaded(Vector2 pBannerSize)
        {
            // Converts the banner height from screen pixels to a 768-high reference. For example,
            // a 100 px banner on a 1536 px screen gives 50.
            float pixelHeight = pBannerSize.y / Screen.height * 768f;

            RectTransform uiBackground = transform as RectTransform;
            // Moves the top edge of this panel down by the banner height so the banner does not
            // cover the HUD.
            uiBackground.offsetMax = new Vector2(uiBackground.offsetMax.x, -pixelHeight);

            {
                Vector2 sizeDelta = bannerBackground.sizeDelta;
                sizeDelta.y = pixelHeight;
                bannerBackground.sizeDelta = sizeDelta;

                // The banner background stays hidden until a banner has loaded.
                bannerBackground.gameObject.SetActive(true);
            }
        }
        #endregion
    }
}
