// Tests of the jobs of issue 9 (editor modes, analytics, ads, promotions, the rate prompt,
// translations, sound, graphics settings, the path-finding test), run through the host's scene
// builders and the device, as the program runs them.
using System;
using System.IO;
using System.Threading;
using CraftingDead;
using Host;
using PromoServer;
using SolvoTix;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>A caller's graphics settings: one video data set, kept in Graphics.json.</summary>
	[Serializable]
	public class CGraphicsSettings : CSettingsWrapper<CGraphicsSettings>
	{
		public CSettingsDataVideoBase video = new CSettingsDataVideoBase();

		/// <summary>
		/// Builds a fresh array around the current video object on each call, so the array always
		/// holds whichever object the field refers to at that moment.
		/// </summary>
		protected override CSettingsDataBase[] GetDataSets()
		{
			return new CSettingsDataBase[] { video };
		}

		public override void Apply(CGraphicsSettings pCurrentSettings)
		{
			// Copies first so that ApplyAll then works from the caller's values, not this object's
			// older ones.
			Clone(pCurrentSettings);
			ApplyAll();
		}

		public override void Clone(CGraphicsSettings pFrom)
		{
			video = (CSettingsDataVideoBase)pFrom.video.Clone();
			// Rebuilds the data-set array after the swap; otherwise settingsDataBases would still
			// hold the replaced video object and not the clone.
			settingsDataBases = GetDataSets();
		}
	}

	public class ServicesTests : CHostTest
	{
		/// <summary>
		/// Log prefix of a bridge call; each test appends the method name, the interstitial key and
		/// the closing parenthesis.
		/// </summary>
		private const string C_ADS = "AndroidJavaClass(com.crazy.craft.Ads).CallStatic(";

		/// <summary>
		/// Runs pTest with the loaded CConfigDebug asset changed by pChange, as if its file said so;
		/// the asset (kept for the whole process) is restored after.
		/// </summary>
		private static void WithDebug(Action<CConfigDebug> pChange, Action pTest)
		{
			// Takes a JSON snapshot of the shared asset before any change, so every field pChange
			// touches can be put back.
			string saved = JsonUtility.ToJson(CConfigDebug.Instance);
			pChange(CConfigDebug.Instance);
			try
			{
				pTest();
			}
			finally
			{
				// Overwrites the same instance in place, so code holding the singleton sees the
				// restored values; the finally block runs even when an assertion in pTest fails.
				JsonUtility.FromJsonOverwrite(saved, CConfigDebug.Instance);
			}
		}

		/// <summary>Ten-second days, seven-second nights.</summary>
		private static void QuickDay(CConfigDebug pDebug)
		{
			// Replaces the whole dayNight value, so its other fields take whatever the constructor
			// gives them.
			pDebug.dayNight = new CConfigDebug.DayNight(true) { quickDay = true };
		}

		#region Jobs

		[Fact]
		public void Job1_EditorSavesABlueprintAndLoadsItBack()
		{
			// The blueprint's file in the point-of-interest save folder; the outer finally deletes
			// it, so a failed run leaves no House1 behind for the next one.
			string file = Path.Combine(CStorage.savePOIFolderName, "House1.bytes");
			var brick = new CPosition3(0, 1, 3);
			// One cell nearer the player than the first brick (z 2 against 3), so the second tap
			// builds here.
			var second = new CPosition3(0, 1, 2);
			try
			{
				// The mode is set before Boot runs inside the callback, so the game starts as the
				// blueprint editor.
				WithDebug(pDebug => pDebug.gameMode = CCraftingDead.EGameMode.EditorPoi, () =>
				{
					Boot();
					Create("Editor1");
					// The flat plane, the editor's kit (a pick, then bricks) and a brick built on it.
					Assert.Equal(CCraftingDead.EGameMode.EditorPoi, Game.gameMode);
					Assert.NotNull(Game.world.GetBlock(new CPosition3(14, 0, -15)));
					Assert.Null(Game.world.GetBlock(new CPosition3(0, 1, 0)));
					// Slot 1 holds bricks; looking 200 down points the view at the floor, and the
					// tap builds one brick, which lands at (0, 1, 3).
					Do("click Slot1", "look 0 -200", "tap", "wait 0.5");
					Assert.Equal(EBlockType.GreyBrick, Game.world.GetBlock(brick).type);

					Do("click Pause", "click SaveEditor", "type Name House1", "click CreateNew", "click Yes");
					Assert.Equal("InGameMenu", Menu());
					Assert.True(File.Exists(file));
					// Slot 0 is the pick; holding for 3 seconds breaks the brick in view.
					Do("click Slot0", "hold 3");
					Assert.Null(Game.world.GetBlock(brick));
					// A hole in the floor beside the origin, filled with ground by the load.
					var hole = new CPosition3(-1, 0, -1);
					// RemoveBlock reports true when a block was there to remove.
					Assert.True(Game.world.RemoveBlock(hole, ESource.PlayerOrNPC));

					// Loading the blueprint brings back the brick and refills the hole with
					// ground.
					Do("click Pause", "click LoadEditor", "click ButtonLoadWorldPoi_House1", "wait 0.5");
					Assert.Equal("InGameMenu", Menu());
					Assert.Equal(EBlockType.GreyBrick, Game.world.GetBlock(brick).type);
					Assert.Equal(EBlockType.Ground, Game.world.GetBlock(hole).type);

					// Saved again with a second brick beside: the next load gives both.
					Do("click Slot1", "tap", "wait 0.5", "click Pause", "click SaveEditor", "type Name House1", "click CreateNew", "click Yes");
					// The nearer, second brick is now in view, so it is the one broken.
					Do("click Slot0", "hold 3");
					Assert.Null(Game.world.GetBlock(second));
					Do("click Pause", "click LoadEditor", "click ButtonLoadWorldPoi_House1", "wait 0.5");
					Assert.Equal(EBlockType.GreyBrick, Game.world.GetBlock(second).type);
				});
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void Job1_EditorSavesAMapAndLoadsItBack()
		{
			var brick = new CPosition3(0, 1, 3);
			var later = new CPosition3(0, 1, 2);
			// EditorMap, unlike EditorPoi, lays grass at (29, 0, -30), further out than the
			// blueprint floor's (14, 0, -15).
			WithDebug(pDebug => pDebug.gameMode = CCraftingDead.EGameMode.EditorMap, () =>
			{
				Boot();
				Create("Editor2");
				// The map's plane of grass over ground; Escape opens the editor menu.
				Assert.Equal(CCraftingDead.EGameMode.EditorMap, Game.gameMode);
				Assert.Equal(EBlockType.Grass, Game.world.GetBlock(new CPosition3(29, 0, -30)).type);
				Do("click Slot1", "look 0 -200", "tap", "wait 0.5");
				Assert.Equal(EBlockType.GreyBrick, Game.world.GetBlock(brick).type);

				// In this mode Escape opens the menu with the save button; the blueprint editor
				// uses the Pause button instead.
				Do("key Escape", "click SaveEditor", "type Name Castle", "click CreateNew", "click Yes");
				Assert.Equal("InGameMenu", Menu());
				// A brick built after the save goes only into a second map, loaded right after its save
				// (the device lets the worker write it first).
				Do("tap", "wait 0.5", "key Escape", "click SaveEditor", "type Name Palace", "click CreateNew", "click Yes");
				Do("key Escape", "click LoadEditor", "click ButtonLoadWorldPoi_Palace", "wait 0.5");
				Assert.Equal("InGameMenu", Menu());
				Assert.Equal(EBlockType.GreyBrick, Game.world.GetBlock(later).type);

				// Loading Castle replaces the world and does not merge with it: the brick placed
				// after Castle's save is gone.
				Do("key Escape", "click LoadEditor", "click ButtonLoadWorldPoi_Castle", "wait 0.5");
				Assert.Equal("InGameMenu", Menu());
				Assert.Equal(EBlockType.GreyBrick, Game.world.GetBlock(brick).type);
				Assert.Null(Game.world.GetBlock(later));
			});
		}

		[Fact]
		public void Job2_MenusAndGameEventsReachAnalytics()
		{
			WithDebug(QuickDay, () =>
			{
				Boot();
				// The second argument asks for a creative world, and the logged label is
				// CreativeMode; Stats456 below is logged as SurvivalMode.
				Create("Stats123", true);
				Do("click Slot1", "click RotateForward", "click Inventory", "click ArmorTab", "click ItemAIronHelmet", "click Back",
					"click Pause", "click MainMenu", "wait 0.1");
				Create("Stats456");
				// OK closes the first-start help. With quick days a day and a night take 10 + 7 =
				// 17 seconds, so 18 seconds of play reach the start of day 2.
				Do("click OK", "wait 18");
				// 1000 damage kills the player and opens the death menu, which makes the Respawn
				// button available.
				Game.playerManager.GetDamage(new DamageInfo(1000, EWeaponType.Unspecified));
				Do("wait 0.1", "click Respawn");
				WaitForWorld();
				Do("click Pause", "click MainMenu", "wait 0.1", "click ButtonLoadWorld_Stats123");
				WaitForWorld();
			});
			// The log outlives WithDebug, so every event is checked after the debug asset has been
			// restored.
			foreach (string hit in new[] { "LogScreen MainMenu", "LogScreen CreateNewWorld", "LogScreen InGameMenu", "LogScreen CrossMenu",
				"LogScreen FirstStartHelp", "LogScreen DeathMenu", "LogScreen PausaMenu", "LogEvent category=Game action=Create New Game label=CreativeMode",
				"LogEvent category=Game action=Create New Game label=SurvivalMode",
				"LogEvent category=Game action=Block Rotated label=GreyBrick", "LogEvent category=Game action=Player Used Armor label=IronHelmet",
				"LogEvent category=Game action=Texture pack label=Normal", "LogEvent category=DayController action=NewDay label=2",
				"LogEvent category=Game action=Player Respawned", "LogEvent category=Game action=Load Game label=Stats123" })
			{
				Assert.Contains("GA: " + hit, Log);
			}
		}

		[Fact]
		public void Job3_AdsReachTheBridgeAndTheSdkWrappersStart()
		{
			Boot();
			// Every SDK wrapper starts during Boot, and the main menu turns the banner off.
			foreach (string call in new[] { "AdMob: RequestInterstitial", "AdColony: Configure", "Supersonic: start",
				"Supersonic: initInterstitial", "Advertisement.Initialize", "Facebook: ActivateApp", "@@@@@StopDisplayingAds" })
			{
				Assert.Contains(call, Log);
			}

			Create("Adsworld", true);
			Assert.Contains("@@@@@StartDisplayingAds", Log);
			// Opening the pause menu and then options asks for two separate interstitials.
			Do("click Pause", "click Options");
			Assert.Contains(C_ADS + "showInterstitial, intersPause)", Log);
			Assert.Contains(C_ADS + "showInterstitial, intersOption)", Log);
			Do("click Back", "click MainMenu", "wait 0.1");
			Assert.Contains(C_ADS + "showInterstitial, intersTomain)", Log);
			Assert.Contains("@@@@@DestroyBanner", Log);
		}

		[Fact]
		public void Job4_PromoListAndImageComeFromTheServerAndMoreGamesOpensIt()
		{
			// The promo server serves the www folder that sits beside its own assembly.
			string root = Path.Combine(Path.GetDirectoryName(typeof(CPromoServer).Assembly.Location), "www");
			using (CPromoServer server = CPromoServer.StartOnFreePort(root))
			{
				// Maps the promo host to the local server. The variable is set before Boot so the
				// requests made at start-up go to that server, and it is cleared afterwards.
				Environment.SetEnvironmentVariable("WWW_HOSTS", "data.promo-service.example=" + server.Address);
				try
				{
					Boot();
					// Polls for at most 200 × 50 ms = 10 seconds. Each round also advances the
					// device by 0.05 s so the download callbacks can run.
					for (int i = 0; i < 200 && !File.Exists(Path.Combine(mDataPath, "promoAppImage.png")); i++)
					{
						Thread.Sleep(50);
						Do("wait 0.05");
					}
				}
				finally
				{
					Environment.SetEnvironmentVariable("WWW_HOSTS", null);
				}
			}
			// One more frame after the server has stopped, so that whatever was downloaded is
			// handled.
			Do("wait 0.05");
			Assert.Equal("Example Farm", PlayerPrefs.GetString("promoAppName"));
			Assert.Equal("com.example.farm", PlayerPrefs.GetString("promoAppBundleId"));
			Assert.Equal("{\"promo\":true}", PlayerPrefs.GetString(COnlineSettings.PREFS_KEY));
			// The served image is 4 pixels wide.
			Assert.Equal(4, CPromoManager.Instance.PromoAppInfo.Image.width);
			Do("click MoreGames");
			Assert.Contains("OpenURL: https://moregames.example/example-farm", Log);
		}

		[Fact]
		public void Job5_RatePromptOpensWhenDueAtMostMaxTimes()
		{
			// The stored due moment has passed (as eight hours after the countdown began).
			string due = (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1).ToString();
			// Stored before Boot so the start-up check already finds the prompt due.
			PlayerPrefs.SetString("CRateControllerRateTime", due);
			Boot();
			Assert.Contains("menu: RateMenu", Show());
			Do("click Later");
			// Reset to past due because Later moved the stored moment forward.
			PlayerPrefs.SetString("CRateControllerRateTime", due);
			Create("Rateworld", true);
			Do("wait 0.1");
			Assert.Equal("RateMenu", Menu());
			// One prompt at the main menu plus one in the world gives a count of 2.
			Assert.Equal(2, PlayerPrefs.GetInt("CRateControllerRateMenuShown", 0));
			// The next prompt is due a full period later.
			Assert.True(long.Parse(PlayerPrefs.GetString("CRateControllerRateTime")) >= DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 28800 - 5);
			Do("click Later");
			Assert.Equal("InGameMenu", Menu());

			// Shown MaxMenuShow times: never again, even when due.
			PlayerPrefs.SetInt("CRateControllerRateMenuShown", 7);
			PlayerPrefs.SetString("CRateControllerRateTime", due);
			// Restarts the timer so the check runs again, now with the count at its limit.
			Game.inGameManager.StartRateTimer();
			Do("wait 0.5");
			Assert.Equal("InGameMenu", Menu());
		}

		[Fact]
		public void Job6_LanguageFollowsTheSystemFallsBackToEnglishAndChangesLive()
		{
			// The language is read while Boot runs, so the variable is cleared right after it.
			Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", "Slovak");
			try
			{
				Boot();
			}
			finally
			{
				Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", null);
			}
			// For a Slovak system language the game selects "cs".
			Assert.Equal("cs", CTranslation.Instance.CurrentLanguage);
			Create("Words123", true);
			Do("click Inventory", "click CraftTab");
			string shown = Show();
			Assert.Contains("CraftTorch [button] Pochodeň ", shown);
			// No Czech text for this key: the English one.
			Assert.Contains("CraftGreyBrick [button] Grey Bricks ", shown);

			// The change takes effect without a restart: the next Show already has the English
			// label.
			CTranslation.Instance.ChangeLanguage("en");
			Assert.Contains("CraftTorch [button] Torch ", Show());
		}

		[Fact]
		public void Job7_MusicFollowsTheDaySoundsPlayAndPauseWithTheGame()
		{
			WithDebug(QuickDay, () =>
			{
				Boot();
				Create("Sound123", true);
				Assert.Contains("Audio: play MusicDay", Log);
				// Waits up to 300 × 0.1 = 30 seconds for night to begin; with quick days that is
				// about 10 seconds.
				for (int i = 0; i < 300 && !Log.Contains("Audio: play MusicNight"); i++)
				{
					Do("wait 0.1");
				}
				Assert.Contains("Audio: play EAmbientSound.NightStart", Log);
				// The night's sound is still playing: the pause menu holds it, going back resumes it.
				Do("click Pause");
				Assert.Contains("Audio: pause EAmbientSound.NightStart", Log);
				Do("click Resume");
				Assert.Contains("Audio: unpause EAmbientSound.NightStart", Log);
				Do("click Pause", "click Options", "slide Volume 0.5", "wait 0.1");
				// Checked to 3 decimal places.
				Assert.Equal(0.5f, CCraftingDead.Instance.soundManager.MasterVolume, 3);
			});
		}

		[Fact]
		public void Job8_GraphicsSettingsAreSavedReadBackAndABrokenFileGivesDefaults()
		{
			string file = Path.Combine(Application.persistentDataPath, "Graphics.json");
			// Deleted first so that Init starts from no file and writes the defaults.
			File.Delete(file);
			try
			{
				var settings = new CSettings<CGraphicsSettings>();
				settings.Init();
				Assert.True(File.Exists(file));
				var defaults = settings.SettingsData.video.Shadows;
				settings.CurrentChanges.video.Shadows = CSettingsDataVideoBase.EShadowsQuality.Low;
				settings.CurrentChanges.video.VerticalSync = true;
				settings.CurrentChanges.video.Texture = CSettingsDataVideoBase.ETextureQuality.Low;
				settings.ApplyChanges();
				// Low shadows give a distance of 10, Low textures give a texture limit of 3, and
				// vertical sync gives a count of 1.
				Assert.Equal(10f, QualitySettings.shadowDistance);
				Assert.Equal(3, QualitySettings.masterTextureLimit);
				Assert.Equal(1, QualitySettings.vSyncCount);

				// A new instance has to read the file to see the changes, which proves they were
				// saved.
				var again = new CSettings<CGraphicsSettings>();
				again.Init();
				Assert.Equal(CSettingsDataVideoBase.EShadowsQuality.Low, again.SettingsData.video.Shadows);
				Assert.True(again.SettingsData.video.VerticalSync);

				// Unreadable JSON makes Init fall back to the defaults, and the file is rewritten
				// with them.
				File.WriteAllText(file, "{ broken");
				var broken = new CSettings<CGraphicsSettings>();
				broken.Init();
				Assert.Equal(defaults, broken.SettingsData.video.Shadows);
				Assert.Equal(defaults, JsonUtility.FromJson<CGraphicsSettings>(File.ReadAllText(file)).video.Shadows);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void Job9_PathTestFindsAPathOnTheWorldsGridAroundABlock()
		{
			WithDebug(pDebug => pDebug.gameMode = CCraftingDead.EGameMode.EditorPoi, () =>
			{
				Boot();
				Create("Paths1");
				// A brick at grid cell (0, 3) of the floor's row at height 1.
				Do("click Slot1", "look 0 -200", "tap", "wait 0.5");
				Assert.NotNull(Game.world.GetBlock(new CPosition3(0, 1, 3)));
				TextReader input = Console.In;
				// Supplies one empty line for the run to read from the console; the original
				// reader is restored afterwards.
				Console.SetIn(new StringReader("\n"));
				try
				{
					Do("run Games.Pathfinding.AStar2DTest.MainClass Z=1 Height=2");
				}
				finally
				{
					Console.SetIn(input);
				}
			});
			string[] grid = Log.Substring(Log.IndexOf("Starting...", StringComparison.Ordinal)).Split('\n');
			Assert.StartsWith("S ", grid[1]);
			Assert.StartsWith("X ", grid[4]);
			Assert.EndsWith("S ", grid[10].TrimEnd('\r'));
			// The shortest way from corner to corner: 18 steps.
			Assert.Equal(19, string.Join("", grid, 1, 10).Split('S').Length - 1);
		}

		#endregion
	}
}
