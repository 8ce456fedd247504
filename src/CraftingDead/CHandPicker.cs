/*
 * Handles what the player's held item does on each touch. Each Update casts a ray of up to
 * RAYCAST_DISTANCE from the last touch position. It then eats food, opens doors, chests, furnaces
 * or crafting tables, shows the outline cube, builds a block, or attacks a block or NPC. SetHand
 * sets the held item and must be called whenever it changes. The canBuild and canDamage flags stop
 * actions from repeating: a build or attack clears them, and they come back through EnableBuild
 * and EnableDamage or a timer. lastBuiltBlock and its timer mark a just-placed block for
 * timeInstantBlockDestroy seconds, and that mark is passed to its damage call.
 */
using SolvoTix;
using SolvoTix.Mobile;
using System.Collections;
using UnityEngine;

namespace CraftingDead
{
    public class CHandPicker : CMonoBehaviour
    {
        [SerializeField]
        [Tooltip("Povinne. Kostka oznacujici, kam/co se bude stavet/borit")]
        protected COutlineCube outlineBox;
        [SerializeField]
        [Tooltip("Povinne. Reference na objekt v ruce")]
        private CInHandChunk handChunk;
        [SerializeField]
        [Tooltip("Povinne. Reference na ovladaci prvek Joystick")]
        private Joystick joystick;
        [Tooltip("Prave drzena zbran")]
        public CHandItemController handWeapon;
        [SerializeField]
        [Tooltip("Panel zobrazujici pocet zivotu bloku/NPC ..")]
        private CHealthSlider healthSlider;
        [SerializeField]
        [Tooltip("Povinne. Manazer ovladajici ikony leveho horniho panelu")]
        public CInfoPlayerManager InfoPlayerManager;
        /// <summary>
        /// Delay after which an empty hand may attack again; WeaponHandle uses it only when no item
        /// is held.
        /// </summary>
        [SerializeField]
        [Tooltip("Pocet sekund medzi stavenim")]
        protected float handUseSpeed = 0.3f;
        /// <summary>
        /// isTap is true only while timeFromStart is below this value. A tap that lasts longer does
        /// not count as a build tap.
        /// </summary>
        [SerializeField]
        [Tooltip("Cas, do ktereho se postavi blok")]
        protected float buildTapTime = 0.25f;
        /// <summary>
        /// Together with holdTapTime this makes a window for a single attack by a still touch. With
        /// the defaults, a finger held still between 0.5 and 0.7 seconds fires one attack.
        /// </summary>
        [SerializeField]
        [Tooltip("Cas, od ktereho se s blokem zbori prvni blok")]
        protected float attackTapTime = 0.5f;
        [SerializeField]
        [Tooltip("Cas, od ktereho se s blokem bori opakovane")]
        protected float holdTapTime = 0.7f;
        /// <summary>
        /// How long lastBuiltBlock stays set after a build before its timer clears it.
        /// </summary>
        [SerializeField]
        [Tooltip("Pocet vterin, kdy muze hrac instantne odebrat posledni postaveny blok")]
        protected float timeInstantBlockDestroy = 5;
        [SerializeField]
        [Tooltip("Particle system pro particle efekt boreni bloku")]
        private GameObject blockParticleSystem;
        [SerializeField]
        [Tooltip("Material pro particle efekt boreni bloku")]
        private Material blockParticleMaterial;
        [SerializeField]
        [Tooltip("Povinne. UI prvky dostupne pri moznosti stavet")]
        private GameObject[] guiBuild;
        [SerializeField]
        [Tooltip("Pozice kamery")]
        private Transform cameraTransform;
        [SerializeField]
        [Tooltip("Reference na ovladani efektu krve")]
        private CBloodParticleManager bloodParticleManager;
        /// <summary>
        /// These references are cached in Awake from the in-game controller singleton, so Awake has
        /// to run before Update.
        /// </summary>
        private CWorld world;
        private CPlayerManager playerManager;
        private DamageSource damageSource;
        private CInGameManager inGameManager;
        private CInGameController inGameController;
        private CTooltipController tooltipController;
        private CTouchController fpsTouchController;
        private CBlockDataBase handBlock;
        /// <summary>
        /// Taken from blockParticleSystem in Awake so PlayDamageEffect can restart it.
        /// </summary>
        private ParticleSystem blockParticleEmitter;
        public const float RAYCAST_DISTANCE = 9f;
        /// <summary>
        /// Target offsets for the held non-weapon object: idle is passed with 0.7f and moving with
        /// 0.25f in OnHandMove.
        /// </summary>
        private static readonly Vector3 idleVector = new Vector3(0, 0.02f, 0.1f);
        private static readonly Vector3 moveVector = new Vector3(0, 0, 0.3f);
        /// <summary>
        /// Slightly more than half a cell, so the overlap test in BuildHandle also catches living
        /// colliders that only touch the target cell's border.
        /// </summary>
        private static readonly Vector3 halfExtents = new Vector3(0.51f, 0.51f, 0.51f);
        /// <summary>
        /// Holding no item, or a non-weapon item, falls back to the bare-hand weapon info.
        /// </summary>
        protected WeaponInfo currentWeaponInfo
        {
            get
            {
                return handBlock != null && handBlock.category == EBlockCategory.Weapon ? CConfigWeapons.GetWeaponInfo(handBlock.type) : CConfigWeapons.C_HAND_WEAPON_INFO;
            }
        }
        /// <summary>
        /// Reach for hitting NPCs: the held item's range, or 2 units when the hand is empty.
        /// </summary>
        protected float npcRange
        {
            get
            {
                return handBlock != null ? handBlock.range : 2f;
            }
        }
        private bool isDraggingJoystick
        {
            get
            {
                return joystick.IsJoystickHolded();
            }
        }
        private bool isTap
        {
            get
            {
                return fpsTouchController.isTap && fpsTouchController.timeFromStart < buildTapTime;
            }
        }
        private bool wasHold
        {
            get
            {
                return fpsTouchController.wasHold;
            }
        }

        private bool isHold
        {
            get
            {
                return fpsTouchController.isHold;
            }
        }
        private bool isTouch
        {
            get
            {
                return fpsTouchController.isAnyTouch;
            }
        }

        /// <summary>
        /// Reading this property sets firstTap when it returns true, so later reads return false
        /// until firstTap is cleared elsewhere. The touch must also not have moved.
        /// </summary>
        private bool isTimeForTap
        {
            get
            {
                if (fpsTouchController.firstTap == false && fpsTouchController.hasMoved == false && fpsTouchController.timeFromStart > attackTapTime && fpsTouchController.timeFromStart < holdTapTime)
                {
                    fpsTouchController.firstTap = true;
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Cell of the block under the last touch. The hit point is pushed 1/200 of a unit into the
        /// hit face before rounding, so a point on a face lands in the struck block. For example, x
        /// = 3.5 on a face with normal +x gives 3.495, which rounds to 3.
        /// </summary>
        public CPosition3 AimedBlockPos
        {
            get
            {
                Ray ray = Camera.main.ScreenPointToRay(fpsTouchController.lastTouchPosition);
                Physics.Raycast(ray, out RaycastHit hit, RAYCAST_DISTANCE, LayerMasks.WithoutLight);
                Vector3 point = hit.point;
                return new CPosition3(Mathf.RoundToInt(point.x - hit.normal.x / 200), Mathf.RoundToInt(hit.point.y - hit.normal.y / 200), Mathf.RoundToInt(hit.point.z - hit.normal.z / 200));
            }
        }

        public CBlock aimedBlock { get { return world.GetBlock(AimedBlockPos); } }

        /// <summary>
        /// Set by BuildHandle. It is cleared by its timer or when Attack destroys a block while the
        /// timer runs. Attack passes whether the aimed block is this one into GetDamage.
        /// </summary>
        private CBlock lastBuiltBlock;
        /// <summary>
        /// Handle of the clearing timer, kept so a new build or a destroy can stop it.
        /// </summary>
        private System.Collections.IEnumerator lastBuiltBlockTimer;

        /// <summary>
        /// Cleared after each attack or build. EnableDamage, SetHand, and the bare-hand timer set
        /// it again.
        /// </summary>
        private bool canDamage = true;

        /// <summary>
        /// Orientation given by SetDirection. BuildHandle uses it for blocks that are not
        /// game-object blocks.
        /// </summary>
        private EDirection frontSide = EDirection.Front;
        private ERotation rotationX;
        private ERotation rotationZ;
        /// <summary>
        /// Only EnableBuild sets this back to true, so after one build no further build happens
        /// until it is called.
        /// </summary>
        private bool canBuild = true;

        public EBlockType getHandedBlock
        {
            get
            {
                if (handBlock != null) return handBlock.type;
                else return EBlockType.None;
            }
        }

        /// <summary>
        /// The build UI shows only for the Block category. The weapon model shows only for the
        /// Weapon category. Damage is re-enabled and the bow reset, but canBuild is not touched.
        /// </summary>
        public void SetHand(CBlockDataBase pBlock)
        {
            handBlock = pBlock;
            SetActiveGUIBuild(handBlock != null && handBlock.category == EBlockCategory.Block);
            if (handBlock != null && handBlock.category == EBlockCategory.Weapon) handWeapon.ShowWeapon(handBlock.type);
            else handWeapon.HideWeapon();
            EnableDamage();
            ResetBow();
        }

        private void SetActiveGUIBuild(bool pState)
        {
            for (int i = 0; i < guiBuild.Length; i++)
                inGameController.hudMenu.SetHudObject(guiBuild[i], pState);
        }

        /// <summary>
        /// Stores the side and rotations used for the next non-game-object block placed by
        /// BuildHandle.
        /// </summary>
        public void SetDirection(EDirection pDirection, ERotation pRotationX, ERotation pRotationZ)
        {
            frontSide = pDirection;
            rotationX = pRotationX;
            rotationZ = pRotationZ;
        }

        /// <summary>
        /// Caches controllers from the CInGameController singleton, and builds the DamageSource
        /// from the player transform and player manager.
        /// </summary>
        void Awake()
        {
            CAssert.AutoCheck(this);
            inGameController = CSingleton<CInGameController>.Instance;
            tooltipController = inGameController.tooltipController;
            world = inGameController.world;
            playerManager = inGameController.playerManager;
            inGameManager = inGameController.inGameManager;
            fpsTouchController = inGameController.firstPersonController.touchController;
            blockParticleEmitter = blockParticleSystem.GetComponent<ParticleSystem>();
            damageSource = new DamageSource(inGameController.playerTransform, playerManager);
        }

        void Update()
        {
            // Nothing is handled while paused or while a menu that does not pause is open.
            if (inGameController.paused || inGameManager.IsInNotPausedMenu) return;

            if (isTap)
            {
                // Eating uses up the whole tap; no raycast, build or attack follows in that frame.
                if (TryToEatFood()) return;
            }
            else
            {
                handWeapon.CheckBowAnimations();
            }

            Ray ray = Camera.main.ScreenPointToRay(fpsTouchController.lastTouchPosition);
            bool rayResult = Physics.Raycast(ray, out RaycastHit hit, RAYCAST_DISTANCE, LayerMasks.WithoutLight);
            // A tap on a door, chest, furnace or crafting table only interacts and ends the frame.
            if (isTap && TryInteract(ref hit))
            {
                return;
            }
            if (rayResult)
            {
                bool haveBillboard = handBlock != null && CConfigBlocks.IsBlockBillboard(handBlock.category);
                // An empty hand counts as a weapon, so bare hands attack instead of building.
                bool haveWeapon = handBlock == null || handBlock.category == EBlockCategory.Weapon;

                if (isTouch && !isDraggingJoystick)
                {
                    // No outline while holding a billboard item or a bow, or while the joystick is
                    // being dragged.
                    if (!haveBillboard && !handWeapon.IsBowInHand)
                        ShowGreenBox(ref hit, haveWeapon);
                }
                else
                    outlineBox.Hide();
                ShowInfo(hit);
                // Operators group as (weapon-or-empty and (tap or non-bow hold)) or ((hold or
                // timed tap) and no bow). So a held block also attacks on a hold or a still press
                // in the tap window, and a quick tap builds. Because of short-circuiting,
                // isTimeForTap, and its firstTap side effect, is only read when the earlier
                // operands did not already decide the result.
                if ((haveWeapon && (isTap || (isHold && !handWeapon.IsBowInHand))) || (isHold || isTimeForTap) && !handWeapon.IsBowInHand)
                    WeaponHandle(hit);
                else if (isTap && wasHold == false)
                    BuildHandle(hit, haveBillboard);
            }
            else
            {
                // With nothing hit, taps and holds still go to WeaponHandle, so a bow can shoot
                // into empty space.
                if (isTap || (isHold && !handWeapon.IsBowInHand))
                    WeaponHandle(hit);
                HideGreenBox();
                healthSlider.HideSlider();
            }
        }

        /// <summary>
        /// The hit point is pushed 1/20 of a unit into the face to find the struck cell. A cell
        /// with a parentBlock is redirected to that parent and its global position, so a multi-cell
        /// door or chest is handled at its root block.
        /// </summary>
        bool TryInteract(ref RaycastHit hit)
        {
            Vector3 blockPositionCheck = new Vector3(
                Mathf.RoundToInt(hit.point.x - hit.normal.x / 20),
                Mathf.RoundToInt(hit.point.y - hit.normal.y / 20),
                Mathf.RoundToInt(hit.point.z - hit.normal.z / 20)
            );
            CBlock block = world.GetBlock((CPosition3)blockPositionCheck);
            if (block == null) return false;
            if (block.parentBlock != null)
            {
                block = block.parentBlock;
                blockPositionCheck = block.globalVector;
            }
            switch (block.type)
            {
                case EBlockType.DoorIron:
                case EBlockType.DoorWood:
                case EBlockType.DoorGold:
                case EBlockType.DoorDia:
                    playerManager.audioHandle.PlaySound(EOthersSound.Doors, false, false);
                    // Toggles the door at the root position, then refreshes the chunk that
                    // contains it.
                    world.InverseDoorOpen(blockPositionCheck);
                    world.GetChunkByWorldPosition(blockPositionCheck).UpdateNext();
                    return true;
                case EBlockType.Chest:
                    CObjectChest currentChest = world.currentChest;
                    CObjectChest tappedChest = world.GetChest(block.globalPosition);

                    // The menu is toggled on every tap. Items are loaded only when a different
                    // chest is tapped, so tapping the same chest again just toggles the menu.
                    inGameController.chestMenu.ToggleMenu();
                    if (currentChest != tappedChest)
                    {
                        world.currentChest = tappedChest;
                        world.currentChest.LoadItemsToMenu();
                    }
                    return true;
                case EBlockType.Furnace:
                    inGameController.crossMenu.CraftClick();
                    inGameController.bottomBar.ItemInventoryClick();
                    return true;
                case EBlockType.CraftingTable:
                    inGameController.crossMenu.CraftClick();
                    inGameController.bottomBar.ItemInventoryClick();
                    return true;

            }
            return false;
        }

        bool TryToEatFood()
        {
            // A food value of zero means the held item is not eaten.
            int foodValue = CConfigBlocks.GetFoodData(getHandedBlock);
            if (foodValue != 0)
            {
                PlayDamageEffect(playerManager.transform.localPosition + playerManager.transform.forward, handBlock.texture);
                InfoPlayerManager.PulseHealth();
                OnHandUsed(true);
                playerManager.audioHandle.PlaySound(EPlayerSound.EatFood, false, false);
                // A positive value heals only below max health. A negative value always applies as
                // damage. The item is removed in both cases, so eating at full health uses it up
                // with no gain.
                if (playerManager.damageHandler.health != playerManager.damageHandler.maxHealth && foodValue > 0)
                    playerManager.GainHealth(foodValue);
                else if (foodValue < 0)
                    playerManager.GainHealth(foodValue);
                inGameController.crossMenu.GetBlockManager().RemoveItem(getHandedBlock, 1);
                return true;
            }
            return false;
        }

        public void EnableDamage()
        {
            canDamage = true;
        }

        public void EnableBuild()
        {
            canBuild = true;
        }

        /// <summary>
        /// Plays the hand animation first, even for a billboard item, which then returns without
        /// placing anything.
        /// </summary>
        void BuildHandle(RaycastHit pHit, bool pHaveBillboard)
        {
            if (canBuild == false) return;
            OnHandUsed(false);
            if (pHaveBillboard) return;
            Vector3 blockPositionBuild = new Vector3();
            blockPositionBuild.x = Mathf.RoundToInt(pHit.point.x - pHit.normal.x / 20);
            blockPositionBuild.y = Mathf.RoundToInt(pHit.point.y - pHit.normal.y / 20);
            blockPositionBuild.z = Mathf.RoundToInt(pHit.point.z - pHit.normal.z / 20);
            CBlock aimedBlock = world.GetBlock((CPosition3)blockPositionBuild);

            bool rebuildable = false;
            // The assignment inside the condition stays false when the cell is empty. A block that
            // is not rebuildable moves the target to the cell in front of the face. For example,
            // on a top face hit at y = 2.5, 2.45 gives 2 and 2.55 gives 3, placing on top.
            if (aimedBlock != null && (rebuildable = CConfigBlocks.GetBlockData(aimedBlock.type).rebuildable) == false)
            {
                blockPositionBuild = new Vector3(Mathf.RoundToInt(pHit.point.x + pHit.normal.x / 20), Mathf.RoundToInt(pHit.point.y + pHit.normal.y / 20), Mathf.RoundToInt(pHit.point.z + pHit.normal.z / 20));
            }

            CDebug.DrawBox(blockPositionBuild, halfExtents, Quaternion.identity, Color.red);
            // Any collider on the Living layer in the target cell blocks the build, unless a
            // rebuildable block is being replaced in place.
            var livingInCell = Physics.OverlapBox(blockPositionBuild, halfExtents, Quaternion.identity, LayerMasks.Living, QueryTriggerInteraction.Ignore);

            if (rebuildable || livingInCell.Length == 0)
            {
                SDirectionInfo dirInfo;
                // Game-object blocks face the player's quarter direction with no rotation. Other
                // blocks turn frontSide by the camera yaw and use the stored rotations.
                if (handBlock is CGameObjectBlockData)
                    dirInfo = new SDirectionInfo(GetPlayerDirection(), frontSide, ERotation.R0, ERotation.R0);
                else
                    dirInfo = new SDirectionInfo(ComputeBlockDirection(frontSide), frontSide, rotationX, rotationZ);
                if (rebuildable)
                {
                    lastBuiltBlock = world.CreateBlock(handBlock.type, blockPositionBuild, dirInfo, ESource.PoiGenerator, null);
                }
                else
                {
                    lastBuiltBlock = world.CreateBlock(handBlock.type, blockPositionBuild, dirInfo, ESource.PlayerOrNPC, null);
                }
                bool blockCreated = lastBuiltBlock != null;
                // The clearing timer restarts on every build attempt, even one where CreateBlock
                // returned null. The item is only taken away when the block was created.
                if (lastBuiltBlockTimer != null)
                {
                    StopCoroutine(lastBuiltBlockTimer);
                    lastBuiltBlockTimer = null;
                }
                lastBuiltBlockTimer = this.Timer(() => { lastBuiltBlock = null; }, timeInstantBlockDestroy);
                if (blockCreated) OnBlockCreated(blockPositionBuild);
                // Both flags are cleared after any attempt that passed the living check.
                canBuild = false;
                canDamage = false;
            }
        }

        void OnBlockCreated(Vector3 blockPositionBuild)
        {
            // A newly placed chest is registered in chestMap at its cell, so TryInteract can find
            // it later.
            if (handBlock.type == EBlockType.Chest) world.chestMap.Add((CPosition3)blockPositionBuild, new CObjectChest(blockPositionBuild));
            playerManager.RemoveItem(handBlock.type, 1);
            playerManager.audioHandle.PlaySound(EPlayerSound.BuildBlock, false, false);
            HideGreenBox();
            healthSlider.HideSlider();
        }

        void WeaponHandle(RaycastHit pHit)
        {
            if (canDamage == false) return;
            // With a bow, a shot needs an arrow. Without one, the bow returns to idle and returns
            // before canDamage is cleared, so later frames can try again.
            if (handWeapon.IsBowInHand)
            {
                if (TryShoot())
                {
                    OnShoot();
                }
                else
                {
                    handWeapon.ResetAnimations();
                    handWeapon.SetAnimation(Animations.Idle);
                    return;
                }

            }
            else
            {
                // The NPC flag makes shovels swing instead of dig.
                OnHandUsed(true, pHit.transform != null && pHit.transform.gameObject.layer == Layer.NPC);
                // Attack is called here only when no weapon model is shown. The bare hand then
                // gets damage back after handUseSpeed. A held non-weapon item gets no timer here
                // and waits for EnableDamage or SetHand.
                if (handWeapon.IsAnyWeaponInHand == false)
                {
                    Attack();
                    if (handBlock == null)
                        this.Timer(() => { canDamage = true; }, handUseSpeed);
                }
            }
                
                
            canDamage = false;
        }
        public void Attack()
        {
            // Casts its own ray from the last touch position instead of using the caller's hit.
            Ray raycast = Camera.main.ScreenPointToRay(fpsTouchController.lastTouchPosition);
            var rayHit = Physics.Raycast(raycast, out RaycastHit rayHitObject, RAYCAST_DISTANCE, LayerMasks.WithoutLight);
            if (rayHit == false) return;
            
            DamageInfo damageInfo = currentWeaponInfo.CreateDamageInfo(damageSource);
            if (rayHitObject.transform.gameObject.layer == Layer.NPC)
            {
                // An NPC beyond npcRange, unless a bow is held, is not damaged and falls through
                // to the block lookup below.
                if (rayHitObject.distance <= npcRange || handWeapon.IsBowInHand == true)
                {
                    CNpcBase npcBase = rayHitObject.transform.gameObject.GetComponent<CNpcBase>();
                    healthSlider.ShowSlider(npcBase.damageHandler);
                    HideGreenBox();
                    if (npcBase.alive)
                    {
                        npcBase.GetDamage(damageInfo, false);
                        if (npcBase.dead) healthSlider.HideSlider();
                        healthSlider.UpdateSlider(npcBase.damageHandler);
                    }

                    // Blood shows even when the NPC was already dead.
                    StartCoroutine(bloodParticleManager.ShowBloodParticle(rayHitObject.point, transform.forward));
                    canDamage = false;
                    return;
                }
            }

            CPosition3 blockPositionCheck = new CPosition3(
                Mathf.RoundToInt(rayHitObject.point.x - rayHitObject.normal.x / 20),
                Mathf.RoundToInt(rayHitObject.point.y - rayHitObject.normal.y / 20),
                Mathf.RoundToInt(rayHitObject.point.z - rayHitObject.normal.z / 20)
            );
            CBlock aimedBlock = world.GetBlock(blockPositionCheck);

            // No block in the struck cell: damage is re-enabled and nothing happens.
            if (aimedBlock == null)
            {
                canDamage = true;
                return;
            }

            PlayDamageEffect(blockPositionCheck.ToVector3(), aimedBlock.texture);
            bool destroyedBlock;

            EBlockType blockType = aimedBlock.type;
            CGameObjectBlockData blockObjectData = aimedBlock.blockData as CGameObjectBlockData;
            if (aimedBlock.parentBlock != null || blockObjectData != null)
            {
                // A placeholder cell stands for part of a larger object: the parent takes the
                // damage, and its type is the item given on destruction.
                if (aimedBlock.type == EBlockType.Placeholder)
                {
                    aimedBlock = aimedBlock.parentBlock;
                    blockObjectData = aimedBlock.blockData as CGameObjectBlockData;
                    blockType = aimedBlock.type;
                    if (blockObjectData == null)
                    {
                        CDebug.LogError("Block neni prirazen k zadnemu blok parentu (chyba v definici bloku?)");
                        return;
                    }
                }

                destroyedBlock = aimedBlock.GetDamage(damageInfo, lastBuiltBlock == aimedBlock);
            }
            else
            {
                destroyedBlock = aimedBlock.GetDamage(damageInfo, lastBuiltBlock == aimedBlock);
            }

            if (destroyedBlock)
            {
                if (lastBuiltBlockTimer != null)
                {
                    StopCoroutine(lastBuiltBlockTimer);
                    lastBuiltBlockTimer = null;
                    lastBuiltBlock = null;
                }
                HideGreenBox();
                // Destroying a block gives one item of its type, except for spikes.
                if (!CConfigBlocks.IsBlockSpikes(blockType)) playerManager.AddItem(blockType, 1, true);
            }
            else healthSlider.UpdateSlider(aimedBlock.DamageHandler);
        }

        private void OnShoot()
        {
            if(handBlock != null && handBlock.category == EBlockCategory.Weapon)
            {
                handWeapon.ResetAnimations();
                handWeapon.SetAnimation(Animations.StartShoot);
            }
        }

        /// <summary>
        /// Shows the health of an NPC or of the struck block. With a bow in hand, block info is
        /// hidden.
        /// </summary>
        void ShowInfo(RaycastHit pHit)
        {
            if (pHit.transform.gameObject.layer == Layer.NPC)
            {
                CNpcBase npc = pHit.transform.gameObject.GetComponent<CNpcBase>();
                if (npc.alive)
                    healthSlider.ShowSlider(npc.damageHandler);
                else
                    healthSlider.HideSlider();
                HideGreenBox();
            }
            else if (handWeapon.IsBowInHand == false)
            {
                CPosition3 blockPositionCheck = new CPosition3(
                    Mathf.RoundToInt(pHit.point.x - pHit.normal.x / 20),
                    Mathf.RoundToInt(pHit.point.y - pHit.normal.y / 20),
                    Mathf.RoundToInt(pHit.point.z - pHit.normal.z / 20)
                );
                CBlock aimedBlock = world.GetBlock(blockPositionCheck);

                if (aimedBlock != null)
                    healthSlider.ShowSlider(aimedBlock.DamageHandler);
                else
                {
                    HideGreenBox();
                    healthSlider.HideSlider();
                }
            }
            else
            {
                healthSlider.HideSlider();
                HideGreenBox();
            }
        }

        /// <summary>
        /// With a weapon or empty hand, outlines the struck cell. With a block in hand, it mirrors
        /// BuildHandle: the same cell when that block is rebuildable, otherwise the cell in front
        /// of the face.
        /// </summary>
        void ShowGreenBox(ref RaycastHit pHit, bool pHaveWeapon)
        {
            if (pHit.transform.gameObject.layer == Layer.NPC) return;
            Vector3 blockPositionCheck;
            CBlock aimedBlock = null;

            if (!pHaveWeapon)
            {
                blockPositionCheck = new Vector3(
                    Mathf.RoundToInt(pHit.point.x - pHit.normal.x / 20),
                    Mathf.RoundToInt(pHit.point.y - pHit.normal.y / 20),
                    Mathf.RoundToInt(pHit.point.z - pHit.normal.z / 20)
                );
                aimedBlock = world.GetBlock((CPosition3)blockPositionCheck);
            }

            if (pHaveWeapon || (aimedBlock != null && CConfigBlocks.GetBlockData(aimedBlock.type).rebuildable))
            {
                blockPositionCheck = new Vector3(
                    Mathf.RoundToInt(pHit.point.x - pHit.normal.x / 20),
                    Mathf.RoundToInt(pHit.point.y - pHit.normal.y / 20),
                    Mathf.RoundToInt(pHit.point.z - pHit.normal.z / 20)
                );
                outlineBox.Show(blockPositionCheck);
            }
            else
            {
                blockPositionCheck = new Vector3(
                    Mathf.RoundToInt(pHit.point.x + pHit.normal.x / 20),
                    Mathf.RoundToInt(pHit.point.y + pHit.normal.y / 20),
                    Mathf.RoundToInt(pHit.point.z + pHit.normal.z / 20)
                );
                outlineBox.Show(blockPositionCheck);
            }
        }

        void HideGreenBox()
        {
            outlineBox.Hide();
        }

        /// <summary>
        /// Nothing happens with an empty hand. Animations are reset before the switch, so weapons
        /// not listed, such as bows, are left with no animation. Non-weapon items use the
        /// held-object animation, with pIsNotBuilding passed on.
        /// </summary>
        private void OnHandUsed(bool pIsNotBuilding, bool pIsAimingNpc = false)
        {
            if(handBlock != null)
            {
                if(handBlock.category == EBlockCategory.Weapon)
                {
                    handWeapon.ResetAnimations();
                    switch (handWeapon.GetHandedWeapon())
                    {
                        case EBlockType.GoldSpear:
                        case EBlockType.GoldKnife:
                        case EBlockType.DiaKnife:
                        case EBlockType.DiaSpear:
                        case EBlockType.IronKnife:
                        case EBlockType.IronSpear:
                        case EBlockType.StoneKnife:
                        case EBlockType.StoneSpear:
                            handWeapon.SetAnimation(Animations.Attack);
                            break;
                        case EBlockType.GoldShovel:
                        case EBlockType.DiaShovel:
                        case EBlockType.IronShovel:
                        case EBlockType.StoneShovel:
                            handWeapon.SetAnimation(pIsAimingNpc == false ? Animations.Dig : Animations.Swing);
                            break;
                        case EBlockType.GoldAxe:
                        case EBlockType.GoldPickAxe:
                        case EBlockType.GoldHammer:
                        case EBlockType.DiaAxe:
                        case EBlockType.DiaHammer:
                        case EBlockType.DiaPickAxe:
                        case EBlockType.IronAxe:
                        case EBlockType.IronHammer:
                        case EBlockType.IronPickAxe:
                        case EBlockType.StoneAxe:
                        case EBlockType.StoneHammer:
                        case EBlockType.StonePickAxe:
                            handWeapon.SetAnimation(Animations.Swing);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    handChunk.AnimateUsingObject(pIsNotBuilding);
                }
                
            }
        }

        /// <summary>
        /// pIndex 0 means standing still; any other value means moving.
        /// </summary>
        public void OnHandMove(int pIndex)
        {
            if(handBlock != null)
            {
                if(handBlock.category == EBlockCategory.Weapon)
                {
                    // Weapon idle and run animations are skipped while a tap or hold is active, so
                    // they don't cut off attack animations.
                    if (isTap == false && isHold == false)
                    {

                        if (pIndex == 0)
                        {
                            handWeapon.ResetAnimations();
                            handWeapon.SetAnimation(Animations.Idle);
                        }
                        else
                        {
                            handWeapon.ResetAnimations();
                            handWeapon.SetAnimation(Animations.Run);
                        }
                    }

                }
                else
                {
                    if (pIndex == 0)
                        handChunk.AnimateMovingObject(idleVector, 0.7f);
                    else
                        handChunk.AnimateMovingObject(moveVector, 0.25f);
                }

            }
        }


        public bool TryShoot()
        {
            // The arrow type follows the material of the held bow. One arrow is used up per
            // successful call.
            EBlockType typeArrow = CConfigWeapons.GetArrowType(CConfigBlocks.GetWeaponMaterial(handWeapon.GetHandedWeapon()));
            if (playerManager.GetAmountItem(typeArrow) > 0)
            {
                playerManager.RemoveItem(typeArrow, 1);
                return true;
            }
            else if (tooltipController.QueueSize == 0)
                tooltipController.AddTooltip("Out of " + CSingleton<CTranslation>.Instance.GetText("CrossMenu.CraftItem." + typeArrow), 2f);
            return false;
        }

        public void Shoot(Vector2 pOffsetUV)
        {
            // When the weapon reports the shot did not happen, one StoneArrow is added back to the
            // player.
            if(handWeapon.Shoot(pOffsetUV) == false)
            {
                inGameController.playerManager.AddItem(EBlockType.StoneArrow, 1, false);
            }
        }

        public void ResetBow()
        {
            handWeapon.ResetBowWeapon();
        }

        /// <summary>
        /// Rotates the chosen side by the camera yaw in 90° sectors centred on 0, 90, 180 and 270.
        /// For example, a yaw of 100 turns Front into Right. A yaw of exactly 45 falls into the
        /// unrotated sector, and one of exactly 315 into the 270 sector.
        /// </summary>
        public EDirection ComputeBlockDirection(EDirection pDirection)
        {
            Vector3 cameraAngle = cameraTransform.eulerAngles;
            float camAngle = cameraAngle.y;
            if (camAngle > 45 && camAngle <= 135)
                switch (pDirection)
                {
                    case EDirection.Front: return EDirection.Right;
                    case EDirection.Right: return EDirection.Back;
                    case EDirection.Back: return EDirection.Left;
                    case EDirection.Left: return EDirection.Front;
                }
            else if (camAngle > 135 && camAngle <= 225)
                switch (pDirection)
                {
                    case EDirection.Front: return EDirection.Back;
                    case EDirection.Right: return EDirection.Left;
                    case EDirection.Back: return EDirection.Front;
                    case EDirection.Left: return EDirection.Right;
                }
            else if (camAngle > 225 && camAngle <= 315)
                switch (pDirection)
                {
                    case EDirection.Front: return EDirection.Left;
                    case EDirection.Left: return EDirection.Back;
                    case EDirection.Back: return EDirection.Right;
                    case EDirection.Right: return EDirection.Front;
                }
            // A direction with no case in the chosen switch, and every yaw in the first sector,
            // returns the input unchanged.
            return pDirection;
        }

        /// <summary>
        /// Same yaw sectors as ComputeBlockDirection, returned as a facing. For example, yaw 200
        /// gives Back, and yaw 10 or 330 gives Front.
        /// </summary>
        public EDirection GetPlayerDirection()
        {
            Vector3 cameraAngle = cameraTransform.eulerAngles;
            float camAngle = cameraAngle.y;

            if (camAngle > 45 && camAngle <= 135)
                return EDirection.Right;
            else if (camAngle > 135 && camAngle <= 225)
                return EDirection.Back;
            else if (camAngle > 225 && camAngle <= 315)
                return EDirection.Left;

            return EDirection.Front;
        }

        private void PlayDamageEffect(Vector3 pPos, Texture pTex)
        {
            // Moves the single shared emitter and swaps the texture on the serialized material, so
            // each call replaces the effect of the previous one.
            blockParticleSystem.transform.position = pPos;
            blockParticleMaterial.SetTexture("_MainTex", pTex);

            // Stop and Clear before Play restart the burst and drop particles left from an earlier
            // hit.
            blockParticleEmitter.Stop();
            blockParticleEmitter.Clear();
            blockParticleEmitter.Play();
        }
    }
}
