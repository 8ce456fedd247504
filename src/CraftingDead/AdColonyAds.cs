using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace CraftingDead
{
	/// <summary>
	/// Wraps the AdColony SDK: the interstitial zone and the V4VC zone each have their own showing
	/// flag and availability check.
	/// </summary>
	public class AdColonyAds
	{
		public enum VideoType
		{
			Interstitial,
			V4VC
		}

		public bool isShowingVideo { get; private set; }
		public bool isShowingV4VC { get; private set; }

		public Action onCloseAction { get; set; }

		public bool isVideoAvailable { get { return AdColony.IsVideoAvailable( appZoneId ); } }
		public bool isV4vcAvailable { get { return AdColony.IsV4VCAvailable( v4vcZoneId ); } }

		private const string appId = "YOUR_ADCOLONY_APP_ID";
		private const string appZoneId = "YOUR_ADCOLONY_VIDEO_ZONE_ID";
		private const string v4vcZoneId = "YOUR_ADCOLONY_V4VC_ZONE_ID";

		public AdColonyAds()
		{
			isShowingVideo = false;
			isShowingV4VC = false;

			// Configure must run before any availability check or show call, so the events are
			// hooked in the same constructor.
			AdColony.Configure( UnityEngine.Application.version, appId, appZoneId, v4vcZoneId );
			AdColony.OnVideoStarted += OnVideoStarted;
			AdColony.OnVideoFinished += OnVideoFinished;
			AdColony.OnV4VCResult += OnV4VCResult;
		}

		public void ShowAd()
		{
			CCraftingDead.Instance.adController.StartCoroutine( ShowVideoCoroutine() );
		}

		public void ShowV4VC( bool offerV4VCBeforePlay = false, bool showPopUpAfter = false )
		{
			CCraftingDead.Instance.adController.StartCoroutine( ShowV4VCCoroutine( offerV4VCBeforePlay, showPopUpAfter ) );
		}

		IEnumerator ShowVideoCoroutine()
		{
			// Waits until any earlier video clears its flag, so two show requests never overlap.
			while( isShowingVideo )
				yield return null;

			if( isVideoAvailable )
			{
				// The flag takes the SDK's return value, so a refused show never leaves the
				// waiting loops spinning.
				isShowingVideo = AdColony.ShowVideoAd( appZoneId );
			}
		}

		IEnumerator ShowV4VCCoroutine( bool offerV4VCBeforePlay, bool showPopUpAfter )
		{
			while( isShowingV4VC )
				yield return null;

			if( isV4vcAvailable )
			{
				// When the offer path is taken the flag stays false, so WaitForV4VCClose returns at
				// once.
				if( offerV4VCBeforePlay )
					AdColony.OfferV4VC( showPopUpAfter, v4vcZoneId );
				else
					isShowingV4VC = AdColony.ShowV4VC( showPopUpAfter, v4vcZoneId );
			}
		}

		public IEnumerator WaitForAdClose()
		{
			while( isShowingVideo )
				yield return null;
		}

		public IEnumerator WaitForV4VCClose()
		{
			while( isShowingV4VC )
				yield return null;
		}

		/// <summary>
		/// The flag stays set while the video plays; OnVideoFinished clears it.
		/// </summary>
		void OnVideoStarted()
		{
			isShowingVideo = true;
		}

		/// <summary>
		/// onCloseAction is cleared after use, so it runs at most once per video.
		/// </summary>
		void OnVideoFinished( bool adWasShown )
		{
			isShowingVideo = false;
			if( onCloseAction != null ){
				onCloseAction();	
			}
			onCloseAction = null;
		}

		void OnVideoFinishedWithInfo( AdColonyAd ad )
		{
			isShowingVideo = false;
			//You should always check whether or not the IAP callback is enabled
			//before notifying AdColony of an IAP completion
			if( ad.iapEnabled )
				AdColony.NotifyIAPComplete( "ProductID", "TransactionID", null, 0, 1 );

			if( ad.shown )
			{
				if( onCloseAction != null )
					onCloseAction();
			}
			// Cleared after use, so a callback runs at most once per show.
			onCloseAction = null;
		}

		void OnV4VCResult( bool success, string name, int amount )
		{
			isShowingV4VC = false;
			if( success )
			{
				if( onCloseAction != null ){
					onCloseAction();
				}
			}
			else
			{
				SolvoTix.CDebug.LogWarning( "V4VC FAILED!" );
			}
			// Cleared on failure too, so a failed reward never passes its callback to the next ad.
			onCloseAction = null;
		}
	}
}
