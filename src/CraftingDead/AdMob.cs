/*
 * Wraps Google Mobile Ads banners and interstitials. A banner is built once, reloaded on each
 * ShowBanner and hidden or destroyed on request. CreateInterstitialAd must run before any show.
 * ShowAdCoroutine runs on adController: it waits for any ad on screen, shows the interstitial,
 * waits for the close, then loads a new one and calls adController.OnAdShown. isShowingAd is the
 * shared state. The show paths set it, the close and failed-load callbacks clear it, and
 * WaitForClose lets callers yield until it drops.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
	public class AdMob
	{
		/// <summary>
		/// False until CreateInterstitialAd has run and its request has loaded.
		/// </summary>
		public bool isLoaded { get { return interstitial != null && interstitial.IsLoaded(); } }
		public bool isShowingAd { get; private set; }
		public bool isShowingBanner { get; private set; }
		public Action onCloseAction { get; set; }

		private const string bannerAdUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
		private const string interstitialAdUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

		private BannerView banner = null;
		private InterstitialAd interstitial = null;

		public AdMob()
		{
			isShowingAd = false;
			isShowingBanner = false;
		}

		public void ShowBanner( AdPosition pAdPosition, AdSize pBannerSize = null )
		{
			if( isShowingBanner )
				return;

			// A null size falls back to the standard AdSize.Banner.
			CreateBanner( pBannerSize == null ? AdSize.Banner : pBannerSize, pAdPosition );
			// The flag is set before loading finishes. OnBannerFailedToLoad clears it, so a later
			// ShowBanner can get past the guard and retry.
			isShowingBanner = true;
			banner.Show();
		}

		public void HideBanner()
		{
			// Hide keeps the BannerView, so the next ShowBanner reuses it and only sends a new
			// request.
			isShowingBanner = false;
			if( banner != null )
				banner.Hide();
		}

		public void DestroyBanner()
		{
			isShowingBanner = false;
			if( banner != null )
			{
				banner.Destroy();
				// Nulling the field makes the next CreateBanner build a fresh view, which is the
				// only way a new size or position takes effect.
				banner = null;
			}
		}

		public void ShowAd()
		{
			CCraftingDead.Instance.adController.StartCoroutine( ShowAdCoroutine() );
		}

		public bool TryShowAd()
		{
			// Shows only an already loaded ad and reports whether it did. Unlike ShowAdCoroutine,
			// it does not load a replacement afterwards.
			if( interstitial.IsLoaded() )
			{
				isShowingAd = true;
				interstitial.Show();
				return true;
			}
			return false;
		}

		IEnumerator ShowAdCoroutine()
		{
			// Waits out an ad already on screen so two shows do not overlap.
			while( isShowingAd )
				yield return null;

			// Set before Show so WaitForClose callers see it at once.
			isShowingAd = true;
			interstitial.Show();

			// Creating the next interstitial destroys this one, so it waits until this one closes.
			while( isShowingAd )
				yield return null;

			// must be inside the coroutine!
			CreateInterstitialAd();
			// Runs only after the ad has closed and the next load request has started.
			CCraftingDead.Instance.adController.OnAdShown();
		}

		public IEnumerator WaitForClose()
		{
			while( isShowingAd ) // for google admob
				yield return null;
		}

		public void CreateBanner( AdSize pSize, AdPosition pAdPosition )
		{
			// Size and position apply only when the view is first built; an existing banner keeps
			// its first values.
			if( banner == null )
			{
				banner = new BannerView( bannerAdUnitId, pSize, pAdPosition );
				banner.OnAdFailedToLoad += OnBannerFailedToLoad;
				banner.OnAdLoaded += OnBannerLoaded;
				banner.OnAdClosed += OnBannerClosed;
			}

			// Every call sends a new load request, even for a reused view.
			AdRequest request = CreateAdRequest();
			banner.LoadAd( request );
		}

		public void CreateInterstitialAd()
		{
			if( interstitial != null )
				interstitial.Destroy();

			interstitial = new InterstitialAd( interstitialAdUnitId );
			interstitial.OnAdFailedToLoad += OnAdFailedToLoad;
			interstitial.OnAdClosed += OnAdClosed;

			AdRequest request = CreateAdRequest();
			interstitial.LoadAd( request );
		}

		private AdRequest CreateAdRequest()
		{
			// Each request carries the simulator test device and the keyword "game".
			return new AdRequest.Builder()
				.AddTestDevice( AdRequest.TestDeviceSimulator )
				.AddKeyword( "game" )
				.Build();
		}

		void OnBannerLoaded( object sender, EventArgs e )
		{
			// Skips the HUD update once the CCraftingDead singleton is gone.
			if( CCraftingDead.IsNull )
				return;
			
			// The size is read before queuing, and the HUD call runs later through
			// threadManager.InvokeMain.
			Vector2 bannerSize = CCraftingDead.Instance.adController.BannerSizePx;
			CCraftingDead.Instance.threadManager.InvokeMain( () => 
				{
					if( !CInGameController.IsNull )
						CInGameController.Instance.hudMenu.OnBannerLoaded( bannerSize );
				});
		}

		void OnBannerClosed( object sender, EventArgs e )
		{

		}

		void OnBannerFailedToLoad( object sender, AdFailedToLoadEventArgs e )
		{
			// Clearing the flag lets ShowBanner retry.
			isShowingBanner = false;
			SolvoTix.CDebug.LogError( "Banner Failed To Load " + e.Message );
		}

		void OnAdClosed( object sender, EventArgs e )
		{
			// Ends the waits in ShowAdCoroutine and WaitForClose. onCloseAction is not cleared, so
			// it runs again on each later close.
			isShowingAd = false;
			if( onCloseAction != null ){
				onCloseAction();	
			}
		}

		void OnAdFailedToLoad( object sender, AdFailedToLoadEventArgs e )
		{
			// A failed load also clears the flag and runs onCloseAction, so waiting callers carry
			// on as if the ad had closed.
			isShowingAd = false;
			SolvoTix.CDebug.LogError( "Ad Failed To Load " + e.Message );

			if( onCloseAction != null ){
				onCloseAction();	
			}
		}
	}
}
