// Stands in for the game scene file: its objects, the game's components on them, their
// serialized references and the UI bindings, made in code. A skeleton: see the notes below.
using CraftingDead;
using SolvoTix;
using SolvoTix.Mobile;
using UnityEngine;
using UnityEngine.UI;
using static Host.CSceneKit;

namespace Host
{
	/// <summary>
	/// Builds the game scene. Names follow the main menu's scheme (<see cref="CMainMenuScene"/>):
	/// menus as the code opens them ("InGameMenu", "PausaMenu", "InGameOptionsMenu", "DeathMenu",
	/// "FirstStartHelp", "RenameMenu", "CrossMenu", "ChestMenu", "RateMenu"), widgets by what they
	/// do (Pause, Resume, Options, Rename, MainMenu, Respawn, OK, Inventory, Slot0..Slot6,
	/// ArmorTab, CraftTab, BlocksTab, FusionTab, Back, RotateForward, RotateBack, WatchAd, ...).
	/// The editor menus: <see cref="CEditorMenus"/>.
	/// </summary>
	public static class CGameScene
	{
		/// <summary>Number of hotbar slots (CSerializedPlayer.bottomBarItems).</summary>
		public const int C_BAR_SLOTS = 7;

		/// <summary>
		/// Scene builder: registered with SceneManager.RegisterScene.
		/// </summary>
		public static void Build()
		{
			// The controller wakes first: the others find it through CInGameController.Instance.
			GameObject controllerObject = Root("InGameController");
			var controller = Add<CInGameController>(controllerObject);
			var spriteCache = Add<CSpriteCache>(controllerObject);
			var autosave = Add<CAutosaveController>(controllerObject);
			// The scene sets the autosave interval; left at 0 the game would save every fourth frame.
			Set(autosave, "autoSaveTimer", 60f);
			var fps = Add<CDisplayFps>(controllerObject);

			CSoundAssets.AddObserver();

			// Player: body, first-person input, hand; the camera is a child.
			GameObject player = Root("Player");
			player.tag = Tag.Player;
			player.layer = Layer.Player;
			player.transform.position = new Vector3(0, 40, 0);
			Add<Rigidbody>(player);
			// The body's own size (CDFpsController, CPlayerManager.halfHeightVec): 1.88 tall, radius 0.3.
			var capsule = Add<CapsuleCollider>(player);
			Set(capsule, "m_Height", 1.876831f);
			Set(capsule, "m_Radius", 0.3f);
			Add<CDFpsController>(player);
			var firstPerson = Add<CFirstPersonController>(player);
			var playerManager = Add<CPlayerManager>(player);
			// Its own object: death switches it off (stopping what must not outlive the player).
			var liveCoroutines = Add<CLiveCoroutines>(Child(player, "LiveCoroutines"));
			GameObject cameraObject = Child(player, "Main Camera");
			cameraObject.tag = "MainCamera";
			cameraObject.transform.localPosition = new Vector3(0, 0.7f, 0);
			var camera = Add<Camera>(cameraObject);
			// The hand picker turns with the view (the player's save keeps its rotation as the camera's).
			var handPicker = Add<CHandPicker>(cameraObject);
			Add<AudioListener>(cameraObject);
			var cameraShaker = Add<CCameraShaker>(cameraObject);
			Add<CCameraCulling>(cameraObject);
			GameObject hand = Child(cameraObject, "Hand");
			var handItems = Add<CHandItemController>(hand);
			BuildWeapons(hand, handItems);
			GameObject handBlock = Child(hand, "HandBlock");
			Add<MeshFilter>(handBlock);
			Add<MeshRenderer>(handBlock);
			var handChunk = Add<CInHandChunk>(handBlock);
			GameObject handBlockTransparent = Child(handBlock, "Transparent");
			var handChunkTransparent = Add<MeshFilter>(handBlockTransparent);
			Add<MeshRenderer>(handBlockTransparent);
			var outlineCube = Add<COutlineCube>(Child(player, "OutlineCube", false));
			// The compass is a textured strip in front of the camera; the bed icon slides on it.
			GameObject compassObject = Child(cameraObject, "Compass");
			compassObject.transform.localPosition = new Vector3(0, 0.4f, 1);
			// A strip 0.6 wide: the bed icon slides up to half of it either way.
			var compassMesh = new Mesh();
			compassMesh.vertices = new[] { new Vector3(-0.3f, -0.03f, 0), new Vector3(-0.3f, 0.03f, 0), new Vector3(0.3f, 0.03f, 0), new Vector3(0.3f, -0.03f, 0) };
			compassMesh.uv = new[] { Vector2.zero, new Vector2(0, 1), Vector2.one, new Vector2(1, 0) };
			compassMesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
			Add<MeshFilter>(compassObject).sharedMesh = compassMesh;
			Add<MeshRenderer>(compassObject).material = NewMaterial("Compass");
			var compass = Add<CCompass>(compassObject);
			Set(compass, "bedIcon", Child(compassObject, "BedIcon"));

			// World: chunks, generator, recycler, NPCs, day and night.
			GameObject worldObject = Root("World");
			var world = Add<CWorld>(worldObject);
			var levelGenerator = Add<CLevelGenerator>(worldObject);
			var chunkRecycler = Add<CChunkRecycler>(worldObject);
			// Off until the start-up columns exist: OnDynamicWorldGenerated switches it on.
			chunkRecycler.enabled = false;
			var npcManager = Add<CNpcManager>(worldObject);
			var bloodParticles = Add<CBloodParticleManager>(worldObject);
			GameObject chunks = Child(worldObject, "Chunks");
			GameObject pools = Child(worldObject, "Pools");
			// A flat 10 by 10 plane at the origin, which SetEditorHelpers scales per 10 units over the map editor's plane.
			GameObject ground = Child(worldObject, "GroundCollider");
			Add<BoxCollider>(ground).size = new Vector3(10, 0, 10);
			GameObject editorHelpers = Child(worldObject, "EditorHelpers", false);
			// The centre mark and the X and Z guide bars (CLevelGenerator.SetEditorHelpers scales children 1 and 2).
			Child(editorHelpers, "Center");
			Child(editorHelpers, "AxisX");
			Child(editorHelpers, "AxisZ");
			BoxCollider north = Add<BoxCollider>(Child(worldObject, "NorthCollider"));
			BoxCollider south = Add<BoxCollider>(Child(worldObject, "SouthCollider"));
			BoxCollider east = Add<BoxCollider>(Child(worldObject, "EastCollider"));
			BoxCollider west = Add<BoxCollider>(Child(worldObject, "WestCollider"));

			GameObject dayObject = Root("DayController");
			var dayController = Add<CDayController>(dayObject);
			GameObject sunObject = Child(dayObject, "Sun");
			var sunLight = Add<Light>(sunObject);
			var sun = Add<CSun>(sunObject);

			// HUD and menus.
			GameObject canvasObject = Root("Canvas");
			var canvasRect = canvasObject.AddComponent<RectTransform>();
			canvasRect.sizeDelta = new Vector2(1280, 720);
			Add<Canvas>(canvasObject);
			var canvasScaler = Add<CanvasScaler>(canvasObject);
			canvasScaler.referenceResolution = new Vector2(1280, 720);
			var menuManager = Add<CInGameManager>(canvasObject);
			var rateController = Add<CRateController>(Child(canvasObject, "RateController"));

			GameObject hud = CMainMenuScene.Menu(canvasObject, "InGameMenu");
			hud.GetComponent<CAddMenuComponent>().PauseGame = false;
			var hudMenu = Add<CUIInGameMenu>(hud);
			Button pauseButton = Button(hud, "Pause", "||", hudMenu, nameof(CUIInGameMenu.ButtonPausaMenuAction));
			Text healthText = Label(hud, "Health", "");
			Text armorText = Label(hud, "Armor", "");
			Text dayText = Label(hud, "Day", "");
			CBottomBarManager bottomBar = BuildBottomBar(hud);
			GameObject pickedObject = UIChild(hud, "ItemsPicked", 300, 200);
			var itemPicked = Add<CUIItemPickedManager>(pickedObject);
			var pickedItems = new CUIItemPickedComponent[3];
			for (int i = 0; i < pickedItems.Length; i++)
			{
				// A notice of a picked item: fades in 2 s and moves up one line for each new one.
				GameObject notice = UIChild(pickedObject, "Picked" + i, 300, 40);
				pickedItems[i] = Add<CUIItemPickedComponent>(notice);
				Set(pickedItems[i], "image", Add<Image>(notice));
				Set(pickedItems[i], "itemImage", Add<Image>(UIChild(notice, "Item", 32, 32)));
				Set(pickedItems[i], "itemText", Label(notice, "Text", ""));
				Set(pickedItems[i], "fadeSpeed", 0.5f);
				Set(pickedItems[i], "defaultYPosition", 0f);
				Set(pickedItems[i], "moveYPosition", 40f);
			}
			var joystick = Add<Joystick>(UIChild(hud, "Joystick", 200, 200));
			// The building buttons (CHandPicker.guiBuild), shown while a block is in hand: turn it.
			GameObject rotate = UIChild(hud, "Rotate", 100, 200, false);
			Button(rotate, "RotateForward", ">", playerManager, nameof(CPlayerManager.SwitchAxisMode), true);
			Button(rotate, "RotateBack", "<", playerManager, nameof(CPlayerManager.SwitchAxisMode), false);
			GameObject healthSliderObject = UIChild(hud, "HealthSlider", 300, 30, false);
			var healthSlider = Add<CHealthSlider>(healthSliderObject);
			// CHealthSlider shows health in percent.
			var healthBar = Add<Slider>(UIChild(healthSliderObject, "Slider", 300, 30));
			healthBar.maxValue = 100;
			Set(healthSlider, "slider", healthBar);
			Set(healthSlider, "text", Label(healthSliderObject, "Text", ""));
			GameObject infoObject = UIChild(hud, "PlayerInfo", 200, 60);
			var playerInfo = Add<CInfoPlayerManager>(infoObject);
			Set(playerInfo, "healthIcon", Add<Image>(UIChild(infoObject, "HealthIcon", 30, 30)).gameObject);
			Set(playerInfo, "armorIcon", Add<Image>(UIChild(infoObject, "ArmorIcon", 30, 30)).gameObject);
			// Hidden until the player is hurt (CAdHealthController.ShowButton).
			GameObject healthAdObject = UIChild(hud, "HealthAd", 200, 60, false);
			var healthAd = Add<CAdHealthController>(healthAdObject);
			Set(healthAd, "healthButton", Button(healthAdObject, "WatchAd", "+ health", healthAd, nameof(CAdHealthController.ButtonShowAdAction)));
			Set(healthAd, "healthText", Label(healthAdObject, "Text", ""));
			GameObject painObject = UIChild(hud, "PainHUD", 1280, 720);
			var painHud = Add<CPainHUD>(painObject);
			Set(painHud, "painOverlay", Add<Image>(UIChild(painObject, "Overlay", 1280, 720, false)));
			Set(painHud, "directionArrow", Add<Image>(UIChild(painObject, "Arrow", 100, 100, false)));
			GameObject filterObject = UIChild(hud, "Filter", 1280, 720);
			var filter = Add<CFilterController>(filterObject);
			Set(filter, "filter", Add<Image>(filterObject));
			GameObject nightFadeObject = UIChild(hud, "NightFade", 1280, 720);
			var nightFade = Add<CFadeImageComponent>(nightFadeObject);
			Set(nightFade, "image", Add<Image>(nightFadeObject));
			// The tooltip sizes its own rectangle to its text.
			GameObject tooltipObject = UIChild(hud, "Tooltip", 400, 60);
			var tooltip = Add<CTooltipController>(tooltipObject);
			Set(tooltip, "tooltipBg", Add<Image>(tooltipObject));
			Set(tooltip, "tooltipText", Label(tooltipObject, "Text", ""));
			GameObject blockParticles = Child(worldObject, "BlockParticles");
			Add<ParticleSystem>(blockParticles);

			GameObject pause = CMainMenuScene.Menu(canvasObject, "PausaMenu");
			var pauseMenu = Add<CUIPausaMenu>(pause);
			Button(pause, "Resume", "Resume", pauseMenu, nameof(CUIPausaMenu.ButtonBackToGameAction));
			Button(pause, "Options", "Options", pauseMenu, nameof(CUIPausaMenu.ButtonOptionsMenuAction));
			Button(pause, "LoadGame", "Load game", pauseMenu, nameof(CUIPausaMenu.ButtonLoadGameMenuAction));
			Button(pause, "Rename", "Rename world", pauseMenu, nameof(CUIPausaMenu.ButtonRenameGameMenuAction));
			Button(pause, "MainMenu", "Main menu", pauseMenu, nameof(CUIPausaMenu.ButtonBackToMainMenuAction));
			Text version = Label(pause, "Version", "");

			GameObject options = CMainMenuScene.Menu(canvasObject, "InGameOptionsMenu");
			CMainMenuScene.BuildOptions(options, true);

			GameObject death = CMainMenuScene.Menu(canvasObject, "DeathMenu");
			death.GetComponent<CAddMenuComponent>().PauseGame = false;
			var deathMenu = Add<CUIDeathMenu>(death);
			Button(death, "Respawn", "Respawn", deathMenu, nameof(CUIDeathMenu.ButtonRespawnAction));
			Button(death, "LoadGame", "Load game", deathMenu, nameof(CUIDeathMenu.ButtonLoadGameMenuAction));
			Button(death, "MainMenu", "Main menu", deathMenu, nameof(CUIDeathMenu.ButtonBackToMainMenuAction));

			GameObject help = CMainMenuScene.Menu(canvasObject, "FirstStartHelp");
			var startHelp = Add<CUIStartHelp>(help);
			Label(help, "Text", "Build, mine and survive the nights.");
			Button(help, "OK", "OK", startHelp, nameof(CUIStartHelp.ButtonOK));
			// Made after the help, so the help's own Escape (which records it as shown) runs first.
			Add<CInputController>(controllerObject);

			GameObject rename = CMainMenuScene.Menu(canvasObject, "RenameMenu");
			var renameMenu = Add<CUIRenameMenu>(rename);
			Text renameText;
			Text renamePlaceholder;
			InputField renameField = InputField(rename, "WorldName", out renameText, out renamePlaceholder);
			Button(rename, "Rename", "Rename", renameMenu, nameof(CUIRenameMenu.ButtonRenameGameAction));
			Button(rename, "Back", "Back", renameMenu, nameof(CUIRenameMenu.ButtonBackToGameAction));

			GameObject cross = CMainMenuScene.Menu(canvasObject, "CrossMenu");
			cross.GetComponent<CAddMenuComponent>().PauseGame = false;
			var crossMenu = Add<CCrossMenuManager>(cross);
			Button(cross, "Back", "Back", crossMenu, nameof(CCrossMenuManager.ButtonBackToGameAction));
			BuildCrossMenu(cross, crossMenu, canvasRect, canvasScaler);

			GameObject chest = CMainMenuScene.Menu(canvasObject, "ChestMenu");
			chest.GetComponent<CAddMenuComponent>().PauseGame = false;
			var chestMenu = Add<CChestMenuManager>(chest);
			chestMenu.inventoryChestMenuScript = ItemList(chest, "InventoryGrid", Menu.InventoryChest);
			chestMenu.chestChestMenuScript = ItemList(chest, "ChestGrid", Menu.ChestChest);
			Set(chestMenu.chestChestMenuScript, "itemNamePrefix", "ChestItem");
			Button(chest, "Back", "Back", chestMenu, nameof(CChestMenuManager.Close));

			// The load lists of the pause and death menus.
			GameObject loadPause = CMainMenuScene.Menu(canvasObject, "LoadGamePausaMenu");
			CMainMenuScene.BuildLoadList(loadPause);
			Button(loadPause, "Back", "Back", Add<CUIPauseLoadGameMenu>(loadPause), nameof(CUIPauseLoadGameMenu.ButtonBack));
			GameObject loadDeath = CMainMenuScene.Menu(canvasObject, "LoadGameDeathMenu");
			loadDeath.GetComponent<CAddMenuComponent>().PauseGame = false;
			CMainMenuScene.BuildLoadList(loadDeath);
			Button(loadDeath, "Back", "Back", Add<CUIPauseLoadGameMenu>(loadDeath), nameof(CUIPauseLoadGameMenu.ButtonBack));

			GameObject rate = CMainMenuScene.Menu(canvasObject, "RateMenu");
			Label(rate, "Question", "Do you like the game? Rate it!");
			Button(rate, "Later", "Later", menuManager, nameof(CMenuManager.CloseActualMenu), true);

			GameObject loading = UIChild(canvasObject, "LoadingScreen", 1280, 720, false);
			var loadingScreen = Add<CUILoadingScreen>(loading);
			Text progress = Label(loading, "Progress", "0 %");
			GameObject commercial = UIChild(canvasObject, "CommercialBreak", 1280, 720, false);
			var commercialBreak = Add<CUICommercialBreak>(commercial);
			Text commercialNumber = Label(commercial, "Number", "");

			// Serialized references of the controller.
			Set(controller, "inGameManager", menuManager);
			Set(controller, "playerManager", playerManager);
			Set(controller, "playerTransform", player.transform);
			Set(controller, "bottomBar", bottomBar);
			Set(controller, "crossMenu", crossMenu);
			Set(controller, "chestMenu", chestMenu);
			Set(controller, "world", world);
			Set(controller, "handPicker", handPicker);
			Set(controller, "handItemController", handItems);
			Set(controller, "npcManager", npcManager);
			Set(controller, "levelGenerator", levelGenerator);
			Set(controller, "dayController", dayController);
			Set(controller, "firstPersonController", firstPerson);
			Set(controller, "uItemPickedManager", itemPicked);
			Set(controller, "spriteCache", spriteCache);
			Set(controller, "hudMenu", hudMenu);
			Set(controller, "autosaveController", autosave);
			Set(controller, "loadingScreen", loadingScreen);
			Set(controller, "commercialBreakScreen", commercialBreak);
			Set(controller, "chunkRecycler", chunkRecycler);
			Set(controller, "playeraCamera3D", camera);
			Set(controller, "tooltipController", tooltip);
			Set(controller, "fpsDisplay", fps);

			Material chunkMaterial = NewMaterial("Chunk");
			Material chunkTransparent = NewMaterial("ChunkTransparent");
			Set(spriteCache, "chunkMaterialNonTransparent", chunkMaterial);
			Set(spriteCache, "chunkMaterialTransparent", chunkTransparent);
			Set(spriteCache, "inHandMaterialNonTransparent", NewMaterial("InHand"));
			Set(spriteCache, "inHandMaterialTransparent", NewMaterial("InHandTransparent"));

			// Player.
			Set(firstPerson, "cameraTransform", cameraObject.transform);
			Set(playerManager, "handChunk", handChunk);
			Set(playerManager, "healthText", healthText);
			Set(playerManager, "armorText", armorText);
			Set(playerManager, "cameraShaker", cameraShaker);
			Set(playerManager, "liveCoroutines", liveCoroutines);
			Set(playerManager, "painHud", painHud);
			Set(playerManager, "hudFilterController", filter);
			Set(playerManager, "healthAdButtonController", healthAd);
			Set(painHud, "cameraTransform", cameraObject.transform);
			Set(filter, "cam", camera);
			Set(handChunk, "meshFilterTransparent", handChunkTransparent);
			Set(handPicker, "outlineBox", outlineCube);
			Set(handPicker, "handChunk", handChunk);
			Set(handPicker, "cameraTransform", cameraObject.transform);
			Set(handPicker, "bloodParticleManager", bloodParticles);
			Set(handPicker, "guiBuild", new[] { rotate });
			handPicker.handWeapon = handItems;
			Set(handPicker, "joystick", joystick);
			Set(handPicker, "healthSlider", healthSlider);
			Set(handPicker, "InfoPlayerManager", playerInfo);
			Set(handPicker, "blockParticleSystem", blockParticles);
			Set(handPicker, "blockParticleMaterial", NewMaterial("BlockParticles"));

			// World.
			Set(world, "chunkPrefabGO", CPrefabs.Chunk);
			Set(world, "chunkContainer", chunks.transform);
			Set(world, "poolManager", NewPool(pools.transform, CPrefabs.WorldPool));
			var npcPrefabs = new CPoolIdBase[CNpcPrefabs.All.Length];
			for (int i = 0; i < npcPrefabs.Length; i++)
			{
				npcPrefabs[i] = CNpcPrefabs.All[i].GetComponent<CPoolIdBase>();
			}
			Set(npcManager, "poolManager", NewPool(pools.transform, npcPrefabs));
			Set(npcManager, "spawningBlocks", new[] { EBlockType.Grass, EBlockType.Sand, EBlockType.SnowGround, EBlockType.Ground });
			// A new animal or enemy is tried every 10 s (our number; left at 0 one was tried every frame).
			Set(npcManager, "spawningTimer", 10f);
			Set(bloodParticles, "poolManager", NewPool(pools.transform, CPrefabs.BloodPool));
			Set(levelGenerator, "editorHelpers", editorHelpers);
			Set(levelGenerator, "groundCollider", ground);
			Set(levelGenerator, "northCollider", north);
			Set(levelGenerator, "southCollider", south);
			Set(levelGenerator, "eastCollider", east);
			Set(levelGenerator, "westCollider", west);
			Set(dayController, "skybox", NewMaterial("Skybox"));
			Set(dayController, "chunkMaterial", chunkMaterial);
			Set(dayController, "chunkTransparentMaterial", chunkTransparent);
			Set(dayController, "uiText", dayText);
			Set(dayController, "sun", sun);
			Set(dayController, "nightBeginsFadeComponent", nightFade);
			Set(sun, "sunLight", sunLight);
			// Full daylight (our number; left at 0 the sun never shone).
			Set(sun, "intensity", 1f);

			// Menus.
			Set(menuManager, "menus", new[]
			{
				hud.GetComponent<CAddMenuComponent>(),
				pause.GetComponent<CAddMenuComponent>(),
				options.GetComponent<CAddMenuComponent>(),
				death.GetComponent<CAddMenuComponent>(),
				help.GetComponent<CAddMenuComponent>(),
				rename.GetComponent<CAddMenuComponent>(),
				cross.GetComponent<CAddMenuComponent>(),
				chest.GetComponent<CAddMenuComponent>(),
				loadPause.GetComponent<CAddMenuComponent>(),
				loadDeath.GetComponent<CAddMenuComponent>(),
				rate.GetComponent<CAddMenuComponent>()
			});
			CEditorMenus.Build(canvasObject, menuManager);
			Set(menuManager, "uiRectTransforms", new RectTransform[0]);
			Set(menuManager, "rateController", rateController);
			Set(rateController, "menuManager", menuManager);
			// The HUD pieces hidden while the loading screen shows.
			Set(hudMenu, "hudObjects", new[]
			{
				pauseButton.gameObject, healthText.gameObject, armorText.gameObject, dayText.gameObject,
				bottomBar.gameObject, joystick.gameObject, infoObject, rotate
			});
			Set(hudMenu, "bannerBackground", UIChild(hud, "BannerBackground", 1280, 100, false).GetComponent<RectTransform>());
			Set(pauseMenu, "versionText", version);
			Set(renameMenu, "inputField", renameField);
			Set(loadingScreen, "progressText", progress);
			Set(commercialBreak, "numberText", commercialNumber);
			Set(itemPicked, "uiItems", pickedItems);

			Finish();
		}

		/// <summary>
		/// Weapons in hand: per weapon kind a CWeaponController ("Knife", "Spear", ...) with four
		/// models (wooden, stone, iron, diamond), each animated; the bow's models bend (CWeapon2).
		/// The arrow is a prefab instantiated when shooting. A blow's clip hits halfway (Attack) and
		/// lets the hand strike again at its end (EnableDamage); the bow's release clip shoots.
		/// </summary>
		private static void BuildWeapons(GameObject pHand, CHandItemController pHandItems)
		{
			string[] kinds = { "knife", "spear", "shovel", "axe", "pickAxe", "hammer", "bow" };
			string[] materials = { "Wooden", "Stone", "Iron", "Diamond" };
			var blows = new RuntimeAnimatorController();
			AnimationClip blow = Clip(0.4f, "Attack", 0.2f, "EnableDamage", 0.4f);
			blows.AddTransition("Attack", blow);
			blows.AddTransition("Swing", blow);
			blows.AddTransition("Dig", blow);
			var bowShots = new RuntimeAnimatorController();
			bowShots.AddTransition("Shoot", Clip(0.2f, "Shoot", 0f, "EnableDamage", 0.2f));
			foreach (string kind in kinds)
			{
				GameObject controllerObject = Child(pHand, char.ToUpperInvariant(kind[0]) + kind.Substring(1));
				var controller = Add<CWeaponController>(controllerObject);
				var models = new GameObject[materials.Length];
				for (int i = 0; i < materials.Length; i++)
				{
					models[i] = Child(controllerObject, materials[i], false);
					Add<Animator>(models[i]).runtimeAnimatorController = kind == "bow" ? bowShots : blows;
					var filter = Add<MeshFilter>(models[i]);
					filter.sharedMesh = new Mesh();
					Add<MeshRenderer>(models[i]);
					if (kind == "bow")
					{
						var bow = Add<CWeapon2>(models[i]);
						Set(bow, "offsetUV", new Vector2[materials.Length]);
						Set(bow, "offsetUV2", new Vector2[materials.Length]);
					}
					else
					{
						Add<CWeapon>(models[i]);
					}
				}
				Set(controller, "weapons", models);
				Set(pHandItems, kind, controller);
			}
			Set(pHandItems, "arrowPrefab", CPrefabs.Arrow);
		}

		/// <summary>A clip of pLength seconds calling the methods pEvents names at the times after each name.</summary>
		private static AnimationClip Clip(float pLength, params object[] pEvents)
		{
			var clip = new AnimationClip { length = pLength };
			for (int i = 0; i < pEvents.Length; i += 2)
			{
				clip.AddEvent(new AnimationEvent { functionName = (string)pEvents[i], time = (float)pEvents[i + 1] });
			}
			return clip;
		}

		/// <summary>
		/// The hotbar: slots "Slot0".."Slot6" (click selects) and "Inventory" (opens the cross menu).
		/// </summary>
		private static CBottomBarManager BuildBottomBar(GameObject pHud)
		{
			GameObject barObject = UIChild(pHud, "BottomBar", 700, 100);
			var bar = Add<CBottomBarManager>(barObject);
			var frames = new Image[C_BAR_SLOTS];
			var images = new Image[C_BAR_SLOTS];
			var counters = new Text[C_BAR_SLOTS];
			for (int i = 0; i < C_BAR_SLOTS; i++)
			{
				Button slot = Button(barObject, "Slot" + i, null, bar, nameof(CBottomBarManager.ItemClick), i);
				frames[i] = slot.GetComponent<Image>();
				images[i] = Add<Image>(UIChild(slot.gameObject, "Item", 80, 80));
				counters[i] = Label(slot.gameObject, "Count", "");
			}
			Button(barObject, "Inventory", "...", bar, nameof(CBottomBarManager.ItemInventoryClick));
			Set(bar, "barItemFrames", frames);
			Set(bar, "barItemImages", images);
			Set(bar, "barItemCounters", counters);
			return bar;
		}

		/// <summary>
		/// The cross menu's four tabs (0 armour, 1 crafting, 2 blocks, 3 fusion), switched by
		/// CBookmarks; tab buttons "ArmorTab", "CraftTab", "BlocksTab", "FusionTab".
		/// </summary>
		private static void BuildCrossMenu(GameObject pCross, CCrossMenuManager pCrossMenu, RectTransform pHud, CanvasScaler pScaler)
		{
			var bookmarks = Add<CBookmarks>(pCross);
			Button(pCross, "ArmorTab", "Armor", pCrossMenu, nameof(CCrossMenuManager.ArmorClick));
			Button(pCross, "CraftTab", "Craft", pCrossMenu, nameof(CCrossMenuManager.CraftClick));
			Button(pCross, "BlocksTab", "Blocks", pCrossMenu, nameof(CCrossMenuManager.BlockClick));
			Button(pCross, "FusionTab", "Fusion", pCrossMenu, nameof(CCrossMenuManager.FusionClick));

			// Blocks: the player's inventory grid.
			GameObject blocksPage = UIChild(pCross, "BlocksPage", 1000, 500);
			var inventory = Add<CInventoryManager>(blocksPage);
			CInventoryMenuScript inventoryGrid = Grid<CInventoryMenuScript>(blocksPage, "InventoryGrid");
			Set(inventory, "inventoryMenuScript", inventoryGrid);

			// Armour: what is worn (4 slots) and the armour items owned.
			GameObject armorPage = UIChild(pCross, "ArmorPage", 1000, 500);
			var armor = Add<CArmorManager>(armorPage);
			GameObject armorTable = UIChild(armorPage, "Items", 700, 400);
			var worn = new CArmorItemComponent[4];
			for (int i = 0; i < worn.Length; i++)
			{
				GameObject slot = UIChild(armorPage, "Worn" + i, 75, 75);
				worn[i] = Add<CArmorItemComponent>(slot);
				Set(worn[i], "frameImage", Add<Image>(slot));
				Set(worn[i], "itemImage", Add<Image>(UIChild(slot, "Item", 60, 60)));
				Set(worn[i], "itemAmountText", Label(slot, "Amount", ""));
				Set(worn[i], "armorManager", armor);
				// A worn slot holds its piece as equipped: tapping it takes the piece off.
				worn[i].IsEquiped = true;
				Add<Button>(slot).onClick.AddPersistentListener(worn[i], nameof(CArmorItemComponent.Select));
			}
			Set(armor, "blockManager", inventory);
			Set(armor, "armorItemPrefab", CPrefabs.ArmorItem);
			Set(armor, "itemsTableTransform", armorTable.GetComponent<RectTransform>());
			Set(armor, "playerArmor", worn);
			Set(armor, "scrollbar", Add<Scrollbar>(UIChild(armorPage, "Scrollbar", 20, 400)));
			Set(armor, "armorText", Label(armorPage, "ArmorValue", ""));
			Set(armor, "playerModel", Child(armorPage, "PlayerModel"));

			// Crafting: recipe tiles, the resources of the chosen recipe, the production queue.
			GameObject craftPage = UIChild(pCross, "CraftPage", 1000, 500);
			var crafting = Add<CCraftingManager>(craftPage);
			GameObject craftTable = UIChild(craftPage, "Items", 700, 400);
			Button(craftPage, "TabBlock", "Blocks", crafting, nameof(CCraftingManager.TabBlockClick));
			Button(craftPage, "TabFood", "Food", crafting, nameof(CCraftingManager.TabFoodClick));
			Button(craftPage, "TabArmor", "Armor", crafting, nameof(CCraftingManager.TabArmorClick));
			Button(craftPage, "TabWeapon", "Weapons", crafting, nameof(CCraftingManager.TabWeaponClick));
			Set(crafting, "craftingItemPrefab", CPrefabs.CraftingItem);
			Set(crafting, "itemsTableTransform", craftTable.GetComponent<RectTransform>());
			Set(crafting, "columns", 4);
			Set(crafting, "resourceSources", Sources(craftPage, 4));
			Set(crafting, "waitingItems", Waiting(craftPage, 4));

			// Fusion (furnace): items to melt, the fuel, the queue.
			GameObject fusionPage = UIChild(pCross, "FusionPage", 1000, 500);
			var fusion = Add<CFusionManager>(fusionPage);
			Button(fusionPage, "TabResource", "Resources", fusion, nameof(CFusionManager.TabResourceClick));
			Button(fusionPage, "TabEnergy", "Energy", fusion, nameof(CFusionManager.TabEnergyClick));
			Set(fusion, "itemsMenu", Grid<CItemListMenuScript>(fusionPage, "FusionGrid"));
			Set(fusion, "resourceSource", Sources(fusionPage, 1)[0]);
			Set(fusion, "energyText", Label(fusionPage, "Energy", ""));
			Set(fusion, "waitingItems", Waiting(fusionPage, 4));

			GameObject[] pages = { armorPage, craftPage, blocksPage, fusionPage };
			Set(bookmarks, "pages", pages);
			Set(pCrossMenu, "hudRectTransform", pHud);
			Set(pCrossMenu, "hudCanvasScaler", pScaler);
			Set(pCrossMenu, "tabsObject", pages);
			Set(pCrossMenu, "inventoryManager", inventory);
			Set(pCrossMenu, "craftingManager", crafting);
			Set(pCrossMenu, "armorManager", armor);
			Set(pCrossMenu, "fusionManager", fusion);
			Set(pCrossMenu, "tabsManager", bookmarks);
		}

		/// <summary>An item grid of the chest menu.</summary>
		private static CItemListMenuScript ItemList(GameObject pParent, string pName, Menu pMenu)
		{
			CItemListMenuScript grid = Grid<CItemListMenuScript>(pParent, pName);
			Set(grid, "menu", pMenu);
			return grid;
		}

		/// <summary>An inventory grid: its tiles go under "Table", inside "Viewport".</summary>
		private static T Grid<T>(GameObject pParent, string pName) where T : CInventoryMenuScript
		{
			GameObject gridObject = UIChild(pParent, pName, 700, 400);
			var grid = Add<T>(gridObject);
			GameObject viewport = UIChild(gridObject, "Viewport", 300, 400);
			GameObject table = UIChild(viewport, "Table", 700, 400);
			Set(grid, "inventoryItemPrefab", CPrefabs.InventoryItem);
			Set(grid, "inventoryItemSpace", 80f);
			Set(grid, "itemsTableTransform", table.GetComponent<RectTransform>());
			Set(grid, "startPos", new Vector2(40, -40));
			Set(grid, "endPosX", 10f);
			return grid;
		}

		/// <summary>Resource slots (icon and amount) of a production page.</summary>
		private static CItemSource[] Sources(GameObject pPage, int pCount)
		{
			var sources = new CItemSource[pCount];
			for (int i = 0; i < pCount; i++)
			{
				GameObject slot = UIChild(pPage, "Resource" + i, 60, 60);
				sources[i] = Add<CItemSource>(slot);
				Set(sources[i], "sourceIcon", Add<Image>(slot));
				Set(sources[i], "sourceAmount", Label(slot, "Amount", ""));
			}
			return sources;
		}

		/// <summary>Production queue slots (icon, time, multiplier) of a production page.</summary>
		private static CCraftingItemWaiting[] Waiting(GameObject pPage, int pCount)
		{
			var waiting = new CCraftingItemWaiting[pCount];
			for (int i = 0; i < pCount; i++)
			{
				GameObject slot = UIChild(pPage, "Waiting" + i, 60, 60);
				waiting[i] = Add<CCraftingItemWaiting>(slot);
				Set(waiting[i], "itemIcon", Add<Image>(slot));
				Set(waiting[i], "timeText", Label(slot, "Time", ""));
				Set(waiting[i], "multiplier", Label(slot, "Multiplier", ""));
			}
			return waiting;
		}

		private static Material NewMaterial(string pName)
		{
			var material = new Material(Shader.Find("Standard"));
			material.name = pName;
			return material;
		}

		/// <summary>An object pool of pPrefabs (none: its prefabs come with a later issue).</summary>
		private static CPoolControllerBase NewPool(Transform pHolder, params CPoolIdBase[] pPrefabs)
		{
			var pool = new CPoolControllerBase();
			Set(pool, "prefabs", pPrefabs);
			Set(pool, "poolHolder", pHolder);
			return pool;
		}
	}
}
