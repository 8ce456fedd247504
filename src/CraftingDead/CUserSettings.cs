using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// The player's options, read and written through CCraftingDead.settings. Every change is
	/// stored in PlayerPrefs at once, so the options survive a restart.
	/// </summary>
	public class CUserSettings
	{
		private const string C_RENDER_DISTANCE_KEY = "Settings.RenderDistance";
		private const string C_TOUCH_SENSITIVITY_KEY = "Settings.TouchSensitivity";
		private const string C_MASTER_VOLUME_KEY = "Settings.MasterVolume";
		private const string C_BLOOD_ENABLED_KEY = "Settings.BloodEnabled";
		private const string C_ADS_ENABLED_KEY = "Settings.AdsEnabled";

		private float renderDistance;
		private float touchSensitivity;
		private float masterVolume;
		private bool bloodEnabled;
		private bool adsEnabledValue;

		/// <summary>Loads the stored options; missing keys take the defaults.</summary>
		public CUserSettings()
		{
			// 90 units give 4 visible chunks; the options slider shows a tenth of it.
			renderDistance = PlayerPrefs.GetFloat(C_RENDER_DISTANCE_KEY, 90f);
			touchSensitivity = PlayerPrefs.GetFloat(C_TOUCH_SENSITIVITY_KEY, 10f);
			masterVolume = PlayerPrefs.GetFloat(C_MASTER_VOLUME_KEY, 1f);
			bloodEnabled = PlayerPrefs.GetInt(C_BLOOD_ENABLED_KEY, 1) != 0;
			adsEnabledValue = PlayerPrefs.GetInt(C_ADS_ENABLED_KEY, 1) != 0;
		}

		/// <summary>View distance in world units (camera far plane; one chunk per 20 units).</summary>
		public float RenderDistance
		{
			get { return renderDistance; }
			set { renderDistance = value; SaveFloat(C_RENDER_DISTANCE_KEY, value); }
		}

		/// <summary>Look sensitivity as set on the options slider.</summary>
		public float TouchSensitivity
		{
			get { return touchSensitivity; }
			set { touchSensitivity = value; SaveFloat(C_TOUCH_SENSITIVITY_KEY, value); }
		}

		/// <summary>Master volume, linear 0 to 1.</summary>
		public float MasterVolume
		{
			get { return masterVolume; }
			set { masterVolume = value; SaveFloat(C_MASTER_VOLUME_KEY, value); }
		}

		/// <summary>Blood particles on hits.</summary>
		public bool BloodEnabled
		{
			get { return bloodEnabled; }
			set { bloodEnabled = value; SaveBool(C_BLOOD_ENABLED_KEY, value); }
		}

		/// <summary>Ads may be shown once the player is in a game.</summary>
		public bool adsEnabled
		{
			get { return adsEnabledValue; }
			set { adsEnabledValue = value; SaveBool(C_ADS_ENABLED_KEY, value); }
		}

		private static void SaveFloat(string pKey, float pValue)
		{
			PlayerPrefs.SetFloat(pKey, pValue);
			PlayerPrefs.Save();
		}

		private static void SaveBool(string pKey, bool pValue)
		{
			PlayerPrefs.SetInt(pKey, pValue ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
