// Tests of the main-menu jobs of issue 4 (boot, back key, create, texture pack, list, load, delete,
// options, links, return from the game) and of the rules they rest on, run through the host's scene
// builders and the device, as the program runs them.
using System;
using System.IO;
using System.Threading;
using CraftingDead;
using Host;
using SolvoTix;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	public class MainMenuTests : CHostTest
	{
		#region Helpers

		/// <summary>
		/// Returns the name of the open submenu. The null from GetActualMenu becomes "", so the
		/// tests can compare the bare main menu against "".
		/// </summary>
		private static string MainMenu()
		{
			return CMainGameController.Instance.MenuManager.GetActualMenu() ?? "";
		}

		/// <summary>Boots the game with a small render distance, so worlds generate quickly.</summary>
		private void BootSmall()
		{
			CHost.Boot();
			// This is set after Boot, in the setting's own units. Job8 shows a slider step of 3
			// stored as 30, so 20 here is not a slider position.
			CCraftingDead.Instance.settings.RenderDistance = 20;
		}

		/// <summary>
		/// Runs frames until the chunks queued around the player are made and the loading screen has
		/// stayed hidden for half a second (a player dropped under the world respawns behind it).
		/// </summary>
		private void Settle()
		{
			// The world is read once, up front, so Settle must only run after WaitForWorld has a
			// game scene loaded.
			CWorld world = CInGameController.Instance.world;
			int quiet = 0;
			// The loop runs at most 1000 waits of 0.05 s, about 50 s of game time. It stops early
			// once quiet reaches 10, which is ten idle waits in a row, or half a second.
			for (int i = 0; i < 1000 && quiet < 10; i++)
			{
				bool busy = Loading || world.chunksToLoad.Count > 0 || world.chunksToGenerate.Count > 0;
				// Any busy frame resets the count to 0. A loading screen that flashes up, or
				// chunks queued again, restarts the half-second count.
				quiet = busy ? 0 : quiet + 1;
				Do("wait 0.05");
			}
			// Only reached with quiet below 10 if all 1000 waits ran out. The log is attached to
			// show what kept the world busy.
			Assert.True(quiet >= 10, "the world did not settle\n" + Log);
		}

		/// <summary>A save folder (Saves or Maps) as the game leaves it; pEmpty is left empty, pMissing out.</summary>
		private void MakeSave(string pRoot, string pName, DateTime pTime, string pEmpty = null, string pMissing = null)
		{
			string folder = Path.Combine(mDataPath, pRoot, pName);
			Directory.CreateDirectory(folder);
			// Every folder gets the same four files unless one is named in pMissing. That file is
			// skipped, so List_ tests can build a folder without "ok".
			foreach (string file in new[] { "ok", "world", "player", "NPC" })
			{
				if (file != pMissing)
				{
					// "ok" is always written empty. The other files hold "{}" unless named in
					// pEmpty. For example, pEmpty "NPC" leaves an empty NPC file, which the list
					// must treat as invalid.
					File.WriteAllText(Path.Combine(folder, file), file == "ok" || file == pEmpty ? "" : "{}");
				}
			}
			// Only the world file gets the given time. Job5's newest-first order follows these
			// times, so the three saves come out latest, middle, earliest.
			File.SetLastWriteTime(Path.Combine(folder, "world"), pTime);
		}

		/// <summary>
		/// This is the pack the texture-pack arrows change. When no arrow is pressed it stays
		/// Normal, as Job3 expects.
		/// </summary>
		private static CTexturePackManager.ETexturePack Pack
		{
			get { return CCraftingDead.Instance.selectedTexturePack; }
		}

		#endregion

		#region Jobs

		[Fact]
		public void Job1_BootOpensMainMenuAndSendsTheStartHits()
		{
			CHost.Boot();

			Assert.Equal(CCraftingDead.C_MAIN_MENU_SCENE, SceneManager.GetActiveScene().name);
			// Right after boot no submenu is open, so MainMenu() is "".
			Assert.Equal("", MainMenu());
			string shown = Show();
			Assert.Contains("Canvas/MainMenu/CreateWorld [button] Create new world", shown);
			Assert.Contains("Canvas/MainMenu/Options [button] Options", shown);
			Assert.Contains("Canvas/MainMenu/LoadGameList/EmptyInfo/Text [text] No saved worlds yet", shown);
			Assert.Contains("GA: LogEvent category=TechnicalFlow action=The first hit", Log);
			Assert.Contains("GA: LogScreen MainMenu", Log);
		}

		[Fact]
		public void Job2_BackKeyClosesTheSubmenuThenAsksToExit()
		{
			CHost.Boot();
			Do("click CreateWorld");
			Assert.Equal("CreateNewWorld", MainMenu());

			// The mark limits the check to log text written after this Escape. The click sound
			// from the earlier CreateWorld press cannot satisfy it.
			int mark = Log.Length;
			Do("key Escape");
			Assert.Equal("", MainMenu());
			Assert.Contains("Audio: play EOthersSound.ButtonClick", Log.Substring(mark));
			Assert.False(EngineHost.QuitRequested);

			// With no submenu left, the second Escape both calls the Android exitGame and sets
			// QuitRequested. The first Escape set neither.
			Do("key Escape");
			Assert.Contains("AndroidJavaClass(com.crazy.craft.Ads).CallStatic(exitGame)", Log);
			Assert.True(EngineHost.QuitRequested);
		}

		[Fact]
		public void Job3_CreateWorldGeneratesAndSavesItInTheChosenMode()
		{
			BootSmall();
			// Clicking Creative is what makes the saved mode CreativeMode. Without it, Job4 shows
			// the world defaults to SurvivalMode.
			Do("click CreateWorld", "type WorldName Alpha12", "click Creative", "click Create");
			Assert.Equal(CCraftingDead.C_GAME_SCENE, SceneManager.GetActiveScene().name);
			WaitForWorld();
			Settle();
			DrainWorker();

			foreach (string file in new[] { "ok", "world", "player", "NPC" })
			{
				Assert.True(File.Exists(SavePath("Alpha12", file)), file);
			}
			Assert.NotEmpty(Directory.GetFiles(SavePath("Alpha12"), "chunk_*"));
			// Save() returns the serialized world, so mode and pack are checked without parsing
			// the files.
			CSerializedWorld world = CInGameController.Instance.world.Save();
			Assert.Equal(CCraftingDead.EGameMode.CreativeMode, world.gameMode);
			Assert.Equal(CTexturePackManager.ETexturePack.Normal, world.texturePack);
			Assert.Contains("GA: LogEvent category=Game action=Create New Game label=CreativeMode", Log);
		}

		[Fact]
		public void Job4_TexturePackArrowPicksThePackTheNewWorldRecords()
		{
			BootSmall();
			// The wait lets the slide finish. Without it, a following press would be ignored, as
			// TexturePack_ shows. One Next from Normal gives Realistic.
			Do("click CreateWorld", "click Next", "wait 1");
			Assert.Equal(CTexturePackManager.ETexturePack.Realistic, Pack);
			Assert.Contains("Canvas/CreateNewWorld/TexturePack/TexturePackName [text] Realistic", Show());

			Do("type WorldName Beta123", "click Create");
			WaitForWorld();
			Settle();
			CSerializedWorld world = CInGameController.Instance.world.Save();
			Assert.Equal(CTexturePackManager.ETexturePack.Realistic, world.texturePack);
			Assert.Equal(CCraftingDead.EGameMode.SurvivalMode, world.gameMode);
		}

		[Fact]
		public void Job5_ListShowsSavesNewestFirstWithIdeographsMaskedAndLongNamesCut()
		{
			MakeSave("Saves", "Older1", new DateTime(2026, 1, 1));
			MakeSave("Saves", "世界ab12", new DateTime(2026, 3, 1));
			MakeSave("Saves", "AVeryLongWorld1", new DateTime(2026, 2, 1));
			CHost.Boot();

			string shown = Show();
			// Each ideograph is shown as one X while the rest of the name is kept, so the
			// two-ideograph name displays as XXab12.
			int first = shown.IndexOf("ButtonLoadWorld_世界ab12 [button] XXab12", StringComparison.Ordinal);
			// Names longer than ten characters are cut: the 15-character AVeryLongWorld1 shows its
			// first ten characters plus "...".
			int second = shown.IndexOf("ButtonLoadWorld_AVeryLongWorld1 [button] AVeryLongW...", StringComparison.Ordinal);
			int third = shown.IndexOf("ButtonLoadWorld_Older1 [button] Older1", StringComparison.Ordinal);
			// Requiring first >= 0 with strictly rising positions also proves all three rows are
			// present.
			Assert.True(first >= 0 && first < second && second < third, shown);
			Assert.DoesNotContain("No saved worlds yet", shown);
		}

		[Fact]
		public void Job6_LoadRestoresThePlayerTheBlocksAndTheInventory()
		{
			BootSmall();
			Do("click CreateWorld", "type WorldName Delta1", "click Create");
			WaitForWorld();
			Settle();
			Do("click OK", "move 0 1 1", "wait 1");
			CInGameController game = CInGameController.Instance;
			// Top is the highest block of column (4, 4), and below is the cell under it. The type
			// of below is kept to prove the load leaves it unchanged.
			var top = new CPosition3(4, game.world.GetHighestBlockHeight(4, 4), 4);
			var below = new CPosition3(4, top.y - 1, 4);
			EBlockType? belowType = game.world.GetBlock(below)?.type;
			Assert.True(game.world.RemoveBlock(top, ESource.PlayerOrNPC));
			// This takes the plank count to 93, the 100 a new survival world starts with less
			// these 7.
			game.playerManager.RemoveItem(EBlockType.PlankWood, 7);
			Do("look 0 -100");
			Vector3 position = game.playerManager.transform.position;
			Vector3 view = Camera.main.transform.forward;
			Do("click Pause", "click MainMenu");

			Do("click ButtonLoadWorld_Delta1");
			WaitForWorld();
			game = CInGameController.Instance;
			// A world opened from the list, not created, is flagged loadAtStartup.
			Assert.True(CCraftingDead.Instance.loadAtStartup);
			Assert.Equal("Delta1", game.world.worldName);
			Vector3 loaded = game.playerManager.transform.position;
			Assert.True(Vector3.Distance(position, loaded) < 0.2f, position + " / " + loaded);
			Assert.True(Vector3.Distance(view, Camera.main.transform.forward) < 0.01f, view + " / " + Camera.main.transform.forward);
			// Settle comes before the block checks so the chunks around the player exist again.
			Settle();
			Assert.Null(game.world.GetBlock(top));
			Assert.Equal(belowType, game.world.GetBlock(below)?.type);
			Assert.Equal(93, game.playerManager.GetAmountItem(EBlockType.PlankWood));
			Assert.Equal(20, game.playerManager.GetAmountItem(EBlockType.Torch));
		}

		[Fact]
		public void Job7_DeleteAsksThenRemovesTheFolderOrKeepsIt()
		{
			MakeSave("Saves", "Keep1", new DateTime(2026, 1, 1));
			MakeSave("Saves", "Gone1", new DateTime(2026, 2, 1));
			CHost.Boot();

			// The Delete child of a row opens a confirmation. Cancel leaves the folder in place.
			Do("click ButtonLoadWorld_Gone1/Delete");
			Assert.Equal("RemoveSaveMapMenu", MainMenu());
			Do("click Cancel");
			Assert.Equal("", MainMenu());
			Assert.True(Directory.Exists(SavePath("Gone1")));

			Do("click ButtonLoadWorld_Gone1/Delete", "click Remove");
			Assert.Equal("", MainMenu());
			Assert.False(Directory.Exists(SavePath("Gone1")));
			string shown = Show();
			Assert.DoesNotContain("ButtonLoadWorld_Gone1", shown);
			Assert.Contains("ButtonLoadWorld_Keep1 [button] Keep1", shown);
			// Gone1 was newer, so it listed at index 0 and Keep1 at 1. After the delete, Keep1 is
			// renumbered to 0.
			Assert.Equal(0, GameObject.Find("ButtonLoadWorld_Keep1").GetComponent<CUILoadGameButton>().ButtonIndex);

			Do("click ButtonLoadWorld_Keep1/Delete", "click Remove");
			Assert.False(Directory.Exists(SavePath("Keep1")));
			// Removing the last save brings back the empty-list text.
			Assert.Contains("No saved worlds yet", Show());
		}

		[Fact]
		public void Job8_OptionsChangeTheSettingsAndSurviveARestart()
		{
			CHost.Boot();
			Do("click Options", "slide RenderDistance 3", "slide Sensitivity 7", "slide Volume 0.25", "click Blood", "click Back");
			Assert.Equal("", MainMenu());

			// Shutdown plus Reset before booting again means the values checked below can only
			// come from stored settings.
			CHost.Shutdown();
			EngineHost.Reset();
			CHost.Boot();

			CUserSettings settings = CCraftingDead.Instance.settings;
			// The slider shows 3 in a 2..10 range but the setting holds 30. Sensitivity and volume
			// are stored as slid.
			Assert.Equal(30f, settings.RenderDistance);
			Assert.Equal(7f, settings.TouchSensitivity);
			Assert.Equal(0.25f, settings.MasterVolume);
			// One click on Blood turns it off, so the setting starts on.
			Assert.False(settings.BloodEnabled);
			Do("click Options");
			string shown = Show();
			Assert.Contains("Canvas/OptionsMenu/RenderDistance [slider] 3 (2..10)", shown);
			Assert.Contains("Canvas/OptionsMenu/Blood [toggle] off", shown);
		}

		[Fact]
		public void Job9_MoreGamesAndRateOpenTheirAddresses()
		{
			CHost.Boot();
			Do("click MoreGames");
			Assert.Contains("OpenURL: https://moregames.example/cf-moregames", Log);
			Do("click Rate");
			// Rate opens whatever address CSolvoTix.GetGooglePlayURL returns, so the test follows
			// that method rather than a fixed text.
			Assert.Contains("OpenURL: " + CSolvoTix.GetGooglePlayURL(), Log);
		}

		[Fact]
		public void Job10_ReturnToMainMenuSavesTheWorldAndStopsTheMusic()
		{
			BootSmall();
			Do("click CreateWorld", "type WorldName Omega1", "click Creative", "click Create");
			WaitForWorld();
			Settle();
			DrainWorker();
			// Until the first autosave the generated world's files are the empty markers.
			Assert.Equal(0, new FileInfo(SavePath("Omega1", "player")).Length);

			// The short wait lets the switch to the main-menu scene happen before the scene is
			// checked.
			Do("click Pause", "click MainMenu", "wait 0.1");
			Assert.Equal(CCraftingDead.C_MAIN_MENU_SCENE, SceneManager.GetActiveScene().name);
			Assert.Equal("", MainMenu());
			// Draining the worker before reading the file sizes ensures the save made on leaving
			// has been written.
			DrainWorker();
			foreach (string file in new[] { "world", "player", "NPC" })
			{
				Assert.True(new FileInfo(SavePath("Omega1", file)).Length > 0, file);
			}
			// The world was created with Creative, and the saved JSON records that as gameMode 2.
			Assert.Contains("\"gameMode\":2", File.ReadAllText(SavePath("Omega1", "world")));
			Assert.Contains("Audio: stop MusicDay", Log);
			Assert.Contains("ButtonLoadWorld_Omega1 [button] Omega1", Show());
		}

		#endregion

		#region Rules

		[Fact]
		public void Create_RefusedNamesResetTheFieldAndLoadNothing()
		{
			CHost.Boot();
			Do("click CreateWorld");
			// Each of the three names is refused the same way: the field reverts to NewWorld, a
			// toast is shown and the scene stays.
			foreach (string name in new[] { "ab", "myweed12", "名字abcde" })
			{
				int mark = Log.Length;
				Do("type WorldName " + name, "click Create");
				Assert.Contains("Canvas/CreateNewWorld/WorldName [input] \"NewWorld\"", Show());
				Assert.Contains("CallStatic(showToast", Log.Substring(mark));
				Assert.Equal(CCraftingDead.C_MAIN_MENU_SCENE, SceneManager.GetActiveScene().name);
			}
			// Refused names create nothing on disk, not even the Saves root.
			Assert.False(Directory.Exists(Path.Combine(mDataPath, "Saves")));
		}

		[Fact]
		public void List_InvalidFoldersAreDeletedAndSavesComeBeforeMaps()
		{
			MakeSave("Saves", "Valid1", new DateTime(2026, 1, 1));
			// A folder without "ok", or with an empty NPC or player file, is deleted at boot
			// instead of listed.
			MakeSave("Saves", "NoOk1", new DateTime(2026, 1, 1), pMissing: "ok");
			MakeSave("Saves", "EmptyNpc1", new DateTime(2026, 1, 1), pEmpty: "NPC");
			MakeSave("Saves", "EmptyPlayer1", new DateTime(2026, 1, 1), pEmpty: "player");
			// Map1 is newer than Valid1 yet listed after it, so saves always come before maps
			// whatever their times.
			MakeSave("Maps", "Map1", new DateTime(2026, 5, 1));
			MakeSave("Maps", "NoOkMap1", new DateTime(2026, 5, 1), pMissing: "ok");
			CHost.Boot();

			Assert.True(Directory.Exists(SavePath("Valid1")));
			Assert.False(Directory.Exists(SavePath("NoOk1")));
			Assert.False(Directory.Exists(SavePath("EmptyNpc1")));
			Assert.False(Directory.Exists(SavePath("EmptyPlayer1")));
			Assert.False(Directory.Exists(Path.Combine(mDataPath, "Maps", "NoOkMap1")));
			string shown = Show();
			int save = shown.IndexOf("ButtonLoadWorld_Valid1", StringComparison.Ordinal);
			int map = shown.IndexOf("ButtonLoadWorld_Map1", StringComparison.Ordinal);
			Assert.True(save >= 0 && save < map, shown);
		}

		[Fact]
		public void TexturePack_ArrowsWrapBothWaysAndWaitForTheSlide()
		{
			CHost.Boot();
			// Previous from Normal wraps round to Savanna, and Next from Savanna wraps back to
			// Normal.
			Do("click CreateWorld", "click Previous", "wait 1");
			Assert.Equal(CTexturePackManager.ETexturePack.Savanna, Pack);
			Do("click Next", "wait 1");
			Assert.Equal(CTexturePackManager.ETexturePack.Normal, Pack);

			// A press while the illustrations still slide is ignored.
			Do("click Next", "click Previous", "wait 1");
			Assert.Equal(CTexturePackManager.ETexturePack.Realistic, Pack);
			Assert.Contains("TexturePackName [text] Realistic", Show());
		}

		#endregion
	}
}
