/*
 * Wraps the Supersonic SDK's interstitial ads. Creating an instance starts the agent and reports
 * app start. Register hooks the interstitial events and Unregister removes the same handlers.
 * ShowAd runs a coroutine that waits each frame until an interstitial is ready, shows it and sets
 * shown. Every success or error event clears shown, and WaitForClose yields until then, so callers
 * can wait for the ad to end.
 */
using UnityEngine;
using System.Collections;

namespace CraftingDead
{
	public class SupersonicAds
	{
		public SupersonicAds()
		{
			Supersonic.Agent.start();
			Supersonic.Agent.reportAppStarted();
		}
		
		/// <summary>
		/// True from the moment an ad is shown until an interstitial success or error event
		/// arrives.
		/// </summary>
		public bool shown { get; private set; }
		
		public void Register()
		{
			// interstitial
			SupersonicEvents.onInterstitialInitSuccessEvent += OnSuccess;
			SupersonicEvents.onInterstitialInitFailedEvent += OnError;
			SupersonicEvents.onInterstitialLoadFailedEvent += OnError;
			SupersonicEvents.onInterstitialShowSuccessEvent += OnSuccess;
			SupersonicEvents.onInterstitialShowFailedEvent += OnError;
			// Both show success and close go to OnSuccess, so WaitForClose ends at whichever of
			// them arrives first.
			SupersonicEvents.onInterstitialCloseEvent += OnSuccess;
		}
		
		public void Unregister()
		{
			// interstitial
			SupersonicEvents.onInterstitialInitSuccessEvent -= OnSuccess;
			SupersonicEvents.onInterstitialInitFailedEvent -= OnError;
			SupersonicEvents.onInterstitialLoadFailedEvent -= OnError;
			SupersonicEvents.onInterstitialShowSuccessEvent -= OnSuccess;
			SupersonicEvents.onInterstitialShowFailedEvent -= OnError;
			SupersonicEvents.onInterstitialCloseEvent -= OnSuccess;
		}
		
		public void InitAd()
		{	
			Supersonic.Agent.initInterstitial ("appKey", SystemInfo.deviceUniqueIdentifier);
		}
		
		public void ShowAd()
		{
			// This class is not a MonoBehaviour, so the coroutine runs on the ad controller
			// instead.
			SolvoTix.CSingleton<CCraftingDead>.Instance.adController.StartCoroutine(ShowAdCoroutine());
		}
		
		IEnumerator ShowAdCoroutine()
		{
			// Polls once per frame with no timeout until the SDK reports an ad is ready.
			while(!Supersonic.Agent.isInterstitialReady())
				yield return null;
			
			Supersonic.Agent.showInterstitial();
			shown = true;
		}
		
		void OnSuccess()
		{
			shown = false;
		}
		
		void OnError(SupersonicError error)
		{
			shown = false;
			// Clears shown before logging, so anyone waiting is released even when showing fails.
			SolvoTix.CDebug.LogError(error.getErrorCode() + ": " + error.getDescription());
		}
		
		public IEnumerator WaitForClose()
		{
			while(shown)
				yield return null;
		}
		
		#region life cycle (pause/resume)
	
		/// <summary>
		/// Forwards application pause and resume to the agent.
		/// </summary>
		public void OnApplicationPause(bool isPaused)
		{
			if (isPaused)
				Supersonic.Agent.onPause();
			else
	            Supersonic.Agent.onResume();
		}
		#endregion life cycle (pause/resume)
	}
}
