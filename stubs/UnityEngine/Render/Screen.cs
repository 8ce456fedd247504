// Stand-in for UnityEngine.Screen and SleepTimeout: the simulated display
// (1280 x 720 at 160 dpi unless the game sets another resolution).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Constants for Screen.sleepTimeout.
	/// </summary>
	public sealed partial class SleepTimeout
	{
		public const int SystemSetting = -2;
	}

	/// <summary>
	/// The simulated screen. Its size is what the game last set with SetResolution.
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
		private static bool s_ResetHooked;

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
			};
		}
	}
}
