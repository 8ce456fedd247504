// Stand-in for UnityEngine.Ray, RaycastHit, LayerMask, Collision, ContactPoint and the physics
// enums (QueryTriggerInteraction, ForceMode, RigidbodyConstraints, CollisionDetectionMode,
// RigidbodyInterpolation).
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
	/// How AddForce applies a force.
	/// </summary>
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	/// <summary>
	/// Axes a rigidbody may not move or rotate along.
	/// </summary>
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezePosition = 14,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	/// <summary>
	/// Stored only.
	/// </summary>
	public enum CollisionDetectionMode
	{
		Discrete = 0,
		Continuous = 1,
		ContinuousDynamic = 2,
		ContinuousSpeculative = 3
	}

	/// <summary>
	/// Stored only.
	/// </summary>
	public enum RigidbodyInterpolation
	{
		None = 0,
		Interpolate = 1,
		Extrapolate = 2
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
			set { m_Origin = value; }
		}

		/// <summary>
		/// Always normalized.
		/// </summary>
		public Vector3 direction
		{
			get { return m_Direction; }
			set { m_Direction = CPhysicsMath.Normalize(value); }
		}

		/// <summary>
		/// The point pDistance units along the ray.
		/// </summary>
		public Vector3 GetPoint(float distance)
		{
			return CPhysicsMath.Add(m_Origin, CPhysicsMath.Scale(m_Direction, distance));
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
		internal int m_TriangleIndex;
		internal Vector3 m_Barycentric;

		/// <summary>
		/// World point of the hit.
		/// </summary>
		public Vector3 point
		{
			get { return m_Point; }
			set { m_Point = value; }
		}

		/// <summary>
		/// World normal of the surface hit.
		/// </summary>
		public Vector3 normal
		{
			get { return m_Normal; }
			set { m_Normal = value; }
		}

		/// <summary>
		/// Distance from the ray origin (or the distance swept).
		/// </summary>
		public float distance
		{
			get { return m_Distance; }
			set { m_Distance = value; }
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

		/// <summary>
		/// Index of the mesh triangle hit (MeshCollider only; otherwise -1).
		/// </summary>
		public int triangleIndex
		{
			get { return ReferenceEquals(m_Collider, null) ? -1 : m_TriangleIndex; }
		}

		/// <summary>
		/// Barycentric coordinate of the hit in the triangle (MeshCollider only).
		/// </summary>
		public Vector3 barycentricCoordinate
		{
			get { return m_Barycentric; }
			set { m_Barycentric = value; }
		}
	}

	/// <summary>
	/// A layer mask: bit N set = layer N included.
	/// </summary>
	public partial struct LayerMask
	{
		private int m_Mask;

		private static readonly string[] s_BuiltinNames = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		private static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		/// <summary>
		/// Names a user layer (8..31) so NameToLayer/LayerToName/GetMask know it, as the project
		/// settings would in Unity.
		/// </summary>
		public static void SetLayerName(int pLayer, string pName)
		{
			if (pLayer < 0 || pLayer > 31)
			{
				throw new ArgumentOutOfRangeException(nameof(pLayer));
			}
			lock (s_Names)
			{
				s_Names[pLayer] = pName;
			}
		}

		/// <summary>
		/// Name of a layer (built-in or set with SetLayerName), or "" when unnamed.
		/// </summary>
		public static string LayerToName(int layer)
		{
			if (layer >= 0 && layer < s_BuiltinNames.Length && s_BuiltinNames[layer] != null)
			{
				return s_BuiltinNames[layer];
			}
			lock (s_Names)
			{
				return s_Names.TryGetValue(layer, out string name) ? name : "";
			}
		}

		/// <summary>
		/// Index of a named layer, or -1.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < s_BuiltinNames.Length; i++)
			{
				if (s_BuiltinNames[i] != null && s_BuiltinNames[i] == layerName)
				{
					return i;
				}
			}
			lock (s_Names)
			{
				foreach (var pair in s_Names)
				{
					if (pair.Value == layerName)
					{
						return pair.Key;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Mask of the named layers (unknown names are skipped).
		/// </summary>
		public static int GetMask(params string[] layerNames)
		{
			if (layerNames == null)
			{
				throw new ArgumentNullException(nameof(layerNames));
			}
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer != -1)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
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
		internal Collider m_ThisCollider;
		internal Collider m_OtherCollider;
		internal float m_Separation;

		public Vector3 point
		{
			get { return m_Point; }
		}

		public Vector3 normal
		{
			get { return m_Normal; }
		}

		public Collider thisCollider
		{
			get { return m_ThisCollider; }
		}

		public Collider otherCollider
		{
			get { return m_OtherCollider; }
		}

		public float separation
		{
			get { return m_Separation; }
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
		internal Vector3 m_RelativeVelocity;

		/// <summary>
		/// The collider hit (the other one).
		/// </summary>
		public Collider collider
		{
			get { return m_Collider; }
		}

		/// <summary>
		/// The other rigidbody, or null when the other collider has none.
		/// </summary>
		public Rigidbody rigidbody
		{
			get { return m_Rigidbody; }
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

		public int contactCount
		{
			get { return m_Contacts.Length; }
		}

		public ContactPoint GetContact(int index)
		{
			return m_Contacts[index];
		}

		public Vector3 relativeVelocity
		{
			get { return m_RelativeVelocity; }
		}

		public Vector3 impulse
		{
			get { return new Vector3(0, 0, 0); }
		}
	}
}
