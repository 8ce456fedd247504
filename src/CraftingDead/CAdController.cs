/*
 * Creates the AdMob, AdColony and Supersonic wrappers on Awake and works out a banner size in
 * density-independent units from the screen. Interstitial and promo flows run as coroutines that
 * first check the in-game controller's pause and menu state. At Start, ads are switched on only
 * when the settings allow them and alreadyInGame is set; SetInGame sets that flag later.
 * ShowAdCoroutine counts down on the commercial break screen before the AdMob interstitial, and
 * OnAdShown waits for the ad to close before hiding that screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolvoTix;
using System;
using GoogleMobileAds.Api;

namespace CraftingDead
{
    public class CAdController : MonoBehaviour
    {
        private enum EState
        {
            Disabled,
            InitialWaiting,
            WaitingBetweenAds
        }

        AdMob adMob;
        AdColonyAds adColony;
        AdSize adMobBannerSize;
        SupersonicAds supersonic;

        EState state;
        float time;
        float dpi;
        float lastAdTime;
        int adShownCnt;

        public bool alreadyInGame;
        GameObject cur_obj;

        public AdSize BannerSizeDp
        {
            get { return adMobBannerSize; }
        }

        public Vector2 BannerSizePx
        {
            // Converts the dp size back to pixels with px = dp * dpi / 160, so 360 dp wide at 480
            // dpi gives 1080 px.
            get { return new Vector2(adMobBannerSize.Width * dpi / 160, adMobBannerSize.Height * dpi / 160); }
        }

        public void Awake()
        {
            lastAdTime = CPlayerPrefsX.GetFloat("lastAdTime", 0);
            // The clamp keeps the divisions in CalculateAdSize and BannerSizePx finite even when
            // Screen.dpi reports 0.
            dpi = Mathf.Clamp(Screen.dpi, 25, 1000);
            adMobBannerSize = CalculateAdSize();
            adMob = new AdMob();
            adMob.CreateInterstitialAd();
            adColony = new AdColonyAds();
            supersonic = new SupersonicAds();
            supersonic.Register();
            supersonic.InitAd();
        }

        void Start()
        {
            // Ads start only when the settings enable them and the game has already been entered;
            // otherwise they are stopped.
            SetAdsState(CSingleton<CCraftingDead>.Instance.settings.adsEnabled && alreadyInGame);
        }

        private AdSize CalculateAdSize()
        {
            // Width is the screen width in dp, so 1080 px at 480 dpi gives 360. Height 18000 / dpi
            // is snapped to 24, 32 or 50: at 480 dpi it is 37, which gives 32, and at 160 dpi it
            // is 112, which gives 50.
            int width = (int)(Screen.width * 160 / dpi);
            int height = (int)(18000 / dpi);
            if (height < 32)
                height = 24;
            else if (height < 50)
                height = 32;
            else
                height = 50;
            return new AdSize(width, height);
        }

        public void SetAdsState(bool pState)
        {
            if (pState)
                StartDisplayingAds();
            else
                StopDisplayingAds();
        }

        public void SetInGame()
        {
            alreadyInGame = true;
            StartDisplayingAds();
        }

        public void StartDisplayingAds()
        {
            Debug.Log("@@@@@StartDisplayingAds");
        }

        public void StopDisplayingAds()
        {
            Debug.Log("@@@@@StopDisplayingAds");
        }

        void Update()
        {
        }

        public bool adForHealthReady
        {
            get { return true; }
        }

        public void ShowAdForHealth(Action onSuccessAction)
        {
            onSuccessAction();
            new AndroidJavaClass("com.crazy.craft.Ads").CallStatic("showInterstitial", "intersHealth");
        }

        IEnumerator ShowAdForHealthCoroutine()
        {
            // The enumerator is stepped by hand, one frame per step, so this coroutine ends only
            // when the AdColony close wait finishes.
            var waitClose = adColony.WaitForV4VCClose();

            while (waitClose.MoveNext())
            {
                yield return null;
            }
        }

        public void ShowBanner()
        {
            Debug.Log("@@@@@ShowBanner");
        }

        public void HideBanner()
        {
            Debug.Log("@@@@@HideBanner");
        }

        public void DestroyBanner()
        {
            Debug.Log("@@@@@DestroyBanner");
        }

        void ShowAd()
        {
        }

        void ShowPromo()
        {
        }

        IEnumerator ShowAdCoroutine()
        {
            var gameController = CSingleton<CInGameController>.Instance;
            // No ad interrupts a paused game or an open non-pausing menu.
            if (gameController.paused || gameController.inGameManager.IsInNotPausedMenu)
                yield break;

            while (!adMob.isLoaded)
                yield return null;

            var screen = gameController.commercialBreakScreen;

            screen.Show();
            // This local time hides the field. The loop shows 2, then 1, one second each, and
            // exits with time at 0, so the ad appears after two seconds.
            float time = 3;
            while (time-- > 1)
            {
                screen.SetText((int)time);
                yield return new WaitForSeconds(1);
            }

            adMob.ShowAd();
        }


        IEnumerator ShowPromoCoroutine()
        {
            CInGameManager inGameManager = CSingleton<CInGameController>.Instance.inGameManager;

            if (CSingleton<CInGameController>.Instance.paused || inGameManager.IsInNotPausedMenu)
                yield break;

            HideBanner();

            inGameManager.ShowMenu("PromoMenu", false);

            while (inGameManager.IsInPromoMenu)
                yield return null;

            ShowBanner();
            // Clears the field time once the promo menu has closed and the banner is back.
            time = 0;
        }

        void OnApplicationPause(bool isPaused)
        {
        }

        public void OnAdShown()
        {
            StartCoroutine(OnAdShownCoroutine());
        }

        IEnumerator OnAdShownCoroutine()
        {
            var waitClose = adMob.WaitForClose();

            // The analytics event goes out as soon as the close wait is created, before the ad has
            // closed.
            AnalyticsSendAdEvent("AdMob");

            while (waitClose.MoveNext())
            {
                yield return null;
            }

            // Hides the countdown screen that ShowAdCoroutine showed.
            CSingleton<CInGameController>.Instance.commercialBreakScreen.Hide();
        }

        void AnalyticsSendAdEvent(string pAdName)
        {
        }
    }
}
