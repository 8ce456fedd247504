// Stand-in for the AdColony Unity SDK (AdColony, AdColonyAd, global namespace): each call is
// logged ("AdColony: ..."); no video is ever available, so no callback is raised.
using UnityEngine;

/// <summary>The AdColony facade; it only logs.</summary>
public static partial class AdColony
{
	/// <summary>Callback type for a started video.</summary>
	public delegate void VideoStartedDelegate();

	/// <summary>Callback type for a finished video.</summary>
	public delegate void VideoFinishedDelegate(bool ad_shown);

	/// <summary>Callback type for a V4VC (rewarded) result.</summary>
	public delegate void V4VCResultDelegate(bool success, string name, int amount);

	/// <summary>Raised when a video starts (never headless).</summary>
	public static VideoStartedDelegate OnVideoStarted;

	/// <summary>Raised when a video ends (never headless).</summary>
	public static VideoFinishedDelegate OnVideoFinished;

	/// <summary>Raised with a rewarded-video result (never headless).</summary>
	public static V4VCResultDelegate OnV4VCResult;

	/// <summary>Logs the configuration.</summary>
	public static void Configure(string app_version, string app_id, params string[] zone_ids)
	{
		Debug.Log("AdColony: Configure version=" + app_version + " app=" + app_id + " zones=" + string.Join(",", zone_ids ?? new string[0]));
	}

	/// <summary>Logs the question; always false.</summary>
	public static bool IsVideoAvailable(string zone_id)
	{
		Debug.Log("AdColony: IsVideoAvailable " + zone_id);
		return false;
	}

	/// <summary>Logs the question; always false.</summary>
	public static bool IsV4VCAvailable(string zone_id)
	{
		Debug.Log("AdColony: IsV4VCAvailable " + zone_id);
		return false;
	}

	/// <summary>Logs the request; false (nothing shown).</summary>
	public static bool ShowVideoAd(string zone_id)
	{
		Debug.Log("AdColony: ShowVideoAd " + zone_id);
		return false;
	}

	/// <summary>Logs the request; false (nothing shown).</summary>
	public static bool ShowV4VC(bool popup_result, string zone_id)
	{
		Debug.Log("AdColony: ShowV4VC " + zone_id + " popup=" + popup_result);
		return false;
	}

	/// <summary>Logs the offer.</summary>
	public static void OfferV4VC(bool popup_result, string zone_id)
	{
		Debug.Log("AdColony: OfferV4VC " + zone_id + " popup=" + popup_result);
	}

	/// <summary>Logs the in-app-purchase notice.</summary>
	public static void NotifyIAPComplete(string product_id, string trans_id, string currency_code, double price, int quantity)
	{
		Debug.Log("AdColony: NotifyIAPComplete " + product_id + " " + trans_id + " " + currency_code + " " + price + " x" + quantity);
	}
}

/// <summary>Information about a shown AdColony ad.</summary>
public partial class AdColonyAd
{
	/// <summary>Whether the ad was shown.</summary>
	public bool shown;

	/// <summary>Whether the in-app-purchase callback is enabled.</summary>
	public bool iapEnabled;
}
