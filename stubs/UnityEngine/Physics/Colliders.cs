// Stand-in for UnityEngine.BoxCollider, CapsuleCollider and MeshCollider:
// the shapes the headless physics tests rays and boxes against.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A box in the local space of its transform (centre and size, rotated and scaled with it).
	/// </summary>
	public partial class BoxCollider : Collider
	{
		[SerializeField] private Vector3 m_Center = new Vector3(0, 0, 0);
		[SerializeField] private Vector3 m_Size = new Vector3(1, 1, 1);
		[NonSerialized] private SObb m_Box;

		/// <summary>
		/// Centre of the box in local space.
		/// </summary>
		public Vector3 center
		{
			get { return m_Center; }
			set
			{
				m_Center = value;
				ShapeChanged();
			}
		}

		/// <summary>
		/// Size of the box in local space.
		/// </summary>
		public Vector3 size
		{
			get { return m_Size; }
			set
			{
				m_Size = value;
				ShapeChanged();
			}
		}

		internal override bool RebuildShape()
		{
			m_Box = SObb.FromLocal(m_Pose, m_Center, m_Size);
			m_Box.GetAabb(out m_AabbMin, out m_AabbMax);
			return true;
		}

		internal override bool RaycastShape(Vector3 pOrigin, Vector3 pDir, float pMaxDist, ref RaycastHit pHit)
		{
			if (!CPhysicsMath.RayObb(pOrigin, pDir, m_Box, pMaxDist, out float distance, out Vector3 normal))
			{
				return false;
			}
			FillHit(ref pHit, pOrigin, pDir, distance, normal);
			return true;
		}

		internal override bool OverlapBox(in SObb pBox)
		{
			return CPhysicsMath.OverlapObbObb(pBox, m_Box);
		}

		internal override Vector3 ClosestPointShape(Vector3 pPoint)
		{
			return m_Box.ClosestPoint(pPoint);
		}

		internal override SObb MovingBox()
		{
			return m_Box;
		}
	}

	/// <summary>
	/// A capsule along the local X, Y or Z axis (direction 0, 1, 2).
	/// </summary>
	public partial class CapsuleCollider : Collider
	{
		[SerializeField] private Vector3 m_Center = new Vector3(0, 0, 0);
		[SerializeField] private float m_Radius = 0.5f;
		[SerializeField] private float m_Height = 2f;
		[SerializeField] private int m_Direction = 1;
		[NonSerialized] private Vector3 m_A;
		[NonSerialized] private Vector3 m_B;
		[NonSerialized] private float m_WorldRadius;
		[NonSerialized] private SObb m_Box;

		internal override bool RebuildShape()
		{
			int dir = m_Direction < 0 || m_Direction > 2 ? 1 : m_Direction;
			float sx = Math.Abs(m_Pose.scale.x), sy = Math.Abs(m_Pose.scale.y), sz = Math.Abs(m_Pose.scale.z);
			float axisScale = dir == 0 ? sx : dir == 1 ? sy : sz;
			float radiusScale = dir == 0 ? Math.Max(sy, sz) : dir == 1 ? Math.Max(sx, sz) : Math.Max(sx, sy);
			m_WorldRadius = Math.Abs(m_Radius) * radiusScale;
			float halfSegment = Math.Max(0, Math.Abs(m_Height) * axisScale * 0.5f - m_WorldRadius);
			Vector3 localAxis = dir == 0 ? new Vector3(1, 0, 0) : dir == 1 ? new Vector3(0, 1, 0) : new Vector3(0, 0, 1);
			Vector3 axis = CPhysicsMath.Rotate(m_Pose.rotation, localAxis);
			Vector3 c = m_Pose.TransformPoint(m_Center);
			m_A = CPhysicsMath.Sub(c, CPhysicsMath.Scale(axis, halfSegment));
			m_B = CPhysicsMath.Add(c, CPhysicsMath.Scale(axis, halfSegment));
			float along = halfSegment + m_WorldRadius;
			Vector3 half = dir == 0 ? new Vector3(along, m_WorldRadius, m_WorldRadius)
				: dir == 1 ? new Vector3(m_WorldRadius, along, m_WorldRadius) : new Vector3(m_WorldRadius, m_WorldRadius, along);
			m_Box = SObb.From(c, half, m_Pose.rotation);
			Vector3 r = new Vector3(m_WorldRadius, m_WorldRadius, m_WorldRadius);
			m_AabbMin = CPhysicsMath.Sub(CPhysicsMath.Min(m_A, m_B), r);
			m_AabbMax = CPhysicsMath.Add(CPhysicsMath.Max(m_A, m_B), r);
			return true;
		}

		internal override bool RaycastShape(Vector3 pOrigin, Vector3 pDir, float pMaxDist, ref RaycastHit pHit)
		{
			if (!CPhysicsMath.RayCapsule(pOrigin, pDir, m_A, m_B, m_WorldRadius, pMaxDist, out float distance, out Vector3 normal))
			{
				return false;
			}
			FillHit(ref pHit, pOrigin, pDir, distance, normal);
			return true;
		}

		internal override bool OverlapBox(in SObb pBox)
		{
			if (!CPhysicsMath.OverlapObbObb(pBox, m_Box))
			{
				return false;
			}
			// Samples along the segment: close enough for the box-sized queries the game makes.
			float r2 = m_WorldRadius * m_WorldRadius;
			for (int i = 0; i <= 8; i++)
			{
				Vector3 p = CPhysicsMath.Add(m_A, CPhysicsMath.Scale(CPhysicsMath.Sub(m_B, m_A), i / 8f));
				if (CPhysicsMath.SqrLength(CPhysicsMath.Sub(pBox.ClosestPoint(p), p)) <= r2)
				{
					return true;
				}
			}
			return false;
		}

		internal override Vector3 ClosestPointShape(Vector3 pPoint)
		{
			Vector3 q = CPhysicsMath.ClosestPointSegment(pPoint, m_A, m_B);
			Vector3 d = CPhysicsMath.Sub(pPoint, q);
			float len = CPhysicsMath.Length(d);
			return len <= m_WorldRadius ? pPoint : CPhysicsMath.Add(q, CPhysicsMath.Scale(d, m_WorldRadius / len));
		}

		internal override SObb MovingBox()
		{
			return m_Box;
		}

		internal override SObb InnerBox()
		{
			SObb box = m_Box;
			float side = m_WorldRadius * 0.70711f;
			int dir = m_Direction < 0 || m_Direction > 2 ? 1 : m_Direction;
			box.half = dir == 0 ? new Vector3(box.half.x, side, side) : dir == 1 ? new Vector3(side, box.half.y, side) : new Vector3(side, side, box.half.z);
			return box;
		}
	}

	/// <summary>
	/// A collider made of the triangles of sharedMesh under its transform. Double-sided for
	/// raycasts; the hit normal is the triangle's face normal facing the ray.
	/// </summary>
	public partial class MeshCollider : Collider
	{
		[SerializeField] private Mesh m_SharedMesh;
		[NonSerialized] private CMeshBvh m_Bvh;

		/// <summary>
		/// The mesh used for collision. Changes to the mesh are picked up automatically.
		/// </summary>
		public Mesh sharedMesh
		{
			get { return m_SharedMesh; }
			set
			{
				m_SharedMesh = value;
				ShapeChanged();
			}
		}

		/// <summary>
		/// Folding the mesh's own version into the shape version makes edits to the mesh rebuild
		/// the collider's shape in this stub, unlike Unity, where a MeshCollider keeps its old
		/// shape until sharedMesh is assigned again.
		/// </summary>
		internal override int CurrentShapeVersion()
		{
			Mesh mesh = m_SharedMesh;
			return unchecked(m_ShapeVersion * 1000003 + (ReferenceEquals(mesh, null) ? 0 : mesh.m_Version + 1));
		}

		internal override bool RebuildShape()
		{
			// Bounds come from the vertices; the triangle hierarchy is built on the first query
			// that reaches this collider.
			Mesh mesh = m_SharedMesh;
			m_Bvh = null;
			if (ReferenceEquals(mesh, null) || !mesh.GetTriangleBounds(out Vector3 min, out Vector3 max))
			{
				m_AabbMin = m_Pose.position;
				m_AabbMax = m_Pose.position;
				return false;
			}
			Vector3 wmin = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			Vector3 wmax = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
				Vector3 w = m_Pose.TransformPoint(corner);
				wmin = CPhysicsMath.Min(wmin, w);
				wmax = CPhysicsMath.Max(wmax, w);
			}
			m_AabbMin = wmin;
			m_AabbMax = wmax;
			return true;
		}

		/// <summary>
		/// The triangle hierarchy of the current mesh (built by the mesh on first use).
		/// </summary>
		private CMeshBvh Bvh
		{
			get
			{
				if (m_Bvh == null)
				{
					m_Bvh = m_SharedMesh.GetBvh();
				}
				return m_Bvh;
			}
		}

		private void WorldTriangle(int pTriangle, out Vector3 a, out Vector3 b, out Vector3 c)
		{
			a = m_Pose.TransformPoint(Bvh.vertices[Bvh.triangles[pTriangle * 3]]);
			b = m_Pose.TransformPoint(Bvh.vertices[Bvh.triangles[pTriangle * 3 + 1]]);
			c = m_Pose.TransformPoint(Bvh.vertices[Bvh.triangles[pTriangle * 3 + 2]]);
		}

		/// <summary>
		/// The mesh-space box around a world box.
		/// </summary>
		private void LocalBounds(Vector3 pWorldMin, Vector3 pWorldMax, out Vector3 pMin, out Vector3 pMax)
		{
			pMin = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			pMax = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? pWorldMin.x : pWorldMax.x, (i & 2) == 0 ? pWorldMin.y : pWorldMax.y,
					(i & 4) == 0 ? pWorldMin.z : pWorldMax.z);
				Vector3 local = m_Pose.InverseTransformPoint(corner);
				pMin = CPhysicsMath.Min(pMin, local);
				pMax = CPhysicsMath.Max(pMax, local);
			}
			// A small margin absorbs rounding on faces lying exactly on the box.
			Vector3 margin = new Vector3(1e-3f, 1e-3f, 1e-3f);
			pMin = CPhysicsMath.Sub(pMin, margin);
			pMax = CPhysicsMath.Add(pMax, margin);
		}

		/// <summary>
		/// Either face of a triangle can be hit here, and the normal is flipped to face the ray,
		/// unlike Unity, whose queries skip back faces unless Physics.queriesHitBackfaces is turned
		/// on.
		/// </summary>
		internal override bool RaycastShape(Vector3 pOrigin, Vector3 pDir, float pMaxDist, ref RaycastHit pHit)
		{
			Vector3 localOrigin = m_Pose.InverseTransformPoint(pOrigin);
			Vector3 localDir = m_Pose.InverseTransformVector(pDir);
			if (!Bvh.Raycast(localOrigin, localDir, pMaxDist, out float distance, out int triangle, out float u, out float v))
			{
				return false;
			}
			WorldTriangle(triangle, out Vector3 a, out Vector3 b, out Vector3 c);
			Vector3 normal = CPhysicsMath.Normalize(CPhysicsMath.Cross(CPhysicsMath.Sub(b, a), CPhysicsMath.Sub(c, a)));
			if (CPhysicsMath.Dot(normal, pDir) > 0)
			{
				normal = CPhysicsMath.Neg(normal);
			}
			FillHit(ref pHit, pOrigin, pDir, distance, normal);
			return true;
		}

		internal override bool OverlapBox(in SObb pBox)
		{
			pBox.GetAabb(out Vector3 wmin, out Vector3 wmax);
			LocalBounds(wmin, wmax, out Vector3 min, out Vector3 max);
			bool found = false;
			SObb box = pBox;
			Bvh.Query(min, max, t =>
			{
				WorldTriangle(t, out Vector3 a, out Vector3 b, out Vector3 c);
				if (CPhysicsMath.OverlapObbTriangle(box, a, b, c))
				{
					found = true;
					return false;
				}
				return true;
			});
			return found;
		}

		internal override Vector3 ClosestPointShape(Vector3 pPoint)
		{
			Vector3 best = pPoint;
			float bestDist = float.PositiveInfinity;
			for (int t = 0; t < Bvh.triangles.Length / 3; t++)
			{
				int i0 = Bvh.triangles[t * 3], i1 = Bvh.triangles[t * 3 + 1], i2 = Bvh.triangles[t * 3 + 2];
				if (i0 >= Bvh.vertices.Length || i1 >= Bvh.vertices.Length || i2 >= Bvh.vertices.Length)
				{
					continue;
				}
				WorldTriangle(t, out Vector3 a, out Vector3 b, out Vector3 c);
				Vector3 q = CPhysicsMath.ClosestPointTriangle(pPoint, a, b, c);
				float d = CPhysicsMath.SqrLength(CPhysicsMath.Sub(q, pPoint));
				if (d < bestDist)
				{
					bestDist = d;
					best = q;
				}
			}
			return best;
		}

		internal override bool SweepBox(in SObb pBox, Vector3 pMotion, out float pTime, out Vector3 pNormal, out Vector3 pPoint)
		{
			pBox.GetAabb(out Vector3 min0, out Vector3 max0);
			Vector3 wmin = CPhysicsMath.Min(min0, CPhysicsMath.Add(min0, pMotion));
			Vector3 wmax = CPhysicsMath.Max(max0, CPhysicsMath.Add(max0, pMotion));
			LocalBounds(wmin, wmax, out Vector3 min, out Vector3 max);
			float bestTime = float.PositiveInfinity;
			Vector3 bestNormal = new Vector3(0, 0, 0);
			Vector3 bestPoint = pBox.center;
			SObb box = pBox;
			Bvh.Query(min, max, t =>
			{
				WorldTriangle(t, out Vector3 a, out Vector3 b, out Vector3 c);
				if (CPhysicsMath.SweepObbTriangle(box, pMotion, a, b, c, out float time, out Vector3 normal) == 1 && time < bestTime)
				{
					bestTime = time;
					bestNormal = normal;
					bestPoint = CPhysicsMath.ClosestPointTriangle(CPhysicsMath.Add(box.center, CPhysicsMath.Scale(pMotion, time)), a, b, c);
				}
				return true;
			});
			pTime = bestTime;
			pNormal = bestNormal;
			pPoint = bestPoint;
			return bestTime <= 1f;
		}

		internal override Vector3 Depenetrate(in SObb pBox)
		{
			pBox.GetAabb(out Vector3 wmin, out Vector3 wmax);
			LocalBounds(wmin, wmax, out Vector3 min, out Vector3 max);
			Vector3 pos = new Vector3(0, 0, 0);
			Vector3 neg = new Vector3(0, 0, 0);
			SObb box = pBox;
			Bvh.Query(min, max, t =>
			{
				WorldTriangle(t, out Vector3 a, out Vector3 b, out Vector3 c);
				if (!CPhysicsMath.OverlapObbTriangle(box, a, b, c))
				{
					return true;
				}
				// Pushed out along the face normal (winding as Unity: front faces), only when the
				// box centre is in front of the face, so a box sunk into a step is lifted by its
				// top face and a box pushed into a wall is moved back out of the side face.
				Vector3 n = CPhysicsMath.Normalize(CPhysicsMath.Cross(CPhysicsMath.Sub(b, a), CPhysicsMath.Sub(c, a)));
				float dist = CPhysicsMath.Dot(n, CPhysicsMath.Sub(box.center, a));
				if (dist <= 0)
				{
					return true;
				}
				float depth = box.ProjectRadius(n) - dist;
				if (depth <= 0)
				{
					return true;
				}
				Vector3 push = CPhysicsMath.Scale(n, depth);
				pos = CPhysicsMath.Max(pos, push);
				neg = CPhysicsMath.Min(neg, push);
				return true;
			});
			return CPhysicsMath.Add(pos, neg);
		}
	}
}
