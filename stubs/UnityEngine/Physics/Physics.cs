// Stand-in for UnityEngine.Physics: raycasts and box overlaps against the live
// colliders of the headless physics scene, and gravity.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Scene queries and global physics settings.
	/// </summary>
	public static partial class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		private static readonly Vector3 s_DefaultGravity = new Vector3(0, -9.81f, 0);

		/// <summary>
		/// Acceleration applied to rigidbodies with useGravity.
		/// </summary>
		public static Vector3 gravity
		{
			get { return s_Gravity; }
		}

		/// <summary>
		/// Whether queries with QueryTriggerInteraction.UseGlobal see triggers (default true).
		/// </summary>
		public static bool queriesHitTriggers
		{
			get { return s_QueriesHitTriggers; }
		}

		private static Vector3 s_Gravity = s_DefaultGravity;
		private static bool s_QueriesHitTriggers = true;

		internal static void ResetSettings()
		{
			s_Gravity = s_DefaultGravity;
			s_QueriesHitTriggers = true;
		}

		// ---- Raycast ----

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity,
			int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return CPhysicsWorld.Raycast(origin, direction, maxDistance, layerMask, queryTriggerInteraction, out _);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
			int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return CPhysicsWorld.Raycast(origin, direction, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
			int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return CPhysicsWorld.Raycast(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity,
			int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return CPhysicsWorld.RaycastAll(origin, direction, maxDistance, layerMask, queryTriggerInteraction);
		}

		// ---- Overlaps ----

		/// <summary>
		/// Colliders touching or inside a box (touching within 0.001 units does not count).
		/// </summary>
		public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return CPhysicsWorld.OverlapBox(SObb.From(center, halfExtents, orientation), layerMask, queryTriggerInteraction, false).ToArray();
		}
	}
}
