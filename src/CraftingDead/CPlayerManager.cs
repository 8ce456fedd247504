/*
 * Drives the player. Awake caches the world, inventory, bottom bar and hand picker from the
 * in-game controller, and Init or Load must follow to create the damage handler, since most
 * methods dereference it. Damage flows from GetDamage or TryToGetDamage into the handler, then to
 * the HUD texts and effects. A change to dead hands control to the in-game controller, and Respawn
 * later restores the player. Held-block rotation steps through cycles of modes, each pushed into
 * this object's axis fields, the hand picker and the in-hand mesh. Save fills one reused
 * serialized record that Load reads back.
 */
using System.Collections.Generic;
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead {
    public class CPlayerManager : CMonoBehaviour, IDamageable {
#pragma warning disable 649
        [SerializeField] private CInHandChunk handChunk;
        [SerializeField] private Text healthText;
        [SerializeField] private Text armorText;
        [SerializeField] private CPainHUD painHud;
        [SerializeField] private CFilterController hudFilterController;
        [SerializeField, Tooltip("")] public CAdHealthController healthAdButtonController;
        [SerializeField] public CLiveCoroutines liveCoroutines;
        [SerializeField] private CCameraShaker cameraShaker;
#pragma warning restore 649

        /// <summary>
        /// Positions in the two rotation cycles: SetObjectAxis uses Mode01 to Mode04, SetBlockAxis
        /// all twelve.
        /// </summary>
        private enum ERotationMode {
            Mode01,
            Mode02,
            Mode03,
            Mode04,
            Mode05,
            Mode06,
            Mode07,
            Mode08,
            Mode09,
            Mode10,
            Mode11,
            Mode12
        }

        /// <summary>
        /// Set true in Awake and false for one second after a spike hit; this class only writes it,
        /// for callers to check.
        /// </summary>
        public bool canGetDamage { get; private set; }
        public CAudioHandle audioHandle { get; private set; }

        /// <summary>
        /// Counts as dead while no damage handler exists, so Update does nothing until Init, Load
        /// or Respawn has called InitHealth.
        /// </summary>
        public bool dead { get { return this.damageHandler == null || this.damageHandler.dead; } }
        public bool alive { get { return this.damageHandler != null && this.damageHandler.alive; } }

        /// <summary>
        /// Foot position: with the player centred at y 10 this is y 9.0615845.
        /// </summary>
        public Vector3 bottomPosition {
            get { return this.transform.position - this.halfHeightVec; }
        }

        CDFpsController fpsController;
        CHandPicker handPicker;
        CBottomBarManager bottomBar;
        CInventoryManager inventory;
        CWorld world;
        CUIItemPickedManager uiItemPickedManager;
        CSerializedPlayer serializedPlayer;
        public CDamageEnemyHandler damageHandler { get; private set; }
        /// <summary>
        /// Damage of 1 that the player deals back to a spike block it touches; its source is filled
        /// in Awake because a field initializer cannot use this.
        /// </summary>
        DamageInfo spikesDamageInfo = new DamageInfo(1, EWeaponType.Unspecified);
        public EDirection frontSide = EDirection.Front;
        Vector3 halfHeightVec;
        /// <summary>
        /// Both cycles start at Mode01, the enum default, and keep separate positions, so switching
        /// between object and block items resumes each where it was.
        /// </summary>
        ERotationMode actualModeBlock;
        ERotationMode actualModeObject;
        public ERotation rotationX;
        public ERotation rotationZ;


        void Awake() {
            // Vsechny public field, ktere nejsou nastaveny kopnout vyjimkou
            CAssert.AutoCheck(this, EObjectsToCheck.All, EPublicFieldsSettings.All);
            CInGameController inGameController = CInGameController.Instance;

            if (CConfigDebug.Instance.flyMode) {
                inGameController.firstPersonController.TurnFlyMode(true);
            }

            fpsController = this.GetComponent<CDFpsController>();
            uiItemPickedManager = inGameController.uItemPickedManager;
            handPicker = inGameController.handPicker;
            bottomBar = inGameController.bottomBar;
            inventory = inGameController.crossMenu.inventoryManager;
            canGetDamage = true;
            // Half the player's height; added or subtracted to move between the centre position
            // and the feet.
            halfHeightVec = new Vector3(0, 0.9384155f, 0);
            world = inGameController.world;
            spikesDamageInfo.source = new DamageSource(this.transform, this);
            // Created once; Save refills and returns this same instance every time.
            serializedPlayer = new CSerializedPlayer().Init();
            audioHandle = new CAudioHandle(this.gameObject);

            Rigidbody playerRb = this.GetComponent<Rigidbody>();

            // Freezing rotation keeps physics from tipping the player body over.
            if (playerRb) {
                playerRb.freezeRotation = true;
            }
        }

        /// <summary>
        /// A respawn keeps the current inventory and only refreshes the selected bottom-bar item;
        /// otherwise the inventory and bottom bar get the starting items of the current game mode,
        /// and any other mode value leaves them untouched.
        /// </summary>
        public void Init(bool pRespawned = false) {
            InitHealth(CConfigPlayer.C_START_HEALTH, CConfigPlayer.C_START_ARMOR);
            healthAdButtonController.Init();
            // Reactivated here because OnPlayerDead deactivates it, which ends the coroutines
            // started on it.
            this.liveCoroutines.gameObject.SetActive(true);

            if (pRespawned) {
                bottomBar.ReloadSelectedGuiItem();
                return;
            }

            switch (CInGameController.Instance.gameMode) {
                case CCraftingDead.EGameMode.SurvivalMode:
                    inventory.Init(CConfigPlayer.SurvivalMode.inventoryItems, CConfigPlayer.SurvivalMode.backpackItems);
                    bottomBar.Init(CConfigPlayer.SurvivalMode.backpackItems);
                    break;
                case CCraftingDead.EGameMode.CreativeMode:
                    inventory.Init(CConfigPlayer.CreativeMode.inventoryItems, CConfigPlayer.CreativeMode.backpackItems);
                    bottomBar.Init(CConfigPlayer.CreativeMode.backpackItems);
                    break;
                case CCraftingDead.EGameMode.EditorPoi:
                    inventory.Init(CConfigPlayer.EditorPoi.inventoryItems, CConfigPlayer.EditorPoi.backpackItems);
                    bottomBar.Init(CConfigPlayer.EditorPoi.backpackItems);
                    break;
                case CCraftingDead.EGameMode.EditorMap:
                    inventory.Init(CConfigPlayer.EditorMap.inventoryItems, CConfigPlayer.EditorMap.backpackItems);
                    bottomBar.Init(CConfigPlayer.EditorMap.backpackItems);
                    break;
            }
        }

        void Update() {
            // Dead players are skipped, so falling below the world while dead triggers neither the
            // fix nor a respawn.
            if (!alive) return;

            // Checked every frame: any position below y 0 counts as under the world.
            if (this.transform.position.y < 0) {
                OnPlayerUnderWorld();
            }
        }

        private void OnPlayerUnderWorld() {
            Vector3 worldPosition = this.transform.position;
            // The int casts truncate toward zero, so x 3.7 selects column 3 and x -0.5 selects
            // column 0; OnWorldGenerated rounds instead.
            CBlock block = world.GetHighestBlock((int) worldPosition.x, (int) worldPosition.z);

            if (block != null) {
                CDebug.LogWarning("Player is under world, fixing his position");
                // The player's feet are placed half a unit above the centre of the highest block, on
                // its top face. A column with no block at all triggers a full respawn.
                worldPosition.y = block.globalPosition.y + 0.5f + this.halfHeightVec.y;
                // For a highest block centred at y 5 the player centre ends at 6.4384155, putting
                // bottomPosition at 5.5.
                this.transform.position = worldPosition;
            }
            else {
                CDebug.LogError("Player is under world, can not fix his position, respawning...");
                Respawn();
            }
        }

        /// <summary>
        /// Each call replaces the handler, resetting health and armor to the given values; outside
        /// survival mode the new handler is made immortal. Both HUD texts are then refreshed from
        /// it.
        /// </summary>
        public void InitHealth(short pHealth, short pArmor) {
            bool immortality = CInGameController.Instance.gameMode != CCraftingDead.EGameMode.SurvivalMode;

            this.damageHandler = new CDamageEnemyHandler(pHealth, 100, pArmor, immortality);

            UpdateHealthGUI();
            this.UpdateArmorGUI();
        }

        /// <summary>
        /// Nastavi axis z kterych se provede spocitani blocku a vysortuje accessory podle nej
        /// </summary>
        /// <param name="pFrontSide">Nastavi front side accessory</param>
        /// <param name="pRotationX">Nastavi axis X accessory</param>
        /// <param name="pRotationZ">Nastavi axis Z accessory</param>
        public void SetAxis(EDirection pFrontSide, ERotation pRotationX, ERotation pRotationZ) {
            frontSide = pFrontSide;
            rotationX = pRotationX;
            rotationZ = pRotationZ;
        }

        /// <summary>
        /// Switchne mod rotace handovaneho bloku/objektu
        /// </summary>
        /// <param name="isForward"></param>
        public void SwitchAxisMode(bool isForward) {
            // The analytics event is sent before rotating, labelled with the held block type and
            // value 0.
            CCraftingDead.Instance.ga.SendLogEvent(new EventHitBuilder()
                                                   .SetEventCategory("Game")
                                                   .SetEventAction("Block Rotated")
                                                   .SetEventLabel(handPicker.getHandedBlock.ToString())
                                                   .SetEventValue(0));

            // Items with their own GameObject model use the four-step object cycle, all others the
            // twelve-step block cycle.
            if (CConfigBlocks.HasBlockGameobjectModel(handPicker.getHandedBlock)) {
                SetObjectAxis(isForward);
            }
            else {
                SetBlockAxis(isForward);
            }
        }

        /// <summary>
        /// Switchne mod rotace blocku v malou mrizku - CUBE ROTATIONS
        /// </summary>
        /// <param name="pIsForward"></param>
        private void SetObjectAxis(bool pIsForward) {
            // Steps around Front, Right, Back and Left; forward from Mode04 wraps to Mode01 and
            // backward from Mode01 wraps to Mode04.
            switch (actualModeObject) {
                case ERotationMode.Mode01:
                    actualModeObject = pIsForward ? ERotationMode.Mode02 : ERotationMode.Mode04;
                    break;
                case ERotationMode.Mode02:
                    actualModeObject = pIsForward ? ERotationMode.Mode03 : ERotationMode.Mode01;
                    break;
                case ERotationMode.Mode03:
                    actualModeObject = pIsForward ? ERotationMode.Mode04 : ERotationMode.Mode02;
                    break;
                case ERotationMode.Mode04:
                    actualModeObject = pIsForward ? ERotationMode.Mode01 : ERotationMode.Mode03;
                    break;
                default:
                    break;
            }

            // Each mode writes the same direction to this object's axis fields and to the hand
            // picker, then rebuilds the in-hand mesh.
            switch (actualModeObject) {
                case ERotationMode.Mode01:
                    SetAxis(EDirection.Front, ERotation.R0, ERotation.R0);
                    handPicker.SetDirection(EDirection.Front, ERotation.R0, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode02:
                    SetAxis(EDirection.Right, ERotation.R0, ERotation.R0);
                    handPicker.SetDirection(EDirection.Right, ERotation.R0, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode03:
                    SetAxis(EDirection.Back, ERotation.R0, ERotation.R0);
                    handPicker.SetDirection(EDirection.Back, ERotation.R0, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode04:
                    SetAxis(EDirection.Left, ERotation.R0, ERotation.R0);
                    handPicker.SetDirection(EDirection.Left, ERotation.R0, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
            }
        }

        /// <summary>
        /// Switchne mod rotace blocku v velkou mrizku - CUBE ROTATIONS
        /// </summary>
        /// <param name="pIsForward"></param>
        private void SetBlockAxis(bool pIsForward) {
            // Forward steps from Mode01 up to Mode12 and wraps back to Mode01; backward wraps from
            // Mode01 to Mode12.
            switch (actualModeBlock) {
                case ERotationMode.Mode01:
                    actualModeBlock = pIsForward ? ERotationMode.Mode02 : ERotationMode.Mode12;
                    break;
                case ERotationMode.Mode02:
                    actualModeBlock = pIsForward ? ERotationMode.Mode03 : ERotationMode.Mode01;
                    break;
                case ERotationMode.Mode03:
                    actualModeBlock = pIsForward ? ERotationMode.Mode04 : ERotationMode.Mode02;
                    break;
                case ERotationMode.Mode04:
                    actualModeBlock = pIsForward ? ERotationMode.Mode05 : ERotationMode.Mode03;
                    break;
                case ERotationMode.Mode05:
                    actualModeBlock = pIsForward ? ERotationMode.Mode06 : ERotationMode.Mode04;
                    break;
                case ERotationMode.Mode06:
                    actualModeBlock = pIsForward ? ERotationMode.Mode07 : ERotationMode.Mode05;
                    break;
                case ERotationMode.Mode07:
                    actualModeBlock = pIsForward ? ERotationMode.Mode08 : ERotationMode.Mode06;
                    break;
                case ERotationMode.Mode08:
                    actualModeBlock = pIsForward ? ERotationMode.Mode09 : ERotationMode.Mode07;
                    break;
                case ERotationMode.Mode09:
                    actualModeBlock = pIsForward ? ERotationMode.Mode10 : ERotationMode.Mode08;
                    break;
                case ERotationMode.Mode10:
                    actualModeBlock = pIsForward ? ERotationMode.Mode11 : ERotationMode.Mode09;
                    break;
                case ERotationMode.Mode11:
                    actualModeBlock = pIsForward ? ERotationMode.Mode12 : ERotationMode.Mode10;
                    break;
                case ERotationMode.Mode12:
                    actualModeBlock = pIsForward ? ERotationMode.Mode01 : ERotationMode.Mode11;
                    break;
                default:
                    break;
            }

            // Modes 1 to 4 face Front and 5 to 8 face Left, each turning the X rotation through 0,
            // 90, 180 and 270; modes 9 to 12 face Up with X and Z pairs (0, 270), (0, 90), (180,
            // 90) and (180, 270).
            switch (actualModeBlock) {
                case ERotationMode.Mode01:
                    SetAxis(EDirection.Front, ERotation.R0, ERotation.R0);
                    handPicker.SetDirection(EDirection.Front, ERotation.R0, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode02:
                    SetAxis(EDirection.Front, ERotation.R90, ERotation.R0);
                    handPicker.SetDirection(EDirection.Front, ERotation.R90, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode03:
                    SetAxis(EDirection.Front, ERotation.R180, ERotation.R0);
                    handPicker.SetDirection(EDirection.Front, ERotation.R180, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode04:
                    SetAxis(EDirection.Front, ERotation.R270, ERotation.R0);
                    handPicker.SetDirection(EDirection.Front, ERotation.R270, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode05:
                    SetAxis(EDirection.Left, ERotation.R0, ERotation.R0);
                    handPicker.SetDirection(EDirection.Left, ERotation.R0, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode06:
                    SetAxis(EDirection.Left, ERotation.R90, ERotation.R0);
                    handPicker.SetDirection(EDirection.Left, ERotation.R90, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode07:
                    SetAxis(EDirection.Left, ERotation.R180, ERotation.R0);
                    handPicker.SetDirection(EDirection.Left, ERotation.R180, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode08:
                    SetAxis(EDirection.Left, ERotation.R270, ERotation.R0);
                    handPicker.SetDirection(EDirection.Left, ERotation.R270, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode09:
                    SetAxis(EDirection.Up, ERotation.R0, ERotation.R270);
                    handPicker.SetDirection(EDirection.Up, ERotation.R0, ERotation.R270);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode10:
                    SetAxis(EDirection.Up, ERotation.R0, ERotation.R90);
                    handPicker.SetDirection(EDirection.Up, ERotation.R0, ERotation.R90);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode11:
                    SetAxis(EDirection.Up, ERotation.R180, ERotation.R90);
                    handPicker.SetDirection(EDirection.Up, ERotation.R180, ERotation.R90);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode12:
                    SetAxis(EDirection.Up, ERotation.R180, ERotation.R270);
                    handPicker.SetDirection(EDirection.Up, ERotation.R180, ERotation.R270);
                    handChunk.UpdateMesh();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Restores transform and camera rotation, replaces the damage handler with the saved
        /// health and armor, then rebuilds the inventory and bottom bar from the record.
        /// </summary>
        public void Load(CSerializedPlayer pPlayerData) {
            this.transform.position = pPlayerData.position;
            this.transform.rotation = pPlayerData.rotation;
            handPicker.transform.rotation = pPlayerData.cameraRotation;
            InitHealth(pPlayerData.health, pPlayerData.armor);
            healthAdButtonController.Init();

            // Pokud je editor tak neni inventar ulozenej a proto pouzivam default
            Dictionary<EBlockType, SInventoryItem> loadedInventoryItems;

            // Only survival saves an inventory; every other mode, editors included, gets the
            // creative-mode default items.
            if (world.gameMode == CCraftingDead.EGameMode.SurvivalMode) {
                int inventorySavedItemsCount = pPlayerData.inventoryItemsKeys.Count;
                // Keys and values are parallel lists paired by index, so the values list must be
                // at least as long as the keys list, and a duplicate key makes Add throw.
                loadedInventoryItems = new Dictionary<EBlockType, SInventoryItem>(inventorySavedItemsCount, new EBlockTypeComparer());

                for (int i = 0; i < inventorySavedItemsCount; i++) {
                    loadedInventoryItems.Add(pPlayerData.inventoryItemsKeys[i], pPlayerData.inventoryItemsValues[i]);
                }
            }
            else {
                loadedInventoryItems = CConfigPlayer.CreativeMode.inventoryItems;
            }

            // The second argument is null here, unlike Init, which passes the mode's backpack
            // items.
            inventory.Init(loadedInventoryItems, null);
            bottomBar.Init(pPlayerData.bottomBarItems, pPlayerData.bottomBarItemSelected);
        }

        public bool HasSpace(CPosition3 pPosition3) {
            // The player occupies two stacked cells, so both the given cell and the one above must
            // hold no block.
            return world.GetBlock(pPosition3, true) == null && world.GetBlock(pPosition3 + CPosition3.up, true) == null;
        }

        public CSerializedPlayer Save() {
            CSerializedPlayer save = this.serializedPlayer;

            save.position = this.transform.position;
            save.rotation = this.transform.rotation;
            save.cameraRotation = handPicker.transform.rotation;
            // Without a damage handler, health and armor are saved as 0.
            save.health = this.damageHandler != null ? damageHandler.health : (short) 0;
            save.armor = this.damageHandler != null ? damageHandler.armor : (short) 0;

            // Outside survival the key and value lists are neither cleared nor refilled, so they
            // keep whatever they already held.
            if (world.gameMode == CCraftingDead.EGameMode.SurvivalMode) {
                save.inventoryItemsKeys.Clear();
                save.inventoryItemsValues.Clear();

                foreach (KeyValuePair<EBlockType, SInventoryItem> pair in inventory.itemsAll) {
                    save.inventoryItemsKeys.Add(pair.Key);
                    save.inventoryItemsValues.Add(pair.Value);
                }
            }

            // Copies into the record's existing array, which must be at least as long as the
            // bottom bar's item array.
            for (int i = 0, length = bottomBar.BackpackItems.Length; i < length; i++) {
                save.bottomBarItems[i] = bottomBar.BackpackItems[i];
            }

            save.bottomBarItemSelected = bottomBar.SelectedIndex;

            return save;
        }

        public void Respawn() {
            // Health is reset first; the hand is emptied and its chunk reactivated after
            // OnPlayerDead hid it, and the in-game controller is told last.
            InitHealth(CConfigPlayer.C_START_HEALTH, CConfigPlayer.C_START_ARMOR);
            painHud.HudDamageStop();
            hudFilterController.Reset();
            handChunk.RemoveBlock();
            handPicker.SetHand(null);
            handChunk.gameObject.SetActive(true);
            healthAdButtonController.HideButton();
            CInGameController.Instance.OnRespawned();
        }

        public void OnWorldGenerated(bool pNewTerrainGenerated) {
            if (pNewTerrainGenerated) {
                Vector3 playerPos = this.transform.position;
                // Only after fresh terrain is the player lifted one unit above the highest block
                // of the rounded column: at x 3.4, z -2.6 the column is (3, -3).
                playerPos.y = world.GetHighestBlockHeight(Mathf.RoundToInt(playerPos.x), Mathf.RoundToInt(playerPos.z)) + 1;
                this.transform.position = playerPos;
            }

            // Gravity is switched on here and off by Freeze.
            fpsController.ActivateGravity();
            CheckHeartButton();
        }

        public void Freeze() {
            fpsController.DeactivateGravity();
        }

        /// <summary>
        /// The picked-item popup is optional; the inventory is updated either way.
        /// </summary>
        public void AddItem(EBlockType pType, int pAmount = 1, bool pShowGUI = true) {
            if (pShowGUI) {
                uiItemPickedManager.PickedItem(pType, pAmount);
            }

            inventory.AddItem(pType, pAmount, false);
        }

        public void RemoveItem(EBlockType pType, int pAmount = 1) {
            this.inventory.RemoveItem(pType, pAmount);
        }

        public int GetAmountItem(EBlockType pType) {
            return this.inventory.GetItemAmount(pType);
        }

        /// <summary>
        /// Returns true when the player is dead afterwards, including when already dead before the
        /// hit, and false when debug immortality blocks the hit. Needs a damage handler, so
        /// InitHealth must have run.
        /// </summary>
        public bool GetDamage(DamageInfo pDamageInfo, bool pInstantKill = false) {
            if (CConfigDebug.Instance.immortality) return false;

            if (this.damageHandler.dead) {
                CDebug.LogWarning("Damage to dead player");
                return true;
            }

            // A positive damageToPlayer replaces the generic damage for this hit: damage 5 with
            // damageToPlayer 2 deals 2.
            if (pDamageInfo.damageToPlayer > 0)
                pDamageInfo.damage = pDamageInfo.damageToPlayer;

            this.damageHandler.Damage(pDamageInfo);
            CheckHeartButton();
            audioHandle.PlaySound(EPlayerSound.PlayerDamaged, false, false);
            painHud.HudDamageApply(pDamageInfo.source.attacker, pDamageInfo.damage);
            // This one-argument call is MonoBehaviour's own, so the shake runs on this object and
            // keeps going after death, unlike coroutines sent to liveCoroutines.
            StartCoroutine(cameraShaker.Shake(1f, 20f, 0.25f));
            UpdateHealthGUI();

            // Death is checked after the HUD and effects are updated, so they still run for the
            // killing hit.
            if (this.damageHandler.dead) {
                OnPlayerDead();
                return true;
            }

            return false;
        }

        private void CheckHeartButton() {
            // Shows the button whatever the current health.
            healthAdButtonController.ShowButton();
        }

        private void OnPlayerDead() {
            CDebug.Log("Player died");
            // Hides the held item and stops every coroutine running on liveCoroutines by
            // deactivating its GameObject.
            this.handChunk.gameObject.SetActive(false);
            this.liveCoroutines.gameObject.SetActive(false);
            CInGameController.Instance.OnPlayerDead();
        }

        public void LoseArmor(int pDamage) {
            this.damageHandler.LoseArmor(pDamage);
            UpdateArmorGUI();
        }

        public void GainHealth(int pValue) {
            // Aliveness is sampled first, so OnPlayerDead fires only on an alive-to-dead change,
            // such as from a negative value; calling this on a dead player never repeats it.
            bool alive = this.damageHandler.alive;
            this.damageHandler.GainHealth(pValue);
            this.UpdateHealthGUI();
            if (alive && this.damageHandler.dead) OnPlayerDead();
        }

        public void GainArmor(int pValue) {
            this.damageHandler.GainArmor(pValue);
            this.UpdateArmorGUI();
        }

        /// <summary>
        /// Works before a handler exists, and the text shows pValue itself rather than the
        /// handler's resulting armor.
        /// </summary>
        public void UpdateArmor(int pValue) {
            if (this.damageHandler != null)
                this.damageHandler.UpdateArmor(pValue);

            armorText.text = pValue.ToString();
        }

        private void UpdateHealthGUI() {
            healthText.text = damageHandler.health.ToString();
        }

        private void UpdateArmorGUI() {
            armorText.text = damageHandler.armor.ToString();
        }

        public void SelectItem(EBlockType pType) {
            CBlockDataBase blockData = CConfigBlocks.GetBlockData(pType);
            handChunk.SetBlock(blockData);
            handPicker.SetHand(blockData);
        }

        /// <summary>
        /// Coroutines that should stop at death run on liveCoroutines, whose GameObject
        /// OnPlayerDead deactivates and Init reactivates; others run on this component.
        /// </summary>
        public Coroutine StartCoroutine(System.Collections.IEnumerator pEnumerator, bool pContinueOnPlayerDeath) {
            if (pContinueOnPlayerDeath) {
                return base.StartCoroutine(pEnumerator);
            }
            return liveCoroutines.StartCoroutine(pEnumerator);
        }

        /// <summary>
        /// Must be called with the same flag used to start the coroutine, since each branch stops
        /// it only on its own host.
        /// </summary>
        public void StopCoroutine(Coroutine pCoroutine, bool pContinueOnPlayerDeath) {
            if (pContinueOnPlayerDeath) {
                base.StopCoroutine(pCoroutine);
                return;
            }
            liveCoroutines.StopCoroutine(pCoroutine);
        }

        /// <summary>
        /// Only spike blocks have an effect: a sound, the block's weapon damage to the player, 1
        /// damage back to the block, and a one-second window with canGetDamage false. This method
        /// does not check canGetDamage itself.
        /// </summary>
        public bool TryToGetDamage(CBlock pBlock) {
            bool retVal = false;

            if (null != pBlock && pBlock.isSpikes) {
                audioHandle.PlaySound(EOthersSound.Spikes, false, false);

                GetDamage(pBlock.weaponInfo.CreateDamageInfo());

                pBlock.GetDamage(spikesDamageInfo);

                canGetDamage = false;
                this.Timer(() => { canGetDamage = true; }, 1.0f);

                retVal = true;
            }

            return retVal;
        }

        public bool IsBlockTypeNear(EBlockType pBlockType, int pRange) {
            // Scans a cube of 2 × pRange cells per side and returns at the first match; a pRange
            // of 0 or less scans nothing and returns false.
            CPosition3 playerPosition3 = (CPosition3) this.transform.localPosition;

            for (int x = -pRange; x < pRange; x++) {
                for (int y = -pRange; y < pRange; y++) {
                    for (int z = -pRange; z < pRange; z++) {
                        // The offset is subtracted, so for pRange 2 the loop values -2 to 1 cover
                        // cells from one below to two above the player on each axis.
                        CBlock checkBlock = world.GetBlock(playerPosition3 - new CPosition3(x, y, z), true);

                        if (checkBlock != null && checkBlock.type == pBlockType) {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
