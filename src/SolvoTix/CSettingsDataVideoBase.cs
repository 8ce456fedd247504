/*
 * Holds the video settings as plain public fields and pushes them into Unity's QualitySettings and
 * Screen when Apply runs. LoadDefaults fills the fields from the machine's graphics memory and
 * from the last entry of CUtils.GetAvailableResolutions, but it applies nothing itself. Apply
 * compares most stored values with the live engine values and writes only those that differ.
 * Lights and shadows are rewritten on every call through two switch tables. A Lights or Shadows
 * value outside the declared members makes Apply throw.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolvoTix
{
	[System.Serializable]
	public class CSettingsDataVideoBase : CSettingsDataBase
	{
		public enum ETextureQuality
		{
			Low = 0,
			Medium = 1,
			Height = 2,
			Ultra = 3
		}

		public enum EShadowsQuality
		{
			None = 0,
			Low = 1,
			Medium = 2,
			Height = 3,
			Ultra = 4
		}

		public enum ELightsQuality
		{
			None = 0,
			Low = 1,
			Medium = 2,
			Height = 3,
			Ultra = 4
		}

		public enum EOverallQuality
		{
			Low = 0,
			Medium = 1,
			Height = 2
		}

		public bool FullScreen;
		public bool VerticalSync;

		public int Width;
		public int Height;

		public ETextureQuality Texture;
		public ELightsQuality Lights;
		public AnisotropicFiltering AnisotropicFiltering;
		public EShadowsQuality Shadows;
		public EOverallQuality QualityLevel;

		public override void Apply()
		{
			base.Apply();

			// Switching quality level loads that level's preset values, so it comes first; the
			// checks below then overwrite vSync, texture limit, filtering, resolution, lights and
			// shadows with the stored choices.
			if(QualitySettings.GetQualityLevel() != (int)QualityLevel)
			{
				QualitySettings.SetQualityLevel((int)QualityLevel);
			}

			// Only two vSync counts are used: 1 waits for every vertical blank and 0 turns syncing
			// off.
			int t_VSyncValue = VerticalSync ? 1 : 0;
			if(QualitySettings.vSyncCount != t_VSyncValue)
			{
				QualitySettings.vSyncCount = t_VSyncValue;
			}

			// Maps Texture to the number of times textures are halved: with four names, Ultra 3
			// gives 0 (full size), Low 0 gives 3 (an eighth).
			if(QualitySettings.masterTextureLimit != System.Enum.GetNames(typeof (ETextureQuality)).Length - 1 - (int)Texture)
			{
				QualitySettings.masterTextureLimit = System.Enum.GetNames(typeof (ETextureQuality)).Length - 1 - (int)Texture;
			}

			if(QualitySettings.anisotropicFiltering != AnisotropicFiltering)
			{
				QualitySettings.anisotropicFiltering = AnisotropicFiltering;
			}

			// Width, height and full-screen mode are sent together in one call whenever any one of
			// them differs from the current screen.
			if(Screen.width != Width || Screen.height != Height || Screen.fullScreen != FullScreen)
			{
				SetScreenResolution(Width, Height, FullScreen);
			}

			// These two have no change check, so they are written on every Apply. An undeclared
			// enum value throws ArgumentOutOfRangeException here, after the settings above have
			// already been applied.
			ApplyLightsQuality(Lights);
			ApplyShadowsQuality(Shadows);
		}

		/// <summary>
		/// Only two anisotropic modes can be reached through this setter, forced on or disabled;
		/// any other mode needs a direct assignment to the field.
		/// </summary>
		public void SetAnisotropicFiltering(bool pValue)
		{
			AnisotropicFiltering = pValue ? AnisotropicFiltering.ForceEnable : AnisotropicFiltering.Disable;
		}

		/// <summary>
		/// Stores the size only; the screen changes on the next Apply.
		/// </summary>
		public void SetResolution(int pWidth, int pHeight)
		{
			Width = pWidth;
			Height = pHeight;
		}

		public override void LoadDefaults()
		{
			// Every machine gets overall level Height (2); the memory test below chooses the
			// remaining levels.
			QualityLevel = EOverallQuality.Height;

			// graphicsMemorySize is in megabytes. For example, a 2048 MB card gets Ultra textures,
			// shadows and lights, while a 1024 MB card gets Height textures with Medium shadows
			// and lights. Anisotropic filtering is forced on in both branches.
			if(SystemInfo.graphicsMemorySize > 1900)
			{
				Texture = ETextureQuality.Ultra;
				Shadows = EShadowsQuality.Ultra;
				Lights = ELightsQuality.Ultra;
				SetAnisotropicFiltering(true);
			}
			else
			{
				Texture = ETextureQuality.Height;
				Shadows = EShadowsQuality.Medium;
				Lights = ELightsQuality.Medium;
				SetAnisotropicFiltering(true);
			}

			VerticalSync = false;
			FullScreen = true;

			SetDefaultResolution();
		}

		private void SetScreenResolution(int pWidth, int pHeight, bool pFullScreen)
		{
			Screen.SetResolution(pWidth, pHeight, pFullScreen);

			// PlayerPrefs.Save writes pending preference changes to storage right after the
			// resolution request.
			PlayerPrefs.Save();
		}

		private void SetDefaultResolution()
		{
			List<Resolution> t_LstAvailableResolutions = CUtils.GetAvailableResolutions();
			// Takes the last entry of the list, so an empty list makes the indexer throw.
			SetResolution(t_LstAvailableResolutions[t_LstAvailableResolutions.Count-1].width, t_LstAvailableResolutions[t_LstAvailableResolutions.Count-1].height);
		}

		private void ApplyShadowsQuality(EShadowsQuality pQuality)
		{
			// Each level sets shadow distance, cascade count and shadow resolution together; for
			// example, Medium gives 20 units, 5 cascades and Medium resolution.
			switch(pQuality)
			{
				case EShadowsQuality.None:
					QualitySettings.shadowDistance = 0.0f;
					QualitySettings.shadowCascades = 0;
					QualitySettings.shadowResolution = UnityEngine.ShadowResolution.Low;
					break;
				case EShadowsQuality.Low:
					QualitySettings.shadowDistance = 10.0f;
					QualitySettings.shadowCascades = 2;
					QualitySettings.shadowResolution = UnityEngine.ShadowResolution.Low;
					break;
				case EShadowsQuality.Medium:
					QualitySettings.shadowDistance = 20.0f;
					QualitySettings.shadowCascades = 5;
					QualitySettings.shadowResolution = UnityEngine.ShadowResolution.Medium;
					break;
				case EShadowsQuality.Height:
					QualitySettings.shadowDistance = 50.0f;
					QualitySettings.shadowCascades = 10;
					QualitySettings.shadowResolution = UnityEngine.ShadowResolution.High;
					break;
				case EShadowsQuality.Ultra:
					QualitySettings.shadowDistance = 100.0f;
					QualitySettings.shadowCascades = 15;
					QualitySettings.shadowResolution = UnityEngine.ShadowResolution.VeryHigh;
					break;
				default:
					throw new System.ArgumentOutOfRangeException();
			}
		}

		private void ApplyLightsQuality(ELightsQuality pQuality)
		{
			// Maps the level to the maximum number of per-pixel lights: 0, 2, 5, 10 or 15, from
			// None to Ultra.
			switch(pQuality)
			{
				case ELightsQuality.None:
					QualitySettings.pixelLightCount = 0;
					break;
				case ELightsQuality.Low:
					QualitySettings.pixelLightCount = 2;
					break;
				case ELightsQuality.Medium:
					QualitySettings.pixelLightCount = 5;
					break;
				case ELightsQuality.Height:
					QualitySettings.pixelLightCount = 10;
					break;
				case ELightsQuality.Ultra:
					QualitySettings.pixelLightCount = 15;
					break;
				default:
					throw new System.ArgumentOutOfRangeException();
			}
		}
	}
}
