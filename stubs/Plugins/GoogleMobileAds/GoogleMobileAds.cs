// Stand-in for the Google Mobile Ads (AdMob) Unity plug-in, namespace GoogleMobileAds.Api: ad
// sizes keep their numbers; banners and interstitials only log what they are asked ("AdMob: ...")
// and never load, so no ad event is raised.
#pragma warning disable CS0067 // the SDK events are never raised headless
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	/// <summary>Where a banner is placed.</summary>
	public enum AdPosition
	{
	}

	/// <summary>A banner size in dp.</summary>
	public partial class AdSize
	{
		/// <summary>The standard 320×50 banner.</summary>
		public static readonly AdSize Banner = new AdSize(320, 50);

		/// <summary>A banner of width × height dp.</summary>
		public AdSize(int width, int height)
		{
			Width = width;
			Height = height;
		}

		/// <summary>Width in dp.</summary>
		public int Width { get; private set; }

		/// <summary>Height in dp.</summary>
		public int Height { get; private set; }

		/// <summary>"width x height".</summary>
		public override string ToString()
		{
			return Width + "x" + Height;
		}
	}

	/// <summary>Targeting of one ad request (test devices and keywords, kept for the log).</summary>
	public partial class AdRequest
	{
		/// <summary>The id that marks the emulator as a test device.</summary>
		public const string TestDeviceSimulator = "SIMULATOR";

		private AdRequest(List<string> pTestDevices, List<string> pKeywords)
		{
			TestDevices = pTestDevices;
			Keywords = pKeywords;
		}

		/// <summary>Test device ids of the request.</summary>
		public List<string> TestDevices { get; private set; }

		/// <summary>Keywords of the request.</summary>
		public List<string> Keywords { get; private set; }

		/// <summary>"keywords=[...] testDevices=n".</summary>
		public override string ToString()
		{
			return "keywords=[" + string.Join(",", Keywords) + "] testDevices=" + TestDevices.Count;
		}

		/// <summary>Builds an AdRequest.</summary>
		public partial class Builder
		{
			private readonly List<string> mTestDevices = new List<string>();
			private readonly List<string> mKeywords = new List<string>();

			/// <summary>Adds a test device id.</summary>
			public Builder AddTestDevice(string deviceId)
			{
				mTestDevices.Add(deviceId);
				return this;
			}

			/// <summary>Adds a targeting keyword.</summary>
			public Builder AddKeyword(string keyword)
			{
				mKeywords.Add(keyword);
				return this;
			}

			/// <summary>The request with everything added so far.</summary>
			public AdRequest Build()
			{
				return new AdRequest(new List<string>(mTestDevices), new List<string>(mKeywords));
			}
		}
	}

	/// <summary>Arguments of a failed ad load.</summary>
	public partial class AdFailedToLoadEventArgs : EventArgs
	{
		/// <summary>The failure reason.</summary>
		public string Message { get; }
	}

	/// <summary>A banner ad view; it only logs.</summary>
	public partial class BannerView
	{
		private readonly string mAdUnitId;

		/// <summary>Never raised headless (no ad loads).</summary>
		public event EventHandler<EventArgs> OnAdLoaded;

		/// <summary>Never raised headless.</summary>
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		/// <summary>Never raised headless.</summary>
		public event EventHandler<EventArgs> OnAdClosed;

		/// <summary>Logs the creation of a banner for adUnitId.</summary>
		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			mAdUnitId = adUnitId;
			Debug.Log("AdMob: BannerView " + adUnitId + " size=" + adSize + " position=" + position);
		}

		/// <summary>Logs the load request.</summary>
		public void LoadAd(AdRequest request)
		{
			Debug.Log("AdMob: Banner LoadAd " + mAdUnitId + " " + request);
		}

		/// <summary>Logs the show request.</summary>
		public void Show()
		{
			Debug.Log("AdMob: Banner Show " + mAdUnitId);
		}

		/// <summary>Logs the hide request.</summary>
		public void Hide()
		{
			Debug.Log("AdMob: Banner Hide " + mAdUnitId);
		}

		/// <summary>Logs the destroy request.</summary>
		public void Destroy()
		{
			Debug.Log("AdMob: Banner Destroy " + mAdUnitId);
		}
	}

	/// <summary>An interstitial ad; it only logs and never loads.</summary>
	public partial class InterstitialAd
	{
		private readonly string mAdUnitId;

		/// <summary>Never raised headless (no ad loads).</summary>
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		/// <summary>Never raised headless.</summary>
		public event EventHandler<EventArgs> OnAdClosed;

		/// <summary>Logs the creation of an interstitial for adUnitId.</summary>
		public InterstitialAd(string adUnitId)
		{
			mAdUnitId = adUnitId;
			Debug.Log("AdMob: InterstitialAd " + adUnitId);
		}

		/// <summary>Logs the load request (RequestInterstitial).</summary>
		public void LoadAd(AdRequest request)
		{
			Debug.Log("AdMob: RequestInterstitial " + mAdUnitId + " " + request);
		}

		/// <summary>Always false: no ad is ever loaded headless.</summary>
		public bool IsLoaded()
		{
			return false;
		}

		/// <summary>Logs the show request.</summary>
		public void Show()
		{
			Debug.Log("AdMob: Interstitial Show " + mAdUnitId);
		}

		/// <summary>Logs the destroy request.</summary>
		public void Destroy()
		{
			Debug.Log("AdMob: Interstitial Destroy " + mAdUnitId);
		}
	}
}
