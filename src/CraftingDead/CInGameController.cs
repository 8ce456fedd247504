/*
 * Acts as the scene-wide singleton that holds inspector references to the in-game subsystems and
 * coordinates them. Awake reads the shared CCraftingDead object and its storage and applies saved
 * settings. Start sets up block config and launches a coroutine that loads or creates the save and
 * steps the level generator frame by frame behind the loading screen. It then hands control to the
 * player, NPCs, day timer, autosave and ads. Respawn repeats a shorter form of that sequence at
 * the respawn point. Pause state gates game time, NPCs, player movement and sounds, and
 * world-ending paths process queued world work before saving.
 */
namespace CraftingDead {
    using SolvoTix;
    using SolvoTix.Mobile;
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    /// <summary>
    /// Ovlada mezi objekty ve hre
    /// </summary>
    public class CInGameController : CSingleton<CInGameController> {
        /// <summary>
        /// Ovlada menu hry
        /// </summary>
        [Tooltip("Ovlada menu hry")]
        public CInGameManager inGameManager;
        /// <summary>
        /// Ovlada logiku hrace
        /// </summary>
        [Tooltip("Ovlada logiku hrace")]
        public CPlayerManager playerManager;
        /// <summary>
        /// Pozice hrace
        /// </summary>
        [Tooltip("Pozice hrace")]
        public Transform playerTransform;
        /// <summary>
        /// Skript spodniho panelu
        /// </summary>
        [Tooltip("Skript spodniho panelu")]
        public CBottomBarManager bottomBar;
        /// <summary>
        /// Skript cross menu
        /// </summary>
        [Tooltip("Skript cross menu")]
        public CCrossMenuManager crossMenu;
        /// <summary>
        /// Skript truhly
        /// </summary>
        [Tooltip("Skript truhly")]
        public CChestMenuManager chestMenu;
        /// <summary>
        /// Ovladani sveta
        /// </summary>
        [Tooltip("Ovladani sveta")]
        public CWorld world;
        /// <summary>
        /// Ovladani ruky hrace
        /// </summary>
        [Tooltip("Ovladani ruky hrace")]
        public CHandPicker handPicker;
        /// <summary>
        /// Ovladani objektu v ruce hrace
        /// </summary>
        [Tooltip("Ovladani objektu v ruce hrace")]
        public CHandItemController handItemController;
        /// <summary>
        /// Ovlada NPC
        /// </summary>
        [Tooltip("Ovlada NPC")]
        public CNpcManager npcManager;
        /// <summary>
        /// Ovlada generovani sveta
        /// </summary>
        [Tooltip("Ovlada generovani sveta")]
        public CLevelGenerator levelGenerator;
        /// <summary>
        /// Ovlada stridani dne a noci
        /// </summary>
        [Tooltip("Ovlada stridani dne a noci")]
        public CDayController dayController;
        /// <summary>
        /// Ovlada pohyb hrace ve svete
        /// </summary>
        [Tooltip("Ovlada pohyb hrace ve svete")]
        public CFirstPersonController firstPersonController;
        /// <summary>
        /// Ovlada UI prvky ziskanych objektu
        /// </summary>
        [Tooltip("Ovlada UI prvky ziskanych objektu")]
        public CUIItemPickedManager uItemPickedManager;
        /// <summary>
        /// Cachuje GUI obrazky
        /// </summary>
        [Tooltip("Cachuje GUI obrazky")]
        public CSpriteCache spriteCache;

        /// <summary>
        /// Ovlada GUI menu ve hre
        /// </summary>
        [Tooltip("Ovlada GUI menu ve hre")]
        [SerializeField]
        public CUIInGameMenu hudMenu;
        /// <summary>
        /// Ovlada ukladani hry na disk
        /// </summary>
        [Tooltip("Ovlada ukladani hry na disk")]
        [SerializeField]
        private CAutosaveController autosaveController;
        /// <summary>
        /// Objekt nacitaci obrazovky
        /// </summary>
        [Tooltip("Objekt nacitaci obrazovky")]
        [SerializeField]
        public CUILoadingScreen loadingScreen;
        /// <summary>
        /// Objekt reklamni obrazovky
        /// </summary>
        [Tooltip("Objekt reklamni obrazovky")]
        [SerializeField]
        public CUICommercialBreak commercialBreakScreen;
        /// <summary>
        /// Recyklovac chunku ve svete
        /// </summary>
        [Tooltip("Recyklovac chunku ve svete")]
        [SerializeField]
        public CChunkRecycler chunkRecycler;
        /// <summary>
        /// Kamera pohledu hrace
        /// </summary>
        [Tooltip("Kamera pohledu hrace")]
        [SerializeField]
        private Camera playeraCamera3D;
        /// <summary>
        /// Ovlada zobrazovani napovedy
        /// </summary>
        [Tooltip("Ovlada zobrazovani napovedy")]
        [SerializeField]
        public CTooltipController tooltipController;
        /// <summary>
        /// Zobrazovac FPS
        /// </summary>
        [Tooltip("Zobrazovac FPS")]
        [SerializeField]
        public CDisplayFps fpsDisplay;

        /// <summary>
        /// Both are cached in Awake from CCraftingDead.Instance and read by the settings, load and
        /// save steps, including the settings methods that Awake itself calls.
        /// </summary>
        private CCraftingDead craftingDead;
        private CStorage storage;

        /// <summary>
        /// True while either Control key is held, polled from Input on each read.
        /// </summary>
        private bool isCtrlPressed {
            get {
                return Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
            }
        }

        /// <summary>
        /// Je zobrazen kurzor?
        /// </summary>
        public bool cursorShown { get; private set; }
        /// <summary>
        /// Je kurzor uzamcen?
        /// </summary>
        public bool lockCursor {
            // The locked state is read from Unity's Cursor, so it also reflects changes made
            // outside this class.
            get {
                return Cursor.lockState == CursorLockMode.Locked;
            }
            // Locking hides the cursor and unlocking shows it, so visibility and lock state always
            // change together here.
            set {
                Cursor.visible = !value;
                Cursor.lockState = value ? CursorLockMode.Locked : CursorLockMode.None;
            }
        }
        /// <summary>
        /// Cas hry (cas od zacatku)
        /// </summary>
        public float gameTime { get; private set; }
        /// <summary>
        /// Je hra pauznuta?
        /// </summary>
        public bool paused { get; private set; }

        public CCraftingDead.EGameMode gameMode {
            get { return world.gameMode; }
        }
        // Use this for initialization
        protected override void Awake() {
            // Runs the CSingleton base setup before anything else in this method.
            base.Awake();
            this.AutoCheck(EObjectsToCheck.All, EPublicFieldsSettings.All);
            craftingDead = CCraftingDead.Instance;
            storage = craftingDead.storage;

            tooltipController.OnTooltipShowAction = OnTooltipShowAction;

            // Settings are applied only after craftingDead is set, because both methods read
            // craftingDead.settings.
            ApplyRenderDistance();
            ApplySensitivity();

            gameTime = 0.0f;
            // A sleep timeout of -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on
            // during play.
            Screen.sleepTimeout = -1;
            cursorShown = false;

            // The world gets its name, mode and texture pack here, before the load coroutine reads
            // world.worldName and world.gameMode.
            world.SetName(craftingDead.worldName, craftingDead.gameMode, craftingDead.selectedTexturePack);
            crossMenu.Init();
        }

        // Use this for initialization
        void Start() {
            // The texture pack and block config are set up before the coroutine starts generating
            // the level.
            spriteCache.SetTexturePack(craftingDead.selectedTexturePack);
            CConfigBlocks.Init();

            StartCoroutine(InitCoroutine());
        }

        IEnumerator InitCoroutine() {
            // The player is frozen, the game paused, the loading screen shown and the HUD hidden
            // first; the yield then gives one frame so the loading screen can be drawn before the
            // heavy work starts.
            playerManager.Freeze();
            SetPause(true);
            loadingScreen.Show();
            hudMenu.SetHud(false);
            yield return null;
            storage.SetWorldName(craftingDead.worldName, !world.EditorLoadMap);
            int startX;
            int startZ;
            // For an existing save, world and player are read from disk, plus a map folder check
            // unless the editor map is loading. Generation then starts at the loaded player
            // position, truncated toward zero (x = -3.7 gives -3).
            if (craftingDead.loadAtStartup) {

                storage.LoadWorld(craftingDead.worldName, !world.EditorLoadMap);
                storage.LoadPlayer(craftingDead.worldName, !world.EditorLoadMap);
                if (!world.EditorLoadMap) {
                    storage.CheckMapFolder();
                }

                Vector3 position = playerTransform.position;
                startX = (int)position.x;
                startZ = (int)position.z;
            }
            else {
                // For a new world outside EditorMap mode, any save with the same name is deleted
                // and a fresh folder created; EditorMap mode only checks its map folder. The
                // player is initialised fresh and generation starts at 0,0.
                if (gameMode != CCraftingDead.EGameMode.EditorMap) {
                    if (CStorage.WorldExistOnDisk(world.worldName, true)) {
                        CStorage.DeleteSave(world.worldName, true);
                    }
                    storage.CreateWorldFolder(world.worldName, true);
                }
                else {
                    storage.CheckMapFolder();
                }

                playerManager.Init(false);
                startX = 0;
                startZ = 0;
            }

            // Both menus are cached before generation, and the coroutine waits for each one to
            // finish.
            yield return crossMenu.CacheMenu();
            yield return chestMenu.CacheMenu();
            levelGenerator.SetEditorHelpers();

            // The source is Loader when a save is being loaded and Nonloader for a fresh world.
            IEnumerator generator = levelGenerator.GenerateLevel(
                startX,
                startZ,
                craftingDead.loadAtStartup ? ESource.Loader : ESource.Nonloader
            );
            // The generator is stepped once per frame so the loading text refreshes between steps;
            // its Current value is passed as the text, and a nested generator is stepped in its place.
            while (generator.MoveNext()) {
                if (generator.Current is IEnumerator nested) { generator = nested; continue; }
                loadingScreen.SetText(generator.Current);
                yield return null;
            }

            // NPCs are loaded only for a saved game, and only after the terrain has been
            // generated.
            if (craftingDead.loadAtStartup) {
                storage.LoadNPCs(craftingDead.worldName, world.version, !world.EditorLoadMap);
            }

            CrossPlatformInputManager.SetPlatform(CScriptableSingleton<CConfigDebug>.Instance.mobileMode);
            playerManager.OnWorldGenerated(!craftingDead.loadAtStartup);
            npcManager.OnWorldGenerated();
            // A new game gives a longer period in which NPCs ignore the player (3 against 0.5 for
            // a loaded game).
            if (craftingDead.loadAtStartup) {
                npcManager.IgnorePlayerFor(0.5f);
            }
            else {
                npcManager.IgnorePlayerFor(3);
            }
            // Only dynamic terrain notifies the chunk recycler.
            if (levelGenerator.generatorType == ETerrainType.Dynamic) {
                chunkRecycler.OnDynamicWorldGenerated();
            }
            // Storage is told about the generated world only for a new world outside EditorMap
            // mode, which is the same case that created the folder above.
            if (gameMode != CCraftingDead.EGameMode.EditorMap
                && !craftingDead.loadAtStartup) {
                storage.OnWorldGenerated(world.worldName, true);
            }
            // Chunks are updated and borders computed once all generation has finished.
            world.UpdateAllChunks();
            levelGenerator.ComputeBorders();

            // A forced full collection clears the garbage left by generation while the loading
            // screen still covers the game.
            GC.Collect(2, GCCollectionMode.Forced);
            loadingScreen.Hide();
            hudMenu.LoadHudState(true);
            dayController.StartTimer();
            // The game stays paused while the first-start help menu is shown; otherwise it resumes
            // here.
            if (inGameManager.GetActualMenu() != "FirstStartHelp") {
                SetPause(false);
            }

            craftingDead.adController.SetInGame();
            autosaveController.StartTimer();

            fpsDisplay.EnableCounter();

            inGameManager.EnableRateMenu = true;
            inGameManager.StartRateTimer();

            // A player who was saved as dead is respawned once everything else has started.
            if (craftingDead.loadAtStartup) {
                if (playerManager.dead) {
                    playerManager.Respawn();
                }
            }
        }

        /// <summary>
        /// Rebuilds the world around the respawn point. It moves the player there before generation
        /// so the area is built around that spot, then repeats the load sequence. It reports float
        /// progress instead of text and skips menu caching and save loading.
        /// </summary>
        IEnumerator RestartCoroutine() {
            dayController.StopTimer();
            Vector3 respawnPosition = world.GetRespawnPosition();
            playerManager.transform.position = respawnPosition;
            playerManager.Freeze();
            // The banner is hidden for the loading screen and shown again once the world is ready.
            craftingDead.adController.HideBanner();
            SetPause(true);
            loadingScreen.Show();
            hudMenu.SetHud(false);
            yield return null;
            // The player is reinitialised with true and the first bottom bar slot is selected.
            playerManager.Init(true);
            bottomBar.SelectItem(0);
            
            IEnumerator generator = levelGenerator.GenerateLevel(
                (int)respawnPosition.x,
                (int)respawnPosition.z,
                ESource.RespawnLoader
            );
            while (generator.MoveNext()) {
                // During respawn Current is treated as a float progress value, unlike the text
                // shown during the first load; a nested generator is stepped in its place.
                if (generator.Current is IEnumerator nested) { generator = nested; continue; }
                loadingScreen.SetProgress((float)generator.Current);
                yield return null;
            }

            playerManager.OnWorldGenerated(false);
            npcManager.IgnorePlayerFor(0.5f);
            if (levelGenerator.generatorType == ETerrainType.Dynamic) {
                chunkRecycler.OnDynamicWorldGenerated();
            }
            world.UpdateAllChunks();

            GC.Collect(2, GCCollectionMode.Forced);
            loadingScreen.Hide();
            hudMenu.LoadHudState(true);
            // Unlike the first load, the game always unpauses here.
            SetPause(false);
            craftingDead.adController.ShowBanner();

            dayController.StartTimer();
            autosaveController.StartTimer();
        }

        /// <summary>
        /// Saves through OnWorldEnding before switching scenes. It then calls a static Java method
        /// through AndroidJavaClass to show an interstitial ad and disposes the handle.
        /// </summary>
        public void GoToMainMenu() {
            OnWorldEnding();
            craftingDead.LoadMainMenuScene();
            AndroidJavaClass adsClass = new AndroidJavaClass("com.crazy.craft.Ads");
            adsClass.CallStatic("showInterstitial", "intersTomain");
            adsClass.Dispose();
        }

        /// <summary>
        /// gameTime advances only while not paused, so it counts unpaused play time since Awake
        /// reset it.
        /// </summary>
        void Update() {
            if (!paused) {
                gameTime += Time.deltaTime;
            }
        }

        /// <summary>
        /// Wired to the tooltip controller in Awake; it plays the tooltip sound through the
        /// player's audio handle.
        /// </summary>
        void OnTooltipShowAction() {
            playerManager.audioHandle.PlaySound(
                EOthersSound.Tooltip,
                false,
                false
            );
        }

        /// <summary>
        /// Runs as a coroutine so the rebuild can span frames behind the loading screen.
        /// </summary>
        public void OnRespawned() {
            StartCoroutine(RestartCoroutine());
        }

        /// <summary>
        /// Queued world work is processed before SaveGame is called; used by GoToMainMenu and
        /// OnPlayerDead.
        /// </summary>
        public void OnWorldEnding() {
            world.ProcessAllQueues();
            craftingDead.storage.SaveGame(false);
        }

        /// <summary>
        /// The IsNull check avoids touching the CCraftingDead singleton when it is already gone
        /// while this object is disabled.
        /// </summary>
        void OnDisable() {
            if (!CCraftingDead.IsNull) {
                CCraftingDead.Instance.adController.ShowBanner();
            }
        }

        /// <summary>
        /// Destroys the ad banner and clears the block config cache filled in Start, then runs the
        /// base singleton teardown.
        /// </summary>
        protected override void OnDestroy() {
            craftingDead.adController.DestroyBanner();
            CConfigBlocks.ClearCache();
            base.OnDestroy();
        }

        /// <summary>
        /// Zpracuje smrt hrace
        /// </summary>
        public void OnPlayerDead() {
            // Crafting items are reset and both menus closed before the game is saved and the
            // death menu is shown.
            crossMenu.GetCraftManager()
                .ResetCraftingItems();

            crossMenu.Close();
            chestMenu.Close();

            OnWorldEnding();
            inGameManager.ShowMenu("DeathMenu", false);
        }

        public void OnGameLoaded(CCraftingDead.EGameMode pGameMode) {
            craftingDead.OnGameLoaded(pGameMode);
        }

        /// <summary>
        /// Aplikuje nastveni dohledu kamery
        /// </summary>
        public void ApplyRenderDistance() {
            // Render distance sets the camera far plane, chunk visibility in steps of 20, and fog.
            // For example, 100 gives a far plane of 100, 5 chunks and fog from 50 to 53. A value
            // of 45 gives (int)2.25 = 2 chunks.
            float renderDistance = craftingDead.settings.RenderDistance;
            playeraCamera3D.farClipPlane = renderDistance;
            int chunkVisibility = (int)(renderDistance / 20.0f);
            levelGenerator.SetChunkVisibility(chunkVisibility);
            chunkRecycler.SetChunkVisibility(chunkVisibility);
            world.SetChunkVisibility(chunkVisibility);
            // Fog begins at half the render distance and ends 3 units after that.
            RenderSettings.fogStartDistance = renderDistance * 0.5f;
            RenderSettings.fogEndDistance = RenderSettings.fogStartDistance + 3;
        }

        /// <summary>
        /// Aplikuje nastaveni senzitivy y ovladani
        /// </summary>
        public void ApplySensitivity() {
            CMouseLook mouseLook = firstPersonController.m_MouseLook;
            // Touch sensitivity is mapped linearly and then scaled by 0.75: 10 gives 10 * 1.5 + 10
            // = 25, then 18.75. Only XSensitivity is set.
            mouseLook.XSensitivity = craftingDead.settings.TouchSensitivity * 1.5f + 10.0f;
            mouseLook.XSensitivity = mouseLook.XSensitivity * 0.75f;
        }

        /// <summary>
        /// Pauzne stridani dne a noci
        /// </summary>
        /// <param name="pPause">Ma se pausnout nebo ne?</param>
        public void SetPause(bool pPause) {
            // Repeating the current state returns early, so NPCs, movement and sounds are not
            // paused or resumed twice.
            if (paused == pPause) {
                return;
            }
            paused = pPause;
            npcManager.OnPause(pPause);
            // Movement takes the inverse of the pause flag, so pausing disables the first-person
            // controller.
            SetPauseMovement(!pPause);
            if (pPause) {
                craftingDead.soundManager.PauseAllSounds();
            }
            else {
                craftingDead.soundManager.ResumeAllSounds();
            }
        }

        /// <summary>
        /// Flips movement based on whether the controller is currently enabled, without changing
        /// the paused flag.
        /// </summary>
        public void TogglePauseMovement() {
            SetPauseMovement(!firstPersonController.enabled);
        }

        /// <summary>
        /// True turns movement on and false turns it off.
        /// </summary>
        public void SetPauseMovement(bool pEnableMovement) {
            firstPersonController.enabled = pEnableMovement;
            // Disabling movement also resets the touch controller's state.
            if (!pEnableMovement) {
                firstPersonController.touchController.Reset();
            }
        }
    }
}
