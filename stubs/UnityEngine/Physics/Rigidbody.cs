// Stand-in for UnityEngine.Rigidbody: a body moved by the headless simulation (gravity,
// velocity, stopping on colliders) and swept against the world by SweepTest.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A rigid body. Its position is its transform's; the colliders on it and on children
	/// without an own Rigidbody belong to it.
	/// </summary>
	public partial class Rigidbody : Component
	{
		[SerializeField] private float m_Drag;
		[SerializeField] private bool m_UseGravity = true;
		[SerializeField] private bool m_IsKinematic;
		[SerializeField] private RigidbodyConstraints m_Constraints;
		[SerializeField] private bool m_DetectCollisions = true;
		[SerializeField] private float m_MaxDepenetrationVelocity = 10f;
		[NonSerialized] internal Vector3 m_Velocity;
		[NonSerialized] internal Vector3 m_PendingAcceleration;
		[NonSerialized] internal bool m_Sleeping;

		/// <summary>
		/// Linear damping: each step the velocity is scaled by max(0, 1 - drag * dt).
		/// </summary>
		public float drag
		{
			get { return m_Drag; }
		}

		public bool useGravity
		{
			get { return m_UseGravity; }
			set { m_UseGravity = value; }
		}

		/// <summary>
		/// Kinematic bodies are not moved by the simulation.
		/// </summary>
		public bool isKinematic
		{
			get { return m_IsKinematic; }
			set { m_IsKinematic = value; }
		}

		/// <summary>
		/// The simulation never rotates bodies; stored as the FreezeRotation constraints.
		/// </summary>
		public bool freezeRotation
		{
			get { return (m_Constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set
			{
				m_Constraints = value ? m_Constraints | RigidbodyConstraints.FreezeRotation
					: m_Constraints & ~RigidbodyConstraints.FreezeRotation;
			}
		}

		/// <summary>
		/// FreezePosition flags stop the simulation moving the body along those axes.
		/// </summary>
		public RigidbodyConstraints constraints
		{
			get { return m_Constraints; }
		}

		/// <summary>
		/// When false the body neither blocks nor is blocked and gets no collision messages.
		/// </summary>
		public bool detectCollisions
		{
			get { return m_DetectCollisions; }
		}

		public float maxDepenetrationVelocity
		{
			get { return m_MaxDepenetrationVelocity; }
		}

		/// <summary>
		/// World position of the body; setting it moves the transform at once.
		/// </summary>
		public Vector3 position
		{
			get { return transform.position; }
			set
			{
				transform.position = value;
				m_Sleeping = false;
			}
		}

		/// <summary>
		/// Sweeps the body's colliders (as boxes) along a direction and reports the first
		/// collider they would hit within maxDistance. Colliders the body already overlaps at the
		/// start are not reported, nor are the body's own colliders.
		/// </summary>
		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return CPhysicsWorld.SweepBody(this, direction, maxDistance, queryTriggerInteraction, out hitInfo);
		}

		internal override void OnEngineEnable()
		{
			base.OnEngineEnable();
			CPhysicsWorld.Register(this);
		}

		internal override void OnEngineDisable()
		{
			CPhysicsWorld.Unregister(this);
			base.OnEngineDisable();
		}
	}
}
