/*
 * Handles the Escape key during play. It closes whichever in-game menu is open, or opens the pause
 * or editor menu when the main in-game menu is active. The scene controller and menu manager are
 * looked up once in Start.
 */
namespace CraftingDead {
    using SolvoTix;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class CInputController : CMonoBehaviour {
        private CInGameController inGameController;
        private CInGameManager inGameManager;

        private bool isCounterCraftScene;

        // Use this for initialization
        void Start() {
            inGameController = CSingleton<CInGameController>.Instance;
            inGameManager = inGameController.inGameManager;

            // Escape handling is switched off while the active scene is named MainGameCS.
            isCounterCraftScene = SceneManager.GetActiveScene().name == "MainGameCS";
        }

        // Update is called once per frame
        void Update() {
            ProcessKeyboard();
        }

        void ProcessKeyboard() {
            if (!isCounterCraftScene && Input.GetKeyDown(KeyCode.Escape)) {
                if (inGameManager.GetActualMenu() != "InGameMenu") {
                    // The cross menu closes through the bottom bar's inventory click. The chest
                    // menu closes and toggles movement. Any other menu except the death menu
                    // closes and relocks the cursor.
                    if (inGameController.inGameManager.IsInCrossMenu) {
                        inGameController.bottomBar.ItemInventoryClick();
                    }
                    else if (inGameController.inGameManager.IsInChestMenu) {
                        inGameManager.CloseActualMenu(true);
                        inGameController.TogglePauseMovement();
                    }
                    else if (!inGameController.inGameManager.IsInDeathMenu) {
                        inGameManager.CloseActualMenu(true);
                        inGameController.firstPersonController.m_MouseLook.SetCursorLock(true);
                    }
                }
                else {
                    // Editor modes open the editor menu instead of the pause menu.
                    if (inGameController.gameMode != CCraftingDead.EGameMode.EditorPoi
                        && inGameController.gameMode != CCraftingDead.EGameMode.EditorMap) {
                        inGameManager.ShowMenu("PausaMenu", false);
                    }
                    else {
                        inGameManager.ShowMenu("EditorMenu", false);
                    }
                }
            }
        }
    }
}
