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
	public class ServicesTests : CHostTest
	{
		private const string C_ADS = "AndroidJavaClass(com.crazy.craft.Ads).CallStatic(";

		#region Jobs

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

		#endregion
	}
}
