using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// PlayerPrefs with more value types. A bool is stored as the int 1 or 0.
	/// </summary>
	public static class CPlayerPrefsX
	{
		/// <summary>
		/// The bool stored under pKey, or pDefault when there is none.
		/// </summary>
		public static bool GetBool(string pKey, bool pDefault)
		{
			return PlayerPrefs.GetInt(pKey, pDefault ? 1 : 0) != 0;
		}

		/// <summary>
		/// Stores a bool under pKey.
		/// </summary>
		public static void SetBool(string pKey, bool pValue)
		{
			PlayerPrefs.SetInt(pKey, pValue ? 1 : 0);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// The float stored under pKey, or pDefault when there is none.
		/// </summary>
		public static float GetFloat(string pKey, float pDefault)
		{
			return PlayerPrefs.GetFloat(pKey, pDefault);
		}
	}
}
