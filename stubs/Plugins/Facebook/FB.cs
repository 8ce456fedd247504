// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): nothing connects; each call is
// logged; Init completes at once (its callback runs), so the app activation follows.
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
		/// <summary>True once Init has run.</summary>
		public static bool IsInitialized { get; private set; }

		/// <summary>Logs the request, counts the SDK as started and calls onInitComplete.</summary>
		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			Debug.Log("Facebook: Init");
			IsInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		/// <summary>Logs the app activation event.</summary>
		public static void ActivateApp()
		{
			Debug.Log("Facebook: ActivateApp");
		}
	}
}
