// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): nothing connects; each call is
// logged and the SDK stays uninitialised.
using UnityEngine;

namespace Facebook.Unity
{
	/// <summary>Called when FB.Init has finished.</summary>
	public delegate void InitDelegate();

	/// <summary>Called when the SDK shows or hides the game.</summary>
	public delegate void HideUnityDelegate(bool isUnityShown);

	/// <summary>The SDK facade; it only logs.</summary>
	public static partial class FB
	{
		/// <summary>Always false: headless there is no Facebook SDK to start.</summary>
		public static bool IsInitialized
		{
			get { return false; }
		}

		/// <summary>Logs the request; no callback follows, as no SDK is there to finish it.</summary>
		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			Debug.Log("Facebook: Init");
		}

		/// <summary>Logs the app activation event.</summary>
		public static void ActivateApp()
		{
			Debug.Log("Facebook: ActivateApp");
		}
	}
}
