// Stands in for the main-menu scene file: its objects, the game's components on them, their
// serialized references and the UI bindings, made in code.
using CraftingDead;
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;
using static Host.CSceneKit;

namespace Host
{
	/// <summary>
	/// Builds the main-menu scene (CCraftingDead.C_MAIN_MENU_SCENE). Object names are what device
	/// commands use (<c>click NAME</c>):
	/// <list type="bullet">
	/// <item>a managed menu's object is named as the code opens it ("CreateNewWorld", "OptionsMenu",
	/// "RemoveSaveMapMenu", "RateMenu"); the base panel is "MainMenu";</item>
	/// <item>a widget is named by what it does, in one word (CreateWorld, Options, MoreGames, Rate,
	/// Exit, WorldName, Survival, Creative, Create, Previous, Next, RenderDistance, Sensitivity,
	/// Volume, Blood, Remove, Cancel, RateNow, Later); "Back" closes whichever menu it is in;</item>
	/// <item>the load list's buttons are named by the game ("ButtonLoadWorld_&lt;world&gt;"), each with a
	/// "Delete" child: <c>click ButtonLoadWorld_MyWorld/Delete</c>.</item>
	/// </list>
	/// </summary>
	public static class CMainMenuScene
	{
		/// <summary>
		/// The texture packs offered on the create-world menu, in carousel order.
		/// </summary>
		public static readonly CTexturePackManager.ETexturePack[] TexturePacks =
		{
			CTexturePackManager.ETexturePack.Normal,
			CTexturePackManager.ETexturePack.Realistic,
			CTexturePackManager.ETexturePack.Savanna
		};

		/// <summary>
		/// Scene builder: registered with SceneManager.RegisterScene.
		/// </summary>
		public static void Build()
		{
			CSoundAssets.AddObserver();

			// Camera the menu controller shakes.
			GameObject cameraObject = Root("Main Camera");
			cameraObject.tag = "MainCamera";
			Add<Camera>(cameraObject);
			Add<AudioListener>(cameraObject);
			var cameraShaker = Add<CCameraShaker>(cameraObject);

			// The rate timer wakes before the menu manager, which configures it in its Awake.
			GameObject rateObject = Root("RateController");
			var rateController = Add<CRateController>(rateObject);

			GameObject controllerObject = Root("MainGameController");
			var mainGameController = Add<CMainGameController>(controllerObject);

			GameObject canvasObject = Root("Canvas");
			canvasObject.AddComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
			Add<Canvas>(canvasObject);
			var menuManager = Add<CMainMenuManager>(canvasObject);
			var helpController = Add<CHelperMenuController>(canvasObject);

			// Base panel: open whenever no managed menu is.
			GameObject mainPanel = UIChild(canvasObject, "MainMenu", 1280, 720);
			var uiMainMenu = Add<CUIMainMenu>(mainPanel);
			Button createWorld = Button(mainPanel, "CreateWorld", "Create new world", uiMainMenu, nameof(CUIMainMenu.ButtonCreateNewWorldAction));
			Add<CScaleAnimationComponent>(createWorld.gameObject);
			Button(mainPanel, "Options", "Options", uiMainMenu, nameof(CUIMainMenu.ButtonOptionsAction));
			Button(mainPanel, "MoreGames", "More games", uiMainMenu, nameof(CUIMainMenu.ButtonMoreGamesAction));
			Button(mainPanel, "Rate", "Rate", uiMainMenu, nameof(CUIMainMenu.ButtonRate));
			Button(mainPanel, "Exit", "Exit", menuManager, nameof(CMainMenuManager.ExitApp));
			CUILoadingBlockMenu loadList = BuildLoadList(mainPanel);

			// Managed menus (saved inactive; the menu manager shows them).
			GameObject createMenu = Menu(canvasObject, "CreateNewWorld");
			GameObject arrowRight;
			CUILoadingScreen loadingScreen = BuildLoadingScreen(canvasObject);
			BuildCreateNewWorld(createMenu, loadingScreen, out arrowRight);

			GameObject optionsMenu = Menu(canvasObject, "OptionsMenu");
			BuildOptions(optionsMenu, false);

			GameObject removeMenu = Menu(canvasObject, "RemoveSaveMapMenu");
			Label(removeMenu, "Question", "Remove the saved world?");
			Button(removeMenu, "Remove", "Remove", loadList, nameof(CUILoadingBlockMenu.RemoveSave));
			Button(removeMenu, "Cancel", "Cancel", loadList, nameof(CUILoadingBlockMenu.CloseMenu));

			GameObject rateMenu = Menu(canvasObject, "RateMenu");
			Label(rateMenu, "Question", "Do you like the game? Rate it!");
			Button(rateMenu, "RateNow", "Rate now", uiMainMenu, nameof(CUIMainMenu.ButtonRate));
			Button(rateMenu, "Later", "Later", menuManager, nameof(CMenuManager.CloseActualMenu), true);

			// Serialized references.
			Set(mainGameController, "mainCamera", cameraShaker);
			Set(mainGameController, "MenuManager", menuManager);
			Set(mainGameController, "helpController", helpController);
			Set(menuManager, "menus", new[]
			{
				createMenu.GetComponent<CAddMenuComponent>(),
				optionsMenu.GetComponent<CAddMenuComponent>(),
				removeMenu.GetComponent<CAddMenuComponent>(),
				rateMenu.GetComponent<CAddMenuComponent>()
			});
			Set(menuManager, "rateController", rateController);
			Set(rateController, "menuManager", menuManager);
			Set(helpController, "buttonArrowRight", arrowRight);
			Set(helpController, "buttonNewGame", createWorld.gameObject);

			Finish();
		}

		/// <summary>
		/// A managed menu: an inactive panel named as the code opens it, registered through its
		/// CAddMenuComponent.
		/// </summary>
		public static GameObject Menu(GameObject pCanvas, string pName)
		{
			GameObject menu = UIChild(pCanvas, pName, 1280, 720, false);
			Add<CAddMenuComponent>(menu);
			return menu;
		}

		/// <summary>
		/// A saved-worlds list ("LoadGameList", on the main panel and in the game's load menus): one
		/// CUILoadGameButton per save, made from the prefab in <see cref="CPrefabs.LoadGameButton"/>.
		/// </summary>
		public static CUILoadingBlockMenu BuildLoadList(GameObject pParent)
		{
			GameObject listObject = UIChild(pParent, "LoadGameList", 600, 400);
			var list = Add<CUILoadingBlockMenu>(listObject);
			GameObject container = UIChild(listObject, "Container", 600, 0);
			GameObject scrollObject = UIChild(listObject, "LoadGameScrollbar", 20, 400);
			var scrollbar = Add<Scrollbar>(scrollObject);
			scrollbar.onValueChanged.AddPersistentListener(list, nameof(CUILoadingBlockMenu.ScrollBarValueChanged));
			GameObject emptyInfo = UIChild(listObject, "EmptyInfo", 400, 60, false);
			Label(emptyInfo, "Text", "No saved worlds yet");

			Set(list, "loadButtonPrefab", CPrefabs.LoadGameButton);
			Set(list, "containerTransform", container.GetComponent<RectTransform>());
			Set(list, "buttonXPosition", 150f);
			Set(list, "startPosition", new Vector2(0, -60));
			Set(list, "scrollBarGameObject", scrollbar);
			Set(list, "containerAnchoredDeltaY", 0f);
			Set(list, "emptyInfoBlock", emptyInfo);
			return list;
		}

		/// <summary>
		/// The loading screen shown while the game scene loads (saved inactive).
		/// </summary>
		private static CUILoadingScreen BuildLoadingScreen(GameObject pCanvas)
		{
			GameObject screen = UIChild(pCanvas, "LoadingScreen", 1280, 720, false);
			var loadingScreen = Add<CUILoadingScreen>(screen);
			Text progress = Label(screen, "Progress", "0 %");
			Set(loadingScreen, "progressText", progress);
			return loadingScreen;
		}

		/// <summary>
		/// The create-world menu: name field, game mode, texture-pack carousel, create and back.
		/// </summary>
		private static void BuildCreateNewWorld(GameObject pMenu, CUILoadingScreen pLoadingScreen, out GameObject pArrowRight)
		{
			var createWorld = Add<CUICreateNewWorld>(pMenu);
			Text worldNameText;
			Text worldNamePlaceholder;
			InputField(pMenu, "WorldName", out worldNameText, out worldNamePlaceholder);

			GameObject modes = UIChild(pMenu, "GameMode", 400, 40);
			var group = Add<ToggleGroup>(modes);
			Toggle survival = Toggle(modes, "Survival", "Survival", true, group);
			Toggle creative = Toggle(modes, "Creative", "Creative", false, group);

			Button(pMenu, "Create", "Create", createWorld, nameof(CUICreateNewWorld.ButtonNewGameAction));
			Button(pMenu, "Back", "Back", createWorld, nameof(CUICreateNewWorld.ButtonBackAction));

			// Texture-pack carousel: CUITexturePack finds CTexturePackManager on its own object.
			GameObject packObject = UIChild(pMenu, "TexturePack", 400, 300);
			var packManager = Add<CTexturePackManager>(packObject);
			var packUI = Add<CUITexturePack>(packObject);
			GameObject arrowLeft = Button(packObject, "Previous", "<", packUI, nameof(CUITexturePack.button_Left)).gameObject;
			pArrowRight = Button(packObject, "Next", ">", packUI, nameof(CUITexturePack.button_Right)).gameObject;
			Add<CScaleAnimationComponent>(pArrowRight);
			GameObject illustrations = UIChild(packObject, "Illustrations", 1200, 300);
			Image illustrationPrev = Add<Image>(UIChild(illustrations, "IllustrationPrev", 400, 300));
			Image illustration = Add<Image>(UIChild(illustrations, "Illustration", 400, 300));
			Image illustrationNext = Add<Image>(UIChild(illustrations, "IllustrationNext", 400, 300));
			Text packName = Label(packObject, "TexturePackName", "");

			var packs = new CTexturePack[TexturePacks.Length];
			for (int i = 0; i < packs.Length; i++)
			{
				packs[i] = new CTexturePack { namePack = TexturePacks[i], ilustration = CPrefabs.PackIllustration(TexturePacks[i]) };
			}

			Set(createWorld, "toggleCreative", creative);
			Set(createWorld, "toggleSurvival", survival);
			Set(createWorld, "worldNameText", worldNameText);
			Set(createWorld, "worldNamePlaceholder", worldNamePlaceholder);
			Set(createWorld, "loadingScreen", pLoadingScreen);
			Set(createWorld, "texturePackManager", packManager);
			Set(packManager, "texturePacks", packs);
			Set(packUI, "arrowRight", pArrowRight);
			Set(packUI, "arrowLeft", arrowLeft);
			Set(packUI, "imageIlustration", illustration);
			Set(packUI, "imageIlustrationNext", illustrationNext);
			Set(packUI, "imageIlustrationPrev", illustrationPrev);
			Set(packUI, "textIlustration", packName);
			Set(packUI, "containerIlustration", illustrations);
			Set(packUI, "menuMaterial", CPrefabs.MenuMaterial);
		}

		/// <summary>
		/// The options menu (main menu: pInGame false; the game scene uses it with true).
		/// Slider ranges: render distance 2..10 (times 10 in the settings), sensitivity 0..10,
		/// volume 0..1.
		/// </summary>
		public static CUIOptionsMenu BuildOptions(GameObject pMenu, bool pInGame)
		{
			var options = Add<CUIOptionsMenu>(pMenu);
			Slider renderDistance = Slider(pMenu, "RenderDistance", 2, 10, false, options, nameof(CUIOptionsMenu.SliderRenderDistanceMove));
			Slider sensitivity = Slider(pMenu, "Sensitivity", 0, 10, false, options, nameof(CUIOptionsMenu.SliderSensitivityMove));
			Slider volume = Slider(pMenu, "Volume", 0, 1, false, options, nameof(CUIOptionsMenu.SliderSoundVolumeMove));
			Toggle blood = Toggle(pMenu, "Blood", "Blood", true, null, options, nameof(CUIOptionsMenu.ToggleBloodEnabled));
			Button(pMenu, "Back", "Back", options, nameof(CUIOptionsMenu.ButtonBack));

			Set(options, "renderDistanceSlider", renderDistance);
			Set(options, "sensitivitySlider", sensitivity);
			Set(options, "soundVolumeSlider", volume);
			Set(options, "bloodEnabled", blood);
			Set(options, "inGame", pInGame);
			return options;
		}
	}
}
