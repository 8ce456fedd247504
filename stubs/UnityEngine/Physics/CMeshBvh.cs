// Stand-in for PhysX's triangle-mesh midphase: a bounding volume hierarchy over a Mesh's
// triangles in mesh space, so rays and boxes test only the few triangles near them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A flat bounding volume hierarchy over the triangles of a mesh (mesh space).
	/// Built once per mesh version; queries walk it with an explicit stack.
	/// </summary>
	internal sealed class CMeshBvh
	{
		private const int c_LeafSize = 4;

		/// <summary>Vertex positions (mesh space).</summary>
		public readonly Vector3[] vertices;
		/// <summary>Triangle vertex indices, three per triangle, in original order.</summary>
		public readonly int[] triangles;

		private float[] m_NodeMin;
		private float[] m_NodeMax;
		// For a leaf: first triangle slot in m_Order and count > 0; for an inner node:
		// count == 0 and m_NodeFirst is the right child (left child is the next node).
		private int[] m_NodeFirst;
		private int[] m_NodeCount;
		private int m_NodeUsed;
		private int[] m_Order;

		/// <summary>
		/// Builds the hierarchy; triangles with out-of-range indices are dropped.
		/// </summary>
		public CMeshBvh(Vector3[] pVertices, int[] pTriangles)
		{
			vertices = pVertices ?? new Vector3[0];
			int count = (pTriangles?.Length ?? 0) / 3;
			var valid = new List<int>(count);
			for (int i = 0; i < count; i++)
			{
				int a = pTriangles[i * 3], b = pTriangles[i * 3 + 1], c = pTriangles[i * 3 + 2];
				if (a >= 0 && b >= 0 && c >= 0 && a < vertices.Length && b < vertices.Length && c < vertices.Length)
				{
					valid.Add(i);
				}
			}
			triangles = pTriangles ?? new int[0];
			m_Order = valid.ToArray();
			int maxNodes = Math.Max(1, 2 * m_Order.Length);
			m_NodeMin = new float[maxNodes * 3];
			m_NodeMax = new float[maxNodes * 3];
			m_NodeFirst = new int[maxNodes];
			m_NodeCount = new int[maxNodes];
			if (m_Order.Length == 0)
			{
				return;
			}
			var centroids = new float[count * 3];
			for (int i = 0; i < m_Order.Length; i++)
			{
				int t = m_Order[i];
				Vector3 a = vertices[triangles[t * 3]], b = vertices[triangles[t * 3 + 1]], c = vertices[triangles[t * 3 + 2]];
				centroids[t * 3] = (a.x + b.x + c.x) / 3f;
				centroids[t * 3 + 1] = (a.y + b.y + c.y) / 3f;
				centroids[t * 3 + 2] = (a.z + b.z + c.z) / 3f;
			}
			m_NodeUsed = 0;
			Build(0, m_Order.Length, centroids);
		}

		private int Build(int pFirst, int pCount, float[] pCentroids)
		{
			int node = m_NodeUsed++;
			float minX = float.PositiveInfinity, minY = float.PositiveInfinity, minZ = float.PositiveInfinity;
			float maxX = float.NegativeInfinity, maxY = float.NegativeInfinity, maxZ = float.NegativeInfinity;
			float cminX = float.PositiveInfinity, cminY = float.PositiveInfinity, cminZ = float.PositiveInfinity;
			float cmaxX = float.NegativeInfinity, cmaxY = float.NegativeInfinity, cmaxZ = float.NegativeInfinity;
			for (int i = pFirst; i < pFirst + pCount; i++)
			{
				int t = m_Order[i];
				for (int k = 0; k < 3; k++)
				{
					Vector3 v = vertices[triangles[t * 3 + k]];
					if (v.x < minX) minX = v.x;
					if (v.y < minY) minY = v.y;
					if (v.z < minZ) minZ = v.z;
					if (v.x > maxX) maxX = v.x;
					if (v.y > maxY) maxY = v.y;
					if (v.z > maxZ) maxZ = v.z;
				}
				float cx = pCentroids[t * 3], cy = pCentroids[t * 3 + 1], cz = pCentroids[t * 3 + 2];
				if (cx < cminX) cminX = cx;
				if (cy < cminY) cminY = cy;
				if (cz < cminZ) cminZ = cz;
				if (cx > cmaxX) cmaxX = cx;
				if (cy > cmaxY) cmaxY = cy;
				if (cz > cmaxZ) cmaxZ = cz;
			}
			m_NodeMin[node * 3] = minX;
			m_NodeMin[node * 3 + 1] = minY;
			m_NodeMin[node * 3 + 2] = minZ;
			m_NodeMax[node * 3] = maxX;
			m_NodeMax[node * 3 + 1] = maxY;
			m_NodeMax[node * 3 + 2] = maxZ;
			if (pCount <= c_LeafSize)
			{
				m_NodeFirst[node] = pFirst;
				m_NodeCount[node] = pCount;
				return node;
			}
			float ex = cmaxX - cminX, ey = cmaxY - cminY, ez = cmaxZ - cminZ;
			int axis = ex >= ey && ex >= ez ? 0 : ey >= ez ? 1 : 2;
			float extent = axis == 0 ? ex : axis == 1 ? ey : ez;
			int mid;
			if (extent <= 0)
			{
				mid = pFirst + pCount / 2;
			}
			else
			{
				// Split at the centroid midpoint; fall back to the median when one side is empty.
				float split = axis == 0 ? (cminX + cmaxX) * 0.5f : axis == 1 ? (cminY + cmaxY) * 0.5f : (cminZ + cmaxZ) * 0.5f;
				int i = pFirst, j = pFirst + pCount - 1;
				while (i <= j)
				{
					if (pCentroids[m_Order[i] * 3 + axis] < split)
					{
						i++;
					}
					else
					{
						int tmp = m_Order[i];
						m_Order[i] = m_Order[j];
						m_Order[j] = tmp;
						j--;
					}
				}
				mid = i;
				if (mid == pFirst || mid == pFirst + pCount)
				{
					Array.Sort(m_Order, pFirst, pCount, new CCentroidComparer(pCentroids, axis));
					mid = pFirst + pCount / 2;
				}
			}
			m_NodeCount[node] = 0;
			Build(pFirst, mid - pFirst, pCentroids);
			m_NodeFirst[node] = Build(mid, pFirst + pCount - mid, pCentroids);
			return node;
		}

		private sealed class CCentroidComparer : IComparer<int>
		{
			private readonly float[] m_Centroids;
			private readonly int m_Axis;

			public CCentroidComparer(float[] pCentroids, int pAxis)
			{
				m_Centroids = pCentroids;
				m_Axis = pAxis;
			}

			public int Compare(int pA, int pB)
			{
				return m_Centroids[pA * 3 + m_Axis].CompareTo(m_Centroids[pB * 3 + m_Axis]);
			}
		}

		/// <summary>
		/// Nearest triangle hit by a ray (mesh space; the distance is in units of pDir).
		/// </summary>
		public bool Raycast(Vector3 pOrigin, Vector3 pDir, float pMaxDist, out float pDistance, out int pTriangle, out float pU, out float pV)
		{
			pDistance = pMaxDist;
			pTriangle = -1;
			pU = 0;
			pV = 0;
			if (m_NodeUsed == 0)
			{
				return false;
			}
			Vector3 inv = CPhysicsMath.InverseDirection(pDir);
			Span<int> stack = stackalloc int[256];
			int sp = 0;
			stack[sp++] = 0;
			while (sp > 0)
			{
				int node = stack[--sp];
				if (!CPhysicsMath.RayAabb(pOrigin, inv, NodeMin(node), NodeMax(node), pDistance, out _))
				{
					continue;
				}
				int count = m_NodeCount[node];
				if (count > 0)
				{
					int first = m_NodeFirst[node];
					for (int i = first; i < first + count; i++)
					{
						int t = m_Order[i];
						if (CPhysicsMath.RayTriangle(pOrigin, pDir, vertices[triangles[t * 3]], vertices[triangles[t * 3 + 1]],
							vertices[triangles[t * 3 + 2]], pDistance, out float dist, out float u, out float v))
						{
							pDistance = dist;
							pTriangle = t;
							pU = u;
							pV = v;
						}
					}
				}
				else if (sp + 2 <= stack.Length)
				{
					stack[sp++] = m_NodeFirst[node];
					stack[sp++] = node + 1;
				}
			}
			return pTriangle >= 0;
		}

		/// <summary>
		/// Calls pVisit for every triangle whose bounds overlap a mesh-space box.
		/// pVisit returns false to stop early.
		/// </summary>
		public void Query(Vector3 pMin, Vector3 pMax, Func<int, bool> pVisit)
		{
			if (m_NodeUsed == 0)
			{
				return;
			}
			var stack = new Stack<int>();
			stack.Push(0);
			while (stack.Count > 0)
			{
				int node = stack.Pop();
				if (!CPhysicsMath.AabbOverlap(NodeMin(node), NodeMax(node), pMin, pMax))
				{
					continue;
				}
				int count = m_NodeCount[node];
				if (count > 0)
				{
					int first = m_NodeFirst[node];
					for (int i = first; i < first + count; i++)
					{
						int t = m_Order[i];
						Vector3 a = vertices[triangles[t * 3]], b = vertices[triangles[t * 3 + 1]], c = vertices[triangles[t * 3 + 2]];
						Vector3 tmin = CPhysicsMath.Min(a, CPhysicsMath.Min(b, c));
						Vector3 tmax = CPhysicsMath.Max(a, CPhysicsMath.Max(b, c));
						if (CPhysicsMath.AabbOverlap(tmin, tmax, pMin, pMax) && !pVisit(t))
						{
							return;
						}
					}
				}
				else
				{
					stack.Push(m_NodeFirst[node]);
					stack.Push(node + 1);
				}
			}
		}

		private Vector3 NodeMin(int pNode)
		{
			return new Vector3(m_NodeMin[pNode * 3], m_NodeMin[pNode * 3 + 1], m_NodeMin[pNode * 3 + 2]);
		}

		private Vector3 NodeMax(int pNode)
		{
			return new Vector3(m_NodeMax[pNode * 3], m_NodeMax[pNode * 3 + 1], m_NodeMax[pNode * 3 + 2]);
		}
	}
}
