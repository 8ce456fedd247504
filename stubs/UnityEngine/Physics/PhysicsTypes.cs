// Stand-in for UnityEngine.Ray, RaycastHit, Collision, ContactPoint and the physics
// enums (QueryTriggerInteraction, RigidbodyConstraints).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Whether queries see trigger colliders.
	/// </summary>
	public enum QueryTriggerInteraction
	{
		UseGlobal = 0,
		Ignore = 1,
		Collide = 2
	}

	/// <summary>
	/// Axes a rigidbody may not move or rotate along.
	/// </summary>
	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotation = 112
	}

	/// <summary>
	/// A ray: origin and unit direction.
	/// </summary>
	public partial struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = CPhysicsMath.Normalize(direction);
		}

		public Vector3 origin
		{
			get { return m_Origin; }
		}

		/// <summary>
		/// Always normalized.
		/// </summary>
		public Vector3 direction
		{
			get { return m_Direction; }
		}

		public override string ToString()
		{
			return "Origin: " + m_Origin + ", Dir: " + m_Direction;
		}
	}

	/// <summary>
	/// What a raycast or sweep hit. A default value has no collider.
	/// </summary>
	public partial struct RaycastHit
	{
		internal Vector3 m_Point;
		internal Vector3 m_Normal;
		internal float m_Distance;
		internal Collider m_Collider;

		/// <summary>
		/// World point of the hit.
		/// </summary>
		public Vector3 point
		{
			get { return m_Point; }
		}

		/// <summary>
		/// World normal of the surface hit.
		/// </summary>
		public Vector3 normal
		{
			get { return m_Normal; }
		}

		/// <summary>
		/// Distance from the ray origin (or the distance swept).
		/// </summary>
		public float distance
		{
			get { return m_Distance; }
		}

		public Collider collider
		{
			get { return m_Collider; }
		}

		/// <summary>
		/// The transform of the collider hit, or null.
		/// </summary>
		public Transform transform
		{
			get { return ReferenceEquals(m_Collider, null) ? null : m_Collider.transform; }
		}

		/// <summary>
		/// The rigidbody of the collider hit (on it or a parent), or null.
		/// </summary>
		public Rigidbody rigidbody
		{
			get { return ReferenceEquals(m_Collider, null) ? null : m_Collider.attachedRigidbody; }
		}
	}

	/// <summary>
	/// A contact of a collision: world point and normal (pointing from the other collider to
	/// this one).
	/// </summary>
	public partial struct ContactPoint
	{
		internal Vector3 m_Point;
		internal Vector3 m_Normal;

		public Vector3 point
		{
			get { return m_Point; }
		}

		public Vector3 normal
		{
			get { return m_Normal; }
		}
	}

	/// <summary>
	/// What OnCollisionEnter/Exit receives: the other collider and the contacts.
	/// </summary>
	public partial class Collision
	{
		internal Collider m_Collider;
		internal Rigidbody m_Rigidbody;
		internal ContactPoint[] m_Contacts = new ContactPoint[0];

		/// <summary>
		/// The collider hit (the other one).
		/// </summary>
		public Collider collider
		{
			get { return m_Collider; }
		}

		/// <summary>
		/// The transform of the other object (its rigidbody's when it has one).
		/// </summary>
		public Transform transform
		{
			get { return !ReferenceEquals(m_Rigidbody, null) ? m_Rigidbody.transform : m_Collider.transform; }
		}

		/// <summary>
		/// The other object (its rigidbody's when it has one).
		/// </summary>
		public GameObject gameObject
		{
			get { return !ReferenceEquals(m_Rigidbody, null) ? m_Rigidbody.gameObject : m_Collider.gameObject; }
		}

		public ContactPoint[] contacts
		{
			get { return (ContactPoint[])m_Contacts.Clone(); }
		}
	}
}
