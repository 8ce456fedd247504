// Stand-in for UnityEngine.Screen, ScreenOrientation and SleepTimeout: the simulated display
// (1280 x 720 at 160 dpi unless the host says otherwise).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Screen orientation (stored only).
	/// </summary>
	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		Landscape = 3,
		LandscapeRight = 4,
		AutoRotation = 5
	}

	/// <summary>
	/// Constants for Screen.sleepTimeout.
	/// </summary>
	public sealed partial class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>
	/// The simulated screen. Its size is what the host simulates (SimulateSize) or what the game
	/// last set with SetResolution.
	/// </summary>
	public static partial class Screen
	{
		private const int c_DefaultWidth = 1280;
		private const int c_DefaultHeight = 720;
		private const float c_DefaultDpi = 160f;

		private static int s_Width = c_DefaultWidth;
		private static int s_Height = c_DefaultHeight;
		private static float s_Dpi = c_DefaultDpi;
		private static bool s_FullScreen = true;
		private static int s_SleepTimeout = SleepTimeout.SystemSetting;
		private static ScreenOrientation s_Orientation = ScreenOrientation.LandscapeLeft;
		private static bool s_ResetHooked;

		/// <summary>
		/// Sets the simulated display (host side). Restored to 1280 x 720 at 160 dpi by
		/// EngineHost.Reset.
		/// </summary>
		public static void SimulateSize(int pWidth, int pHeight, float pDpi = c_DefaultDpi)
		{
			HookReset();
			s_Width = Math.Max(1, pWidth);
			s_Height = Math.Max(1, pHeight);
			s_Dpi = pDpi;
		}

		public static int width
		{
			get { return s_Width; }
		}

		public static int height
		{
			get { return s_Height; }
		}

		public static float dpi
		{
			get { return s_Dpi; }
		}

		public static bool fullScreen
		{
			get { return s_FullScreen; }
			set
			{
				HookReset();
				s_FullScreen = value;
			}
		}

		/// <summary>
		/// Stored only (SleepTimeout.NeverSleep, SystemSetting or seconds).
		/// </summary>
		public static int sleepTimeout
		{
			get { return s_SleepTimeout; }
			set
			{
				HookReset();
				s_SleepTimeout = value;
			}
		}

		public static ScreenOrientation orientation
		{
			get { return s_Orientation; }
			set
			{
				HookReset();
				s_Orientation = value;
			}
		}

		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;

		/// <summary>
		/// The whole screen.
		/// </summary>
		public static Rect safeArea
		{
			get { return new Rect(0f, 0f, s_Width, s_Height); }
		}

		/// <summary>
		/// The display mode: the simulated size at 60 Hz.
		/// </summary>
		public static Resolution currentResolution
		{
			get { return MakeResolution(s_Width, s_Height); }
		}

		/// <summary>
		/// Supported modes, smallest first; the last is the simulated size.
		/// </summary>
		public static Resolution[] resolutions
		{
			get
			{
				return new[]
				{
					MakeResolution(Math.Max(1, s_Width / 2), Math.Max(1, s_Height / 2)),
					MakeResolution(Math.Max(1, s_Width * 3 / 4), Math.Max(1, s_Height * 3 / 4)),
					MakeResolution(s_Width, s_Height)
				};
			}
		}

		/// <summary>
		/// Changes the simulated size and full-screen flag.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			HookReset();
			if (width > 0 && height > 0)
			{
				s_Width = width;
				s_Height = height;
			}
			s_FullScreen = fullscreen;
		}

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			SetResolution(width, height, fullscreen);
		}

		private static Resolution MakeResolution(int pWidth, int pHeight)
		{
			var resolution = new Resolution();
			resolution.width = pWidth;
			resolution.height = pHeight;
			resolution.refreshRate = 60;
			return resolution;
		}

		private static void HookReset()
		{
			if (s_ResetHooked)
			{
				return;
			}
			s_ResetHooked = true;
			EngineHost.Resetting += () =>
			{
				s_Width = c_DefaultWidth;
				s_Height = c_DefaultHeight;
				s_Dpi = c_DefaultDpi;
				s_FullScreen = true;
				s_SleepTimeout = SleepTimeout.SystemSetting;
				s_Orientation = ScreenOrientation.LandscapeLeft;
			};
		}
	}
}
