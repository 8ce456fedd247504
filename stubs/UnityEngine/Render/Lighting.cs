// Stand-in for UnityEngine.Light, LightType, LightShadows, RenderSettings, FogMode,
// QualitySettings, ShadowResolution, ShadowQuality and AnisotropicFiltering: lighting and
// quality state kept as set; nothing is rendered.
using System;

namespace UnityEngine
{
	public enum LightType
	{
		Spot = 0,
		Directional = 1,
		Point = 2,
		Area = 3,
		Rectangle = 3,
		Disc = 4
	}

	public enum LightShadows
	{
		None = 0,
		Hard = 1,
		Soft = 2
	}

	public enum FogMode
	{
		Linear = 1,
		Exponential = 2,
		ExponentialSquared = 3
	}

	public enum ShadowResolution
	{
		Low = 0,
		Medium = 1,
		High = 2,
		VeryHigh = 3
	}

	public enum ShadowQuality
	{
		Disable = 0,
		HardOnly = 1,
		All = 2
	}

	public enum AnisotropicFiltering
	{
		Disable = 0,
		Enable = 1,
		ForceEnable = 2
	}

	/// <summary>
	/// A light (state only).
	/// </summary>
	public partial class Light : Behaviour
	{
		[SerializeField] private LightType m_Type = LightType.Point;
		[SerializeField] private Color m_Color = new Color(1, 1, 1, 1);
		[SerializeField] private float m_Intensity = 1f;
		[SerializeField] private float m_Range = 10f;
		[SerializeField] private float m_SpotAngle = 30f;
		[SerializeField] private LightShadows m_Shadows = LightShadows.None;
		[SerializeField] private float m_ShadowStrength = 1f;
		[SerializeField] private float m_BounceIntensity = 1f;
		[SerializeField] private int m_CullingMask = -1;

		public LightType type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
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

		public float spotAngle
		{
			get { return m_SpotAngle; }
			set { m_SpotAngle = value; }
		}

		public LightShadows shadows
		{
			get { return m_Shadows; }
			set { m_Shadows = value; }
		}

		public float shadowStrength
		{
			get { return m_ShadowStrength; }
			set { m_ShadowStrength = value; }
		}

		public float bounceIntensity
		{
			get { return m_BounceIntensity; }
			set { m_BounceIntensity = value; }
		}

		public int cullingMask
		{
			get { return m_CullingMask; }
			set { m_CullingMask = value; }
		}
	}

	/// <summary>
	/// Scene fog, ambient light and skybox (state only; Unity's defaults; reset by
	/// EngineHost.Reset).
	/// </summary>
	public static partial class RenderSettings
	{
		private static bool s_ResetHooked;
		private static bool s_Fog;
		private static Color s_FogColor;
		private static float s_FogDensity;
		private static float s_FogStartDistance;
		private static float s_FogEndDistance;
		private static FogMode s_FogMode;
		private static Color s_AmbientSkyColor;
		private static Color s_AmbientEquatorColor;
		private static Color s_AmbientGroundColor;
		private static float s_AmbientIntensity;
		private static Material s_Skybox;
		private static Light s_Sun;
		private static float s_ReflectionIntensity;

		static RenderSettings()
		{
			SetDefaults();
		}

		private static void SetDefaults()
		{
			s_Fog = false;
			s_FogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			s_FogDensity = 0.01f;
			s_FogStartDistance = 0f;
			s_FogEndDistance = 300f;
			s_FogMode = FogMode.ExponentialSquared;
			s_AmbientSkyColor = new Color(0.212f, 0.227f, 0.259f, 1f);
			s_AmbientEquatorColor = new Color(0.114f, 0.125f, 0.133f, 1f);
			s_AmbientGroundColor = new Color(0.047f, 0.043f, 0.035f, 1f);
			s_AmbientIntensity = 1f;
			s_Skybox = null;
			s_Sun = null;
			s_ReflectionIntensity = 1f;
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

		public static bool fog { get { return s_Fog; } set { Changed(); s_Fog = value; } }
		public static Color fogColor { get { return s_FogColor; } set { Changed(); s_FogColor = value; } }
		public static float fogDensity { get { return s_FogDensity; } set { Changed(); s_FogDensity = value; } }
		public static float fogStartDistance { get { return s_FogStartDistance; } set { Changed(); s_FogStartDistance = value; } }
		public static float fogEndDistance { get { return s_FogEndDistance; } set { Changed(); s_FogEndDistance = value; } }
		public static FogMode fogMode { get { return s_FogMode; } set { Changed(); s_FogMode = value; } }

		/// <summary>
		/// Same as ambientSkyColor, as in Unity.
		/// </summary>
		public static Color ambientLight { get { return s_AmbientSkyColor; } set { Changed(); s_AmbientSkyColor = value; } }
		public static Color ambientSkyColor { get { return s_AmbientSkyColor; } set { Changed(); s_AmbientSkyColor = value; } }
		public static Color ambientEquatorColor { get { return s_AmbientEquatorColor; } set { Changed(); s_AmbientEquatorColor = value; } }
		public static Color ambientGroundColor { get { return s_AmbientGroundColor; } set { Changed(); s_AmbientGroundColor = value; } }
		public static float ambientIntensity { get { return s_AmbientIntensity; } set { Changed(); s_AmbientIntensity = value; } }
		public static Material skybox { get { return s_Skybox; } set { Changed(); s_Skybox = value; } }
		public static Light sun { get { return s_Sun; } set { Changed(); s_Sun = value; } }
		public static float reflectionIntensity { get { return s_ReflectionIntensity; } set { Changed(); s_ReflectionIntensity = value; } }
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
		private static ShadowQuality s_Shadows;
		private static float s_ShadowDistance;
		private static int s_ShadowCascades;
		private static int s_MasterTextureLimit;
		private static int s_PixelLightCount;
		private static int s_VSyncCount;
		private static int s_AntiAliasing;
		private static float s_LodBias;
		private static bool s_SoftParticles;

		static QualitySettings()
		{
			SetDefaults();
		}

		private static void SetDefaults()
		{
			s_Level = s_Names.Length - 1;
			s_AnisotropicFiltering = AnisotropicFiltering.ForceEnable;
			s_ShadowResolution = ShadowResolution.High;
			s_Shadows = ShadowQuality.All;
			s_ShadowDistance = 150f;
			s_ShadowCascades = 4;
			s_MasterTextureLimit = 0;
			s_PixelLightCount = 4;
			s_VSyncCount = 1;
			s_AntiAliasing = 0;
			s_LodBias = 2f;
			s_SoftParticles = true;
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

		/// <summary>
		/// Names of the quality levels.
		/// </summary>
		public static string[] names
		{
			get { return (string[])s_Names.Clone(); }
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

		public static void IncreaseLevel(bool applyExpensiveChanges = false)
		{
			SetQualityLevel(s_Level + 1);
		}

		public static void DecreaseLevel(bool applyExpensiveChanges = false)
		{
			SetQualityLevel(s_Level - 1);
		}

		public static AnisotropicFiltering anisotropicFiltering { get { return s_AnisotropicFiltering; } set { Changed(); s_AnisotropicFiltering = value; } }
		public static ShadowResolution shadowResolution { get { return s_ShadowResolution; } set { Changed(); s_ShadowResolution = value; } }
		public static ShadowQuality shadows { get { return s_Shadows; } set { Changed(); s_Shadows = value; } }
		public static float shadowDistance { get { return s_ShadowDistance; } set { Changed(); s_ShadowDistance = value; } }
		public static int shadowCascades { get { return s_ShadowCascades; } set { Changed(); s_ShadowCascades = value; } }
		public static int masterTextureLimit { get { return s_MasterTextureLimit; } set { Changed(); s_MasterTextureLimit = value; } }
		public static int pixelLightCount { get { return s_PixelLightCount; } set { Changed(); s_PixelLightCount = value; } }
		public static int vSyncCount { get { return s_VSyncCount; } set { Changed(); s_VSyncCount = value; } }
		public static int antiAliasing { get { return s_AntiAliasing; } set { Changed(); s_AntiAliasing = value; } }
		public static float lodBias { get { return s_LodBias; } set { Changed(); s_LodBias = value; } }
		public static bool softParticles { get { return s_SoftParticles; } set { Changed(); s_SoftParticles = value; } }
	}
}
