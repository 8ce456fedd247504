// Stand-in for UnityEngine.Collider: the base of the headless colliders.
// A collider takes part in queries and the simulation while it is live (active object, enabled).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Base class of all colliders. Keeps a cached world pose and bounds that are refreshed when
	/// the transform or the shape changes.
	/// </summary>
	public partial class Collider : Component
	{
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private bool m_IsTrigger;

		[NonSerialized] internal SPose m_Pose;
		[NonSerialized] internal bool m_PoseValid;
		[NonSerialized] internal int m_ShapeVersion;
		[NonSerialized] internal int m_CachedShapeVersion = -1;
		[NonSerialized] internal Vector3 m_AabbMin;
		[NonSerialized] internal Vector3 m_AabbMax;
		[NonSerialized] internal bool m_Usable;
		[NonSerialized] private Rigidbody m_BodyCache;
		[NonSerialized] private Transform m_BodyCacheParent;
		[NonSerialized] private int m_BodyCacheEpoch = -1;
		[NonSerialized] private int m_RefreshStamp = -1;

		/// <summary>
		/// Enabled colliders collide; disabled ones are skipped by queries and the simulation.
		/// </summary>
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
				{
					return;
				}
				m_Enabled = value;
				EngineRefresh();
			}
		}

		internal override bool EngineEnabledSelf
		{
			get { return m_Enabled; }
		}

		/// <summary>
		/// Triggers report OnTriggerEnter instead of blocking, and raycasts with
		/// QueryTriggerInteraction.Ignore skip them.
		/// </summary>
		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		/// <summary>
		/// The Rigidbody on this object or the nearest parent, or null.
		/// </summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				// Cached while no rigidbody joined or left the scene and the parent is the same.
				Transform self = transform;
				if (ReferenceEquals(self, null))
				{
					return null;
				}
				Transform parent = self.parent;
				if (m_BodyCacheEpoch == CPhysicsWorld.BodyEpoch && ReferenceEquals(m_BodyCacheParent, parent))
				{
					return m_BodyCache;
				}
				Rigidbody found = null;
				for (Transform current = self; current != null; current = current.parent)
				{
					Rigidbody body = current.GetComponent<Rigidbody>();
					if (body != null)
					{
						found = body;
						break;
					}
				}
				m_BodyCache = found;
				m_BodyCacheParent = parent;
				m_BodyCacheEpoch = CPhysicsWorld.BodyEpoch;
				return found;
			}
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

		/// <summary>
		/// Marks the shape as changed so cached bounds are rebuilt.
		/// </summary>
		internal void ShapeChanged()
		{
			m_ShapeVersion++;
		}

		/// <summary>
		/// Re-reads the pose and rebuilds cached bounds when the transform or shape changed.
		/// Returns false when the collider has no usable shape.
		/// </summary>
		internal bool Refresh()
		{
			// Inside one simulation step a collider is read once (the step moves bodies itself and
			// refreshes their colliders with RefreshNow).
			if (m_RefreshStamp == CPhysicsWorld.StepStamp && CPhysicsWorld.InStep && m_PoseValid)
			{
				return m_Usable;
			}
			return RefreshNow();
		}

		/// <summary>
		/// Refresh that always re-reads the transform.
		/// </summary>
		internal bool RefreshNow()
		{
			m_RefreshStamp = CPhysicsWorld.StepStamp;
			SPose pose = SPose.Of(transform);
			int version = CurrentShapeVersion();
			if (m_PoseValid && version == m_CachedShapeVersion && pose.SameAs(m_Pose))
			{
				return m_Usable;
			}
			m_Pose = pose;
			m_PoseValid = true;
			m_CachedShapeVersion = version;
			m_Usable = !pose.IsDegenerate && RebuildShape();
			return m_Usable;
		}

		/// <summary>
		/// Shape version including data the collider depends on (a mesh).
		/// </summary>
		internal virtual int CurrentShapeVersion()
		{
			return m_ShapeVersion;
		}

		/// <summary>
		/// Rebuilds the derived world shape and m_AabbMin/m_AabbMax from m_Pose.
		/// </summary>
		internal virtual bool RebuildShape()
		{
			m_AabbMin = m_Pose.position;
			m_AabbMax = m_Pose.position;
			return false;
		}

		/// <summary>
		/// Ray against the shape (world space, unit direction). Fills point, normal, distance
		/// and collider when hit.
		/// </summary>
		internal virtual bool RaycastShape(Vector3 pOrigin, Vector3 pDir, float pMaxDist, ref RaycastHit pHit)
		{
			return false;
		}

		/// <summary>
		/// True when the shape overlaps a world box.
		/// </summary>
		internal virtual bool OverlapBox(in SObb pBox)
		{
			return false;
		}

		/// <summary>
		/// Closest point of the shape to a world point (inside points return themselves).
		/// </summary>
		internal virtual Vector3 ClosestPointShape(Vector3 pPoint)
		{
			return pPoint;
		}

		/// <summary>
		/// The box that stands for this collider when it moves (sweeps, simulation).
		/// </summary>
		internal virtual SObb MovingBox()
		{
			return SObb.FromMinMax(m_AabbMin, m_AabbMax);
		}

		/// <summary>
		/// The box used to push this collider's body out of overlaps: the moving box, or for
		/// round shapes the box inside them, so rounded sides are not pushed for their corners.
		/// </summary>
		internal virtual SObb InnerBox()
		{
			return MovingBox();
		}

		/// <summary>
		/// Sweeps a world box by pMotion against the shape. Parts already overlapping at the
		/// start are ignored. Returns the first contact (time 0..1 of the motion), its normal
		/// (against the motion) and a contact point.
		/// </summary>
		internal virtual bool SweepBox(in SObb pBox, Vector3 pMotion, out float pTime, out Vector3 pNormal, out Vector3 pPoint)
		{
			SObb own = MovingBox();
			int result = CPhysicsMath.SweepObbObb(pBox, pMotion, own, out pTime, out pNormal);
			pPoint = result == 1 ? own.ClosestPoint(CPhysicsMath.Add(pBox.center, CPhysicsMath.Scale(pMotion, pTime))) : pBox.center;
			return result == 1;
		}

		/// <summary>
		/// Translation that pushes a world box out of this shape (zero when not overlapping).
		/// </summary>
		internal virtual Vector3 Depenetrate(in SObb pBox)
		{
			return CPhysicsMath.PenetrationObbObb(pBox, MovingBox());
		}

		/// <summary>
		/// Fills the common hit fields.
		/// </summary>
		internal void FillHit(ref RaycastHit pHit, Vector3 pOrigin, Vector3 pDir, float pDistance, Vector3 pNormal)
		{
			pHit.m_Point = CPhysicsMath.Add(pOrigin, CPhysicsMath.Scale(pDir, pDistance));
			pHit.m_Normal = pNormal;
			pHit.m_Distance = pDistance;
			pHit.m_Collider = this;
		}
	}
}
