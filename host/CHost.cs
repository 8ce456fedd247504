// Stands in for the Unity player's start-up: the scene list of the build, the prefabs and assets
// of the project, the first scene, and the end of the application.
using CraftingDead;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	/// <summary>
	/// Start and end of the game, shared by the program and the tests.
	/// </summary>
	public static class CHost
	{
		/// <summary>
		/// Registers the scenes (build order: main menu 0, game 1) and the prefabs.
		/// </summary>
		public static void Register()
		{
			SceneManager.RegisterScene(CCraftingDead.C_MAIN_MENU_SCENE, CMainMenuScene.Build);
			SceneManager.RegisterScene(CCraftingDead.C_GAME_SCENE, CGameScene.Build);
			CPrefabs.Register();
		}

		/// <summary>
		/// Registers everything, loads the main menu and runs its first frame (Start methods).
		/// Tests call it after EngineHost.Reset.
		/// </summary>
		public static void Boot()
		{
			Register();
			SceneManager.LoadScene(CCraftingDead.C_MAIN_MENU_SCENE);
			EngineHost.RunFrame();
		}

		/// <summary>
		/// Ends the application as Unity does: OnApplicationQuit on every live behaviour (the game
		/// stops its worker thread there), then the PlayerPrefs are written.
		/// </summary>
		public static void Shutdown()
		{
			EngineHost.SendApplicationQuit();
			PlayerPrefs.Save();
		}
	}
}
