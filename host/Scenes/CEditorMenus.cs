// Stands in for the editor part of the game scene file: the menus of the editor modes (EditorPoi,
// EditorMap) with their serialized references, list-button prefabs and UI bindings, made in code.
using System.Linq;
using System.Reflection;
using CraftingDead;
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;
using static Host.CSceneKit;

namespace Host
{
	/// <summary>
	/// Builds the editor menus of the game scene, named as the code opens them: "EditorMenu" (the
	/// editors' pause menu: Resume, Options, SaveEditor, LoadEditor, MainMenu),
	/// "InGameEditorOptionsMenu", "SaveEditorMenu" (Name field, one "ButtonSavePOI_&lt;name&gt;" per
	/// saved blueprint or map, CreateNew, Back), "ConfirmationDialogMenu" (Yes, No) and
	/// "LoadEditorMenu" (one "ButtonLoadWorldPoi_&lt;name&gt;" per blueprint or map, Back).
	/// </summary>
	public static class CEditorMenus
	{
		/// <summary>
		/// Adds the editor menus to pCanvas and to the menus pMenuManager registers.
		/// </summary>
		public static void Build(GameObject pCanvas, CInGameManager pMenuManager)
		{
			GameObject editor = CMainMenuScene.Menu(pCanvas, "EditorMenu");
			var editorMenu = Add<CUIPausaMenu>(editor);
			Button(editor, "Resume", "Resume", editorMenu, nameof(CUIPausaMenu.ButtonBackToGameAction));
			Button(editor, "Options", "Options", editorMenu, nameof(CUIPausaMenu.ButtonOptionsMenuAction));
			Button(editor, "SaveEditor", "Save", editorMenu, nameof(CUIPausaMenu.ButtonSaveEditorMenuAction));
			Button(editor, "LoadEditor", "Load", editorMenu, nameof(CUIPausaMenu.ButtonLoadEditorMenuAction));
			Button(editor, "MainMenu", "Main menu", editorMenu, nameof(CUIPausaMenu.ButtonBackToMainMenuAction));
			Set(editorMenu, "versionText", Label(editor, "Version", ""));

			GameObject options = CMainMenuScene.Menu(pCanvas, "InGameEditorOptionsMenu");
			CMainMenuScene.BuildOptions(options, true);

			GameObject save = CMainMenuScene.Menu(pCanvas, "SaveEditorMenu");
			var saveMenu = Add<CUISaveWorldPoiMenu>(save);
			Text nameText, placeholder;
			InputField name = InputField(save, "Name", out nameText, out placeholder);
			// The fixed "Create new" entry saves under the typed name.
			SaveButton(UIChild(save, "CreateNew", 160, 40)).SetPoi("Create new", name);
			Button(save, "Back", "Back", pMenuManager, nameof(CMenuManager.CloseActualMenu), true);
			GameObject savePrefab = EngineHost.NewPrefab("SaveWorldPoiButton");
			SaveButton(savePrefab);
			saveMenu.saveButtonPrefab = savePrefab;
			saveMenu.poiNameInputField = name;
			saveMenu.containerTransform = UIChild(save, "Container", 600, 0).GetComponent<RectTransform>();
			saveMenu.buttonXPosition = 150f;
			saveMenu.startPosition = new Vector2(0, -60);
			saveMenu.scrollBarGameObject = Add<Scrollbar>(UIChild(save, "Scrollbar", 20, 400));

			// The dialog confirms with the name in the save menu's field.
			GameObject confirm = CMainMenuScene.Menu(pCanvas, "ConfirmationDialogMenu");
			Label(confirm, "Question", "Save?");
			var confirmButton = Add<CUISaveWorldPoiButton>(confirm);
			Set(confirmButton, "poiInputText", name);
			Button(confirm, "Yes", "Yes", confirmButton, nameof(CUISaveWorldPoiButton.ButtonConfirmationClick), "");
			Button(confirm, "No", "No", confirmButton, nameof(CUISaveWorldPoiButton.ButtonDeniedClick));

			GameObject load = CMainMenuScene.Menu(pCanvas, "LoadEditorMenu");
			var loadMenu = Add<CUILoadWorldPoiMenu>(load);
			Button(load, "Back", "Back", pMenuManager, nameof(CMenuManager.CloseActualMenu), true);
			GameObject loadPrefab = EngineHost.NewPrefab("LoadWorldPoiButton");
			Add<Image>(loadPrefab);
			var loadButton = Add<CUILoadWorldPoiButton>(loadPrefab);
			Add<Button>(loadPrefab).onClick.AddPersistentListener(loadButton, nameof(CUILoadWorldPoiButton.ButtonClick));
			Set(loadButton, "nameText", Label(loadPrefab, "Name", ""));
			loadMenu.loadButtonPrefab = loadPrefab;
			loadMenu.containerTransform = UIChild(load, "Container", 600, 0).GetComponent<RectTransform>();
			loadMenu.buttonXPosition = 150f;
			loadMenu.startPosition = new Vector2(0, -60);
			loadMenu.scrollBarGameObject = Add<Scrollbar>(UIChild(load, "Scrollbar", 20, 400));

			FieldInfo menus = typeof(CInGameManager).GetField("menus", BindingFlags.Instance | BindingFlags.NonPublic);
			menus.SetValue(pMenuManager, ((CAddMenuComponent[])menus.GetValue(pMenuManager))
				.Concat(new[] { editor, options, save, confirm, load }.Select(pMenu => pMenu.GetComponent<CAddMenuComponent>())).ToArray());
		}

		/// <summary>Makes pObject a save-list entry: its label is the name it saves under.</summary>
		private static CUISaveWorldPoiButton SaveButton(GameObject pObject)
		{
			Add<Image>(pObject);
			var saveButton = Add<CUISaveWorldPoiButton>(pObject);
			Add<Button>(pObject).onClick.AddPersistentListener(saveButton, nameof(CUISaveWorldPoiButton.ButtonClick));
			Set(saveButton, "poiNameText", Label(pObject, "Text", ""));
			return saveButton;
		}
	}
}
