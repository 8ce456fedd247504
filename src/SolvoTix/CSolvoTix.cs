using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// Facts about the running app.
	/// </summary>
	public static class CSolvoTix
	{
		/// <summary>
		/// The Google Play store page of this app (by its bundle identifier).
		/// </summary>
		public static string GetGooglePlayURL()
		{
			return "https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier;
		}
	}
}
