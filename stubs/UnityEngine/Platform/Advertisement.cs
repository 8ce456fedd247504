// Stand-in for UnityEngine.Advertisements (Unity Ads): no ads are shown headless; the calls are logged.
namespace UnityEngine.Advertisements
{
	/// <summary>Unity Ads: Initialize and Show are logged; an ad never stays on screen.</summary>
	public static partial class Advertisement
	{
		public static bool isSupported
		{
			get { return true; }
		}

		public static bool isInitialized { get; private set; }

		/// <summary>False: a headless ad closes as soon as it is shown.</summary>
		public static bool isShowing
		{
			get { return false; }
		}

		public static void Initialize(string pGameId, bool pTestMode)
		{
			Debug.Write("", "Advertisement.Initialize(" + pGameId + ", " + pTestMode + ")");
			isInitialized = true;
		}

		/// <summary>Ready once initialised.</summary>
		public static bool IsReady()
		{
			return isInitialized;
		}

		public static void Show()
		{
			Debug.Write("", "Advertisement.Show()");
		}
	}
}
