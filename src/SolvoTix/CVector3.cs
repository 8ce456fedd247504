using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// Cached Vector3 constants and distance helpers.
	/// </summary>
	public static class CVector3
	{
		/// <summary>(0, 0, 0).</summary>
		public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);
		/// <summary>(1, 1, 1).</summary>
		public static readonly Vector3 one = new Vector3(1f, 1f, 1f);
		/// <summary>(0, 1, 0).</summary>
		public static readonly Vector3 up = new Vector3(0f, 1f, 0f);
		/// <summary>(0, -1, 0).</summary>
		public static readonly Vector3 down = new Vector3(0f, -1f, 0f);
		/// <summary>(-1, 0, 0).</summary>
		public static readonly Vector3 left = new Vector3(-1f, 0f, 0f);
		/// <summary>(1, 0, 0).</summary>
		public static readonly Vector3 right = new Vector3(1f, 0f, 0f);
		/// <summary>(0, 0, 1).</summary>
		public static readonly Vector3 forward = new Vector3(0f, 0f, 1f);
		/// <summary>(0, 0, -1).</summary>
		public static readonly Vector3 back = new Vector3(0f, 0f, -1f);

		/// <summary>
		/// Straight-line distance between two points.
		/// </summary>
		public static float Distance3D(this Vector3 pFrom, Vector3 pTo)
		{
			float t_X = pFrom.x - pTo.x;
			float t_Y = pFrom.y - pTo.y;
			float t_Z = pFrom.z - pTo.z;
			return Mathf.Sqrt(t_X * t_X + t_Y * t_Y + t_Z * t_Z);
		}

		/// <summary>
		/// Distance on the ground plane (x and z), ignoring height.
		/// </summary>
		public static float Distance2D(Vector3 pFrom, Vector3 pTo)
		{
			float t_X = pFrom.x - pTo.x;
			float t_Z = pFrom.z - pTo.z;
			return Mathf.Sqrt(t_X * t_X + t_Z * t_Z);
		}
	}
}
