using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// Logging wrapper over <see cref="Debug"/>. Safe to call from worker threads (the async worker
	/// logs through it); calls are serialised so lines from different threads do not interleave.
	/// </summary>
	public static class CDebug
	{
		private static readonly object logLock = new object();

		/// <summary>Logs a message.</summary>
		public static void Log(object pMessage)
		{
			lock(logLock)
			{
				Debug.Log(pMessage);
			}
		}

		/// <summary>Logs a message about pContext.</summary>
		public static void Log(object pMessage, Object pContext)
		{
			lock(logLock)
			{
				Debug.Log(pMessage, pContext);
			}
		}

		/// <summary>Logs a warning.</summary>
		public static void LogWarning(object pMessage)
		{
			lock(logLock)
			{
				Debug.LogWarning(pMessage);
			}
		}

		/// <summary>Logs a warning about pContext.</summary>
		public static void LogWarning(object pMessage, Object pContext)
		{
			lock(logLock)
			{
				Debug.LogWarning(pMessage, pContext);
			}
		}

		/// <summary>Logs an error (an Exception may be passed as the message).</summary>
		public static void LogError(object pMessage)
		{
			lock(logLock)
			{
				Debug.LogError(pMessage);
			}
		}

		/// <summary>Logs an error about pContext.</summary>
		public static void LogError(object pMessage, Object pContext)
		{
			lock(logLock)
			{
				Debug.LogError(pMessage, pContext);
			}
		}

		/// <summary>
		/// Draws the edges of an oriented box (debug lines, as for an OverlapBox).
		/// </summary>
		/// <param name="pCenter">Centre of the box.</param>
		/// <param name="pHalfExtents">Half of the box size on each axis.</param>
		/// <param name="pOrientation">Rotation of the box.</param>
		/// <param name="pColor">Line colour.</param>
		public static void DrawBox(Vector3 pCenter, Vector3 pHalfExtents, Quaternion pOrientation, Color pColor)
		{
			Vector3[] t_Corners = new Vector3[8];
			for(int i = 0; i < 8; i++)
			{
				Vector3 t_Local = new Vector3(
					(i & 1) == 0 ? -pHalfExtents.x : pHalfExtents.x,
					(i & 2) == 0 ? -pHalfExtents.y : pHalfExtents.y,
					(i & 4) == 0 ? -pHalfExtents.z : pHalfExtents.z);
				t_Corners[i] = pCenter + pOrientation * t_Local;
			}

			// Each edge joins two corners whose indices differ in one bit (one axis).
			for(int i = 0; i < 8; i++)
			{
				for(int t_Bit = 1; t_Bit < 8; t_Bit <<= 1)
				{
					int t_Other = i | t_Bit;
					if(t_Other != i)
					{
						Debug.DrawLine(t_Corners[i], t_Corners[t_Other], pColor);
					}
				}
			}
		}
	}
}
