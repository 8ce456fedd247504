// Stand-in for the Supersonic (ironSource) Unity SDK (Supersonic, SupersonicIAgent,
// SupersonicEvents, SupersonicError, global namespace): the agent logs each call
// ("Supersonic: ..."); no interstitial is ever ready and no event is raised.
#pragma warning disable CS0067 // the SDK events are never raised headless
using System;
using UnityEngine;

/// <summary>The SDK's agent interface.</summary>
public partial interface SupersonicIAgent
{
	/// <summary>Starts the SDK.</summary>
	void start();

	/// <summary>Reports an app start.</summary>
	void reportAppStarted();

	/// <summary>Forwards an application pause.</summary>
	void onPause();

	/// <summary>Forwards an application resume.</summary>
	void onResume();

	/// <summary>Initialises interstitials for appKey and userId.</summary>
	void initInterstitial(string appKey, string userId);

	/// <summary>Whether an interstitial can be shown.</summary>
	bool isInterstitialReady();

	/// <summary>Shows an interstitial.</summary>
	void showInterstitial();
}

/// <summary>The SDK facade.</summary>
public static partial class Supersonic
{
	private static readonly SupersonicIAgent sAgent = new LogAgent();

	/// <summary>The agent; every call only logs.</summary>
	public static SupersonicIAgent Agent
	{
		get { return sAgent; }
	}

	/// <summary>An agent that logs each call and never has an interstitial ready.</summary>
	private sealed class LogAgent : SupersonicIAgent
	{
		public void start()
		{
			Debug.Log("Supersonic: start");
		}

		public void reportAppStarted()
		{
			Debug.Log("Supersonic: reportAppStarted");
		}

		public void onPause()
		{
			Debug.Log("Supersonic: onPause");
		}

		public void onResume()
		{
			Debug.Log("Supersonic: onResume");
		}

		public void initInterstitial(string appKey, string userId)
		{
			Debug.Log("Supersonic: initInterstitial " + appKey + " " + userId);
		}

		public bool isInterstitialReady()
		{
			return false;
		}

		public void showInterstitial()
		{
			Debug.Log("Supersonic: showInterstitial");
		}
	}
}

/// <summary>The SDK's events (never raised headless).</summary>
public static partial class SupersonicEvents
{
	/// <summary>Interstitials initialised.</summary>
	public static event Action onInterstitialInitSuccessEvent;

	/// <summary>Interstitial initialisation failed.</summary>
	public static event Action<SupersonicError> onInterstitialInitFailedEvent;

	/// <summary>An interstitial failed to load.</summary>
	public static event Action<SupersonicError> onInterstitialLoadFailedEvent;

	/// <summary>An interstitial was shown.</summary>
	public static event Action onInterstitialShowSuccessEvent;

	/// <summary>An interstitial failed to show.</summary>
	public static event Action<SupersonicError> onInterstitialShowFailedEvent;

	/// <summary>An interstitial was closed.</summary>
	public static event Action onInterstitialCloseEvent;
}

/// <summary>An SDK error: a code and a description.</summary>
public partial class SupersonicError
{
	private readonly int mCode;
	private readonly string mDescription;

	/// <summary>The error code.</summary>
	public int getErrorCode()
	{
		return mCode;
	}

	/// <summary>The error description.</summary>
	public string getDescription()
	{
		return mDescription;
	}
}
