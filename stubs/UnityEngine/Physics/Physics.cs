// Stand-in for UnityEngine.Physics: raycasts, overlaps, box and sphere casts against the live
// colliders of the headless physics scene, gravity and collision-ignore settings.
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
			set
			{
				CPhysicsWorld.EnsureSubscribed();
				s_Gravity = value;
			}
		}

		/// <summary>
		/// Whether queries with QueryTriggerInteraction.UseGlobal see triggers (default true).
		/// </summary>
		public static bool queriesHitTriggers
		{
			get { return s_QueriesHitTriggers; }
			set
			{
				CPhysicsWorld.EnsureSubscribed();
				s_QueriesHitTriggers = value;
			}
		}

		private static Vector3 s_Gravity = s_DefaultGravity;
		private static bool s_QueriesHitTriggers = true;

		/// <summary>
		/// Stored only; mesh colliders are always double-sided for raycasts here.
		/// </summary>
		public static bool queriesHitBackfaces { get; set; }

		/// <summary>
		/// Stored only.
		/// </summary>
		public static float defaultContactOffset { get; set; } = 0.01f;

		/// <summary>
		/// Stored only: transforms are always read as they are.
		/// </summary>
		public static bool autoSyncTransforms { get; set; }

		internal static void ResetSettings()
		{
			s_Gravity = s_DefaultGravity;
			s_QueriesHitTriggers = true;
			queriesHitBackfaces = false;
			defaultContactOffset = 0.01f;
			autoSyncTransforms = false;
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

		public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return CPhysicsWorld.Raycast(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction, out _);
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

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return CPhysicsWorld.RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
		}

		/// <summary>
		/// True when a segment between two points crosses a collider.
		/// </summary>
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			Vector3 d = CPhysicsMath.Sub(end, start);
			return CPhysicsWorld.Raycast(start, d, CPhysicsMath.Length(d), layerMask, queryTriggerInteraction, out _);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			Vector3 d = CPhysicsMath.Sub(end, start);
			return CPhysicsWorld.Raycast(start, d, CPhysicsMath.Length(d), layerMask, queryTriggerInteraction, out hitInfo);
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

		public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents)
		{
			return OverlapBox(center, halfExtents, Quaternion.identity);
		}

		/// <summary>
		/// Fills results with the overlapping colliders; returns how many were stored.
		/// </summary>
		public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation,
			int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			var found = CPhysicsWorld.OverlapBox(SObb.From(center, halfExtents, orientation), layerMask, queryTriggerInteraction, false);
			int count = Math.Min(found.Count, results.Length);
			found.CopyTo(0, results, 0, count);
			return count;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return CPhysicsWorld.OverlapSphere(position, radius, layerMask, queryTriggerInteraction, false).ToArray();
		}

		public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			var found = CPhysicsWorld.OverlapSphere(position, radius, layerMask, queryTriggerInteraction, false);
			int count = Math.Min(found.Count, results.Length);
			found.CopyTo(0, results, 0, count);
			return count;
		}

		public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layermask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return CPhysicsWorld.OverlapBox(SObb.From(center, halfExtents, orientation), layermask, queryTriggerInteraction, true).Count > 0;
		}

		public static bool CheckBox(Vector3 center, Vector3 halfExtents)
		{
			return CheckBox(center, halfExtents, Quaternion.identity);
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return CPhysicsWorld.OverlapSphere(position, radius, layerMask, queryTriggerInteraction, true).Count > 0;
		}

		// ---- Casts ----

		/// <summary>
		/// Sweeps a box; colliders the box overlaps at the start are not reported.
		/// </summary>
		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation,
			float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			bool triggers = queryTriggerInteraction == QueryTriggerInteraction.Collide
				|| (queryTriggerInteraction == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
			return CPhysicsWorld.BoxCast(SObb.From(center, halfExtents, orientation), direction, maxDistance, layerMask, triggers, null,
				null, out hitInfo);
		}

		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo)
		{
			return BoxCast(center, halfExtents, direction, out hitInfo, Quaternion.identity);
		}

		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation,
			float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return BoxCast(center, halfExtents, direction, out _, orientation, maxDistance, layerMask, queryTriggerInteraction);
		}

		/// <summary>
		/// Sweeps a sphere, approximated by the box around it; colliders it overlaps at the start
		/// are not reported.
		/// </summary>
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo,
			float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return BoxCast(origin, new Vector3(radius, radius, radius), direction, out hitInfo, Quaternion.identity, maxDistance, layerMask,
				queryTriggerInteraction);
		}

		public static bool SphereCast(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return SphereCast(ray.origin, radius, ray.direction, out _, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
			int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		// ---- Collision settings ----

		/// <summary>
		/// Makes two colliders pass through each other (no blocking, no messages).
		/// </summary>
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			CPhysicsWorld.IgnoreCollision(collider1, collider2, ignore);
		}

		public static bool GetIgnoreCollision(Collider collider1, Collider collider2)
		{
			return CPhysicsWorld.GetIgnoreCollision(collider1, collider2);
		}

		/// <summary>
		/// Makes two layers pass through each other (also filters Rigidbody.SweepTest).
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			CPhysicsWorld.IgnoreLayerCollision(layer1, layer2, ignore);
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return CPhysicsWorld.GetIgnoreLayerCollision(layer1, layer2);
		}

		/// <summary>
		/// Runs one simulation step now (normally run by the frame loop).
		/// </summary>
		public static void Simulate(float step)
		{
			CPhysicsWorld.Step(step);
		}

		/// <summary>
		/// Nothing to do: transforms are read directly.
		/// </summary>
		public static void SyncTransforms()
		{
		}
	}
}
