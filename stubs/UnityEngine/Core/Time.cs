// Stand-in for UnityEngine.Time: a game clock that EngineHost advances by a fixed step per frame.
namespace UnityEngine
{
	/// <summary>Game time. Each frame lasts EngineHost.FrameTime (scaled by timeScale for time/deltaTime).</summary>
	public static partial class Time
	{
		// Kept in double so long runs do not drift.
		private static double sTime;
		private static double sUnscaledTime;
		private static int sFrameCount;
		private static float sTimeScale = 1f;

		/// <summary>Scaled game time at the start of this frame.</summary>
		public static float time
		{
			get { return (float)sTime; }
		}

		/// <summary>Scaled duration of the current frame.</summary>
		public static float deltaTime
		{
			get { return EngineHost.FrameTime * sTimeScale; }
		}

		public static float unscaledTime
		{
			get { return (float)sUnscaledTime; }
		}

		/// <summary>Frames run since start (or the last EngineHost.Reset).</summary>
		public static int frameCount
		{
			get { return sFrameCount; }
		}

		internal static void Advance(float pFrameTime)
		{
			sTime += (double)pFrameTime * sTimeScale;
			sUnscaledTime += pFrameTime;
			sFrameCount++;
		}

		internal static void ResetClock()
		{
			sTime = 0;
			sUnscaledTime = 0;
			sFrameCount = 0;
			sTimeScale = 1f;
		}
	}
}
