using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// Keeps the settings the promo server delivers, so they outlive the session.
	/// </summary>
	public class COnlineSettings
	{
		/// <summary>
		/// PlayerPrefs key under which the settings are stored.
		/// </summary>
		public const string PREFS_KEY = "COnlineSettings";

		private static readonly COnlineSettings instance = new COnlineSettings();

		/// <summary>
		/// The one instance.
		/// </summary>
		public static COnlineSettings Instance
		{
			get { return instance; }
		}

		private COnlineSettings()
		{
		}

		/// <summary>
		/// Stores the delivered settings text in PlayerPrefs, replacing earlier ones.
		/// </summary>
		public void SaveSettings(string pSettingsJson)
		{
			PlayerPrefs.SetString(PREFS_KEY, pSettingsJson ?? string.Empty);
			PlayerPrefs.Save();
		}
	}
}
