// Stand-in for UnityEngine.Light, LightType, RenderSettings,
// QualitySettings, ShadowResolution and AnisotropicFiltering: lighting and
// quality state kept as set; nothing is rendered.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Only Point is defined in this stub, while Unity's LightType also has Spot, Directional and
	/// area light types.
	/// </summary>
	public enum LightType
	{
		Point = 2
	}

	public enum ShadowResolution
	{
		Low = 0,
		Medium = 1,
		High = 2,
		VeryHigh = 3
	}

	/// <summary>
	/// This stub defines only Disable and ForceEnable, while Unity's AnisotropicFiltering also has
	/// Enable, with value 1.
	/// </summary>
	public enum AnisotropicFiltering
	{
		Disable = 0,
		ForceEnable = 2
	}

	/// <summary>
	/// A light (state only).
	/// </summary>
	public partial class Light : Behaviour
	{
		[SerializeField] private LightType m_Type = LightType.Point;
		[SerializeField] private float m_Intensity = 1f;
		[SerializeField] private float m_Range = 10f;

		public LightType type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}

		public float intensity
		{
			get { return m_Intensity; }
			set { m_Intensity = Math.Max(0f, value); }
		}

		public float range
		{
			get { return m_Range; }
			set { m_Range = value; }
		}
	}

	/// <summary>
	/// Scene fog, ambient light and skybox (state only; Unity's defaults; reset by
	/// EngineHost.Reset).
	/// </summary>
	public static partial class RenderSettings
	{
		private static bool s_ResetHooked;
		private static Color s_FogColor;
		private static float s_FogStartDistance;
		private static float s_FogEndDistance;
		private static Color s_AmbientSkyColor;

		static RenderSettings()
		{
			SetDefaults();
		}

		private static void SetDefaults()
		{
			s_FogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			s_FogStartDistance = 0f;
			s_FogEndDistance = 300f;
			s_AmbientSkyColor = new Color(0.212f, 0.227f, 0.259f, 1f);
		}

		private static void Changed()
		{
			if (s_ResetHooked)
			{
				return;
			}
			s_ResetHooked = true;
			EngineHost.Resetting += SetDefaults;
		}
		public static Color fogColor { get { return s_FogColor; } set { Changed(); s_FogColor = value; } }
		public static float fogStartDistance { get { return s_FogStartDistance; } set { Changed(); s_FogStartDistance = value; } }
		public static float fogEndDistance { get { return s_FogEndDistance; } set { Changed(); s_FogEndDistance = value; } }
		public static Color ambientSkyColor { get { return s_AmbientSkyColor; } set { Changed(); s_AmbientSkyColor = value; } }
	}

	/// <summary>
	/// Quality settings (state only; reset by EngineHost.Reset).
	/// </summary>
	public static partial class QualitySettings
	{
		private static readonly string[] s_Names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
		private static bool s_ResetHooked;
		private static int s_Level;
		private static AnisotropicFiltering s_AnisotropicFiltering;
		private static ShadowResolution s_ShadowResolution;
		private static float s_ShadowDistance;
		private static int s_ShadowCascades;
		private static int s_MasterTextureLimit;
		private static int s_PixelLightCount;
		private static int s_VSyncCount;

		static QualitySettings()
		{
			SetDefaults();
		}

		private static void SetDefaults()
		{
			s_Level = s_Names.Length - 1;
			s_AnisotropicFiltering = AnisotropicFiltering.ForceEnable;
			s_ShadowResolution = ShadowResolution.High;
			s_ShadowDistance = 150f;
			s_ShadowCascades = 4;
			s_MasterTextureLimit = 0;
			s_PixelLightCount = 4;
			s_VSyncCount = 1;
		}

		private static void Changed()
		{
			if (s_ResetHooked)
			{
				return;
			}
			s_ResetHooked = true;
			EngineHost.Resetting += SetDefaults;
		}

		public static int GetQualityLevel()
		{
			return s_Level;
		}

		/// <summary>
		/// Selects a level (clamped to the known levels).
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
		{
			Changed();
			s_Level = Math.Max(0, Math.Min(s_Names.Length - 1, index));
		}

		public static AnisotropicFiltering anisotropicFiltering { get { return s_AnisotropicFiltering; } set { Changed(); s_AnisotropicFiltering = value; } }
		public static ShadowResolution shadowResolution { get { return s_ShadowResolution; } set { Changed(); s_ShadowResolution = value; } }
		public static float shadowDistance { get { return s_ShadowDistance; } set { Changed(); s_ShadowDistance = value; } }
		public static int shadowCascades { get { return s_ShadowCascades; } set { Changed(); s_ShadowCascades = value; } }
		public static int masterTextureLimit { get { return s_MasterTextureLimit; } set { Changed(); s_MasterTextureLimit = value; } }
		public static int pixelLightCount { get { return s_PixelLightCount; } set { Changed(); s_PixelLightCount = value; } }
		public static int vSyncCount { get { return s_VSyncCount; } set { Changed(); s_VSyncCount = value; } }
	}
}
