// Stand-in for UnityEngine.Rigidbody: a body moved by the headless simulation (gravity,
// velocity, forces, stopping on colliders) and swept against the world by SweepTest.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A rigid body. Its position is its transform's; the colliders on it and on children
	/// without an own Rigidbody belong to it.
	/// </summary>
	public partial class Rigidbody : Component
	{
		[SerializeField] private float m_Mass = 1f;
		[SerializeField] private float m_Drag;
		[SerializeField] private float m_AngularDrag = 0.05f;
		[SerializeField] private bool m_UseGravity = true;
		[SerializeField] private bool m_IsKinematic;
		[SerializeField] private RigidbodyConstraints m_Constraints;
		[SerializeField] private CollisionDetectionMode m_CollisionDetectionMode;
		[SerializeField] private RigidbodyInterpolation m_Interpolation;
		[SerializeField] private bool m_DetectCollisions = true;
		[SerializeField] private float m_MaxDepenetrationVelocity = 10f;
		[NonSerialized] internal Vector3 m_Velocity;
		[NonSerialized] internal Vector3 m_AngularVelocity;
		[NonSerialized] internal Vector3 m_PendingAcceleration;
		[NonSerialized] internal bool m_Sleeping;

		public float mass
		{
			get { return m_Mass; }
			set { m_Mass = Math.Max(1e-7f, value); }
		}

		/// <summary>
		/// Linear damping: each step the velocity is scaled by max(0, 1 - drag * dt).
		/// </summary>
		public float drag
		{
			get { return m_Drag; }
			set { m_Drag = value; }
		}

		public float angularDrag
		{
			get { return m_AngularDrag; }
			set { m_AngularDrag = value; }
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
			set { m_Constraints = value; }
		}

		public CollisionDetectionMode collisionDetectionMode
		{
			get { return m_CollisionDetectionMode; }
			set { m_CollisionDetectionMode = value; }
		}

		public RigidbodyInterpolation interpolation
		{
			get { return m_Interpolation; }
			set { m_Interpolation = value; }
		}

		/// <summary>
		/// When false the body neither blocks nor is blocked and gets no collision messages.
		/// </summary>
		public bool detectCollisions
		{
			get { return m_DetectCollisions; }
			set { m_DetectCollisions = value; }
		}

		public float maxDepenetrationVelocity
		{
			get { return m_MaxDepenetrationVelocity; }
			set { m_MaxDepenetrationVelocity = value; }
		}

		/// <summary>
		/// Velocity in units per second.
		/// </summary>
		public Vector3 velocity
		{
			get { return m_Velocity; }
			set
			{
				m_Velocity = value;
				m_Sleeping = false;
			}
		}

		/// <summary>
		/// Stored only (the simulation does not rotate bodies).
		/// </summary>
		public Vector3 angularVelocity
		{
			get { return m_AngularVelocity; }
			set { m_AngularVelocity = value; }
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
		/// World rotation of the body; setting it rotates the transform at once.
		/// </summary>
		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public Vector3 worldCenterOfMass
		{
			get { return transform.position; }
		}

		/// <summary>
		/// Moves the body to a position (at once).
		/// </summary>
		public void MovePosition(Vector3 position)
		{
			this.position = position;
		}

		/// <summary>
		/// Rotates the body to a rotation (at once).
		/// </summary>
		public void MoveRotation(Quaternion rot)
		{
			rotation = rot;
		}

		/// <summary>
		/// Adds a force: Force and Acceleration act over the next simulation step, Impulse and
		/// VelocityChange change the velocity now. Kinematic bodies ignore forces.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (m_IsKinematic)
			{
				return;
			}
			switch (mode)
			{
				case ForceMode.Force:
					m_PendingAcceleration = CPhysicsMath.Add(m_PendingAcceleration, CPhysicsMath.Scale(force, 1f / m_Mass));
					break;
				case ForceMode.Acceleration:
					m_PendingAcceleration = CPhysicsMath.Add(m_PendingAcceleration, force);
					break;
				case ForceMode.Impulse:
					m_Velocity = CPhysicsMath.Add(m_Velocity, CPhysicsMath.Scale(force, 1f / m_Mass));
					break;
				default:
					m_Velocity = CPhysicsMath.Add(m_Velocity, force);
					break;
			}
			m_Sleeping = false;
		}

		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force)
		{
			AddForce(new Vector3(x, y, z), mode);
		}

		/// <summary>
		/// Adds a force given in the body's local space.
		/// </summary>
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			AddForce(CPhysicsMath.Rotate(transform.rotation, force), mode);
		}

		/// <summary>
		/// Accepted and ignored: the simulation does not rotate bodies.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
		}

		public void Sleep()
		{
			m_Sleeping = true;
			m_Velocity = new Vector3(0, 0, 0);
		}

		public void WakeUp()
		{
			m_Sleeping = false;
		}

		public bool IsSleeping()
		{
			return m_Sleeping;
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

		/// <summary>
		/// Like SweepTest, one hit per collider hit, unsorted.
		/// </summary>
		public RaycastHit[] SweepTestAll(Vector3 direction, float maxDistance = float.PositiveInfinity,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return CPhysicsWorld.SweepBodyAll(this, direction, maxDistance, queryTriggerInteraction);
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
