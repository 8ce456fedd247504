using SolvoTix;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CraftingDead
{
    public class CUIPausaMenu : CMonoBehaviour
    {
        /// <summary>
        /// Text verze buildu.
        /// </summary>
        [Tooltip("Povinne. Reference na text verze buildu")]
        [SerializeField]
        private Text versionText;

        private CInGameController gameController;

        /// <summary>
        /// Inicializace.
        /// </summary>
        private void Awake()
        {
            CAssert.AutoCheck(this);
            gameController = CSingleton<CInGameController>.Instance;
        }

        /// <summary>
        /// Tlacitko navrat do hry.
        /// </summary>
        public void ButtonBackToGameAction()
        {
            gameController.inGameManager.CloseActualMenu();
        }

        /// <summary>
        /// Tlacitko nastaveni hry.
        /// </summary>
        public void ButtonOptionsMenuAction()
        {
            switch (gameController.gameMode)
            {
                case CCraftingDead.EGameMode.SurvivalMode:
                case CCraftingDead.EGameMode.CreativeMode:
                    gameController.inGameManager.ShowMenu("InGameOptionsMenu", false);
                    
                    break;
                case CCraftingDead.EGameMode.EditorMap:
                case CCraftingDead.EGameMode.EditorPoi:
                    gameController.inGameManager.ShowMenu("InGameEditorOptionsMenu", false);
                    
                    break;
            }
        }

        /// <summary>
        /// Tlacitko nacist hru.
        /// </summary>
        public void ButtonLoadGameMenuAction()
        {
            gameController.inGameManager.ShowMenu("LoadGamePausaMenu", false);
        }

        /// <summary>
        /// Tlacitko prejmenovat svet.
        /// </summary>
        public void ButtonRenameGameMenuAction()
        {
            gameController.inGameManager.ShowMenu("RenameMenu", false);
        }

        /// <summary>
        /// Tlacitko navrat do hlavniho menu.
        /// </summary>
        public void ButtonBackToMainMenuAction()
        {
            gameController.GoToMainMenu();
        }

        /// <summary>
        /// Tlacitko ulozit specialni level
        /// </summary>
        public void ButtonSaveEditorMenuAction()
        {
            gameController.inGameManager.ShowMenu("SaveEditorMenu", false);
        }

        /// <summary>
        /// Tlacitko nacitani specialniho levelu.
        /// </summary>
        public void ButtonLoadEditorMenuAction()
        {
            gameController.inGameManager.ShowMenu("LoadEditorMenu", false);
        }


        void OnEnable()
        {
            #if UNITY_ANDROID
            AndroidJavaClass _jo = new AndroidJavaClass("com.crazy.craft.Ads");
            _jo.CallStatic("showInterstitial", "intersPause");
            #endif
        }


    }
}
