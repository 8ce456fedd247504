// Stand-in for UnityEngine.Debug and StackTraceUtility: log lines to standard output (thread-safe); drawing is inert.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	/// <summary>Logging to standard output. Warnings and errors carry a prefix; Draw* calls draw nothing headless.</summary>
	public static partial class Debug
	{
		private static readonly object sLock = new object();

		/// <summary>Writes one log line to standard output.</summary>
		internal static void Write(string pPrefix, object pMessage)
		{
			string text = pMessage == null ? "Null" : pMessage.ToString();
			lock (sLock)
			{
				Console.Out.WriteLine(pPrefix + text);
				Console.Out.Flush();
			}
		}

		public static void Log(object pMessage) { Write("", pMessage); }
		public static void Log(object pMessage, Object pContext) { Write("", pMessage); }
		public static void LogWarning(object pMessage) { Write("Warning: ", pMessage); }
		public static void LogWarning(object pMessage, Object pContext) { Write("Warning: ", pMessage); }
		public static void LogError(object pMessage) { Write("Error: ", pMessage); }
		public static void LogError(object pMessage, Object pContext) { Write("Error: ", pMessage); }
		public static void LogException(Exception pException) { Write("Exception: ", pException); }

		// Lines and rays are drawn only in the editor's scene view; nothing headless.
		public static void DrawLine(Vector3 pStart, Vector3 pEnd, Color pColor) { }
	}

	/// <summary>Stack traces as text.</summary>
	public static partial class StackTraceUtility
	{
		/// <summary>The caller's stack trace.</summary>
		public static string ExtractStackTrace()
		{
			return new StackTrace(1, true).ToString();
		}
	}
}
