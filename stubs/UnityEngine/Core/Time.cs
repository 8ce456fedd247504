// Stand-in for UnityEngine.Time: a game clock that EngineHost advances by a fixed step per frame.
using System.Diagnostics;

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
		private static readonly Stopwatch sClock = Stopwatch.StartNew();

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

		/// <summary>Duration of a physics step (one per frame here).</summary>
		public static float fixedDeltaTime
		{
			get { return EngineHost.FrameTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return EngineHost.FrameTime; }
		}

		public static float unscaledTime
		{
			get { return (float)sUnscaledTime; }
		}

		/// <summary>Real seconds since start (or the last EngineHost.Reset); keeps running within a frame.</summary>
		public static float realtimeSinceStartup
		{
			get { return (float)sClock.Elapsed.TotalSeconds; }
		}

		/// <summary>Frames run since start (or the last EngineHost.Reset).</summary>
		public static int frameCount
		{
			get { return sFrameCount; }
		}

		/// <summary>Speed of game time (0 pauses time, deltaTime and WaitForSeconds).</summary>
		public static float timeScale
		{
			get { return sTimeScale; }
			set { sTimeScale = value < 0f ? 0f : value; }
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
			sClock.Restart();
		}
	}
}
