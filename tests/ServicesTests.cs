// Tests of the jobs of issue 9 (editor modes, analytics, ads, promotions, the rate prompt,
// translations, sound, graphics settings, the path-finding test), run through the host's scene
// builders and the device, as the program runs them.
using System;
using System.IO;
using System.Threading;
using CraftingDead;
using CraftingDead.Host;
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

		protected override CSettingsDataBase[] GetDataSets()
		{
			return new CSettingsDataBase[] { video };
		}

		public override void Apply(CGraphicsSettings pCurrentSettings)
		{
			Clone(pCurrentSettings);
			ApplyAll();
		}

		public override void Clone(CGraphicsSettings pFrom)
		{
			video = (CSettingsDataVideoBase)pFrom.video.Clone();
			settingsDataBases = GetDataSets();
		}
	}

	public class ServicesTests : CHostTest
	{
		private const string C_ADS = "AndroidJavaClass(com.crazy.craft.Ads).CallStatic(";

		/// <summary>
		/// Runs pTest with the loaded CConfigDebug asset changed by pChange, as if its file said so;
		/// the asset (kept for the whole process) is restored after.
		/// </summary>
		private static void WithDebug(Action<CConfigDebug> pChange, Action pTest)
		{
			string saved = JsonUtility.ToJson(CConfigDebug.Instance);
			pChange(CConfigDebug.Instance);
			try
			{
				pTest();
			}
			finally
			{
				JsonUtility.FromJsonOverwrite(saved, CConfigDebug.Instance);
			}
		}

		/// <summary>Ten-second days, seven-second nights.</summary>
		private static void QuickDay(CConfigDebug pDebug)
		{
			pDebug.dayNight = new CConfigDebug.DayNight(true) { quickDay = true };
		}

		#region Jobs

		[Fact]
		public void Job2_MenusAndGameEventsReachAnalytics()
		{
			WithDebug(QuickDay, () =>
			{
				Boot();
				Create("Stats123");
				Do("click OK", "wait 18");
				Game.playerManager.GetDamage(new DamageInfo(1000, EWeaponType.Unspecified));
				Do("wait 0.1", "click Respawn");
				WaitForWorld();
				Do("click Pause", "click MainMenu", "wait 0.1", "click ButtonLoadWorld_Stats123");
				WaitForWorld();
			});
			foreach (string hit in new[] { "LogScreen MainMenu", "LogScreen CreateNewWorld", "LogScreen InGameMenu", "LogScreen FirstStartHelp",
				"LogScreen DeathMenu", "LogScreen PausaMenu", "LogEvent category=Game action=Create New Game label=SurvivalMode",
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
			foreach (string call in new[] { "AdMob: RequestInterstitial", "AdColony: Configure", "Supersonic: start",
				"Supersonic: initInterstitial", "Advertisement.Initialize", "Facebook: ActivateApp", "@@@@@StopDisplayingAds" })
			{
				Assert.Contains(call, Log);
			}

			Create("Adsworld", true);
			Assert.Contains("@@@@@StartDisplayingAds", Log);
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
			string root = Path.Combine(Path.GetDirectoryName(typeof(CPromoServer).Assembly.Location), "www");
			using (CPromoServer server = CPromoServer.StartOnFreePort(root))
			{
				Environment.SetEnvironmentVariable("WWW_HOSTS", "data.promo-service.example=" + server.Address);
				try
				{
					Boot();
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
			Do("wait 0.05");
			Assert.Equal("Example Farm", PlayerPrefs.GetString("promoAppName"));
			Assert.Equal("com.example.farm", PlayerPrefs.GetString("promoAppBundleId"));
			Assert.Equal("{\"promo\":true}", PlayerPrefs.GetString(COnlineSettings.PREFS_KEY));
			Assert.Equal(4, CPromoManager.Instance.PromoAppInfo.Image.width);
			Do("click MoreGames");
			Assert.Contains("OpenURL: https://moregames.example/example-farm", Log);
		}

		[Fact]
		public void Job5_RatePromptOpensWhenDueAtMostMaxTimes()
		{
			// The stored due moment has passed (as eight hours after the countdown began).
			string due = (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1).ToString();
			PlayerPrefs.SetString("CRateControllerRateTime", due);
			Boot();
			Create("Rateworld", true);
			Do("wait 0.1");
			Assert.Equal("RateMenu", Menu());
			Assert.Equal(1, PlayerPrefs.GetInt("CRateControllerRateMenuShown", 0));
			// The next prompt is due a full period later.
			Assert.True(long.Parse(PlayerPrefs.GetString("CRateControllerRateTime")) >= DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 28800 - 5);
			Do("click Later");
			Assert.Equal("InGameMenu", Menu());

			// Shown MaxMenuShow times: never again, even when due.
			PlayerPrefs.SetInt("CRateControllerRateMenuShown", 7);
			PlayerPrefs.SetString("CRateControllerRateTime", due);
			Game.inGameManager.StartRateTimer();
			Do("wait 0.5");
			Assert.Equal("InGameMenu", Menu());
		}

		[Fact]
		public void Job6_LanguageFollowsTheSystemFallsBackToEnglishAndChangesLive()
		{
			Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", "Slovak");
			try
			{
				Boot();
			}
			finally
			{
				Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", null);
			}
			Assert.Equal("cs", CTranslation.Instance.CurrentLanguage);
			Create("Words123", true);
			Do("click Inventory", "click CraftTab");
			string shown = Show();
			Assert.Contains("CraftTorch [button] Pochodeň ", shown);
			// No Czech text for this key: the English one.
			Assert.Contains("CraftGreyBrick [button] Grey Bricks ", shown);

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
				Assert.Equal(0.5f, CCraftingDead.Instance.soundManager.MasterVolume, 3);
			});
		}

		[Fact]
		public void Job8_GraphicsSettingsAreSavedReadBackAndABrokenFileGivesDefaults()
		{
			string file = Path.Combine(Application.streamingAssetsPath, "Graphics.json");
			File.Delete(file);
			try
			{
				var settings = new CSettings<CGraphicsSettings>();
				settings.Init();
				Assert.True(File.Exists(file));
				var defaults = settings.SettingsData.video.Shadows;
				settings.CurrentChanges.video.Shadows = CSettingsDataVideoBase.EShadowsQuality.Low;
				settings.CurrentChanges.video.VerticalSync = true;
				settings.ApplyChanges();
				Assert.Equal(10f, QualitySettings.shadowDistance);
				Assert.Equal(1, QualitySettings.vSyncCount);

				var again = new CSettings<CGraphicsSettings>();
				again.Init();
				Assert.Equal(CSettingsDataVideoBase.EShadowsQuality.Low, again.SettingsData.video.Shadows);
				Assert.True(again.SettingsData.video.VerticalSync);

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

		#endregion
	}
}
