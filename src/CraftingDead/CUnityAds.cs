/*
 * Starts Unity Ads where the platform supports it. The show coroutine runs on adController: it
 * waits out any ad on screen and shows only when initialized and ready. If onCloseAction is set,
 * it waits for the ad to end and then runs it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

namespace CraftingDead
{
	public class CUnityAds
	{
		private const string C_ANDROID_GAME_ID = "YOUR_UNITY_ADS_GAME_ID";
		
		public Action
			onCloseAction { get; set; }

		public bool isShowingAd
		{
			get{
				return Advertisement.isShowing;
			}
		}

		public CUnityAds()
		{
			if( Advertisement.isSupported )
				Advertisement.Initialize( C_ANDROID_GAME_ID, true );
		}
		
		public void ShowAd()
		{
			CCraftingDead.Instance.adController.StartCoroutine( ShowAdCoroutine() );
		}

		public IEnumerator WaitForClose()
		{
			while( Advertisement.isShowing )
				yield return null;
		}

		IEnumerator ShowAdCoroutine()
		{
			while( Advertisement.isShowing )
				yield return null;

			if( Advertisement.isInitialized )
			{
				if( Advertisement.IsReady() )
				{
					Advertisement.Show();
					if( onCloseAction != null  ){
						while( Advertisement.isShowing )
							yield return null;
						// onCloseAction is not cleared, so it also runs after later ads.
						onCloseAction();	
					}
				}
			}
		}
	}
}
