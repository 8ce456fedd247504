// Stand-in for UnityEngine.Mesh: vertex, index, uv, colour and normal data kept in memory as
// Unity keeps them (arrays handed out as copies), with bounds and normals computed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A mesh: vertices and per-vertex data, triangles per sub-mesh, bounds.
	/// </summary>
	public partial class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private Vector3[] m_Normals = new Vector3[0];
		private Vector4[] m_Tangents = new Vector4[0];
		private Color[] m_Colors = new Color[0];
		private readonly Vector4[][] m_Uvs = new Vector4[8][];
		private readonly int[] m_UvDimensions = new int[8];
		private List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
		private Bounds m_Bounds;

		/// <summary>Bumped on every change of vertices or triangles (colliders rebuild from it).</summary>
		[NonSerialized] internal int m_Version;
		[NonSerialized] private CMeshBvh m_Bvh;
		[NonSerialized] private int m_BvhVersion = -1;
		[NonSerialized] private int m_TriangleBoundsVersion = -1;
		[NonSerialized] private bool m_HasTriangleBounds;
		[NonSerialized] private Vector3 m_TriangleMin;
		[NonSerialized] private Vector3 m_TriangleMax;

		public Mesh()
		{
			name = "";
		}

		/// <summary>
		/// A copy of the vertex positions; setting copies them in. Data arrays whose length no
		/// longer matches are dropped, as in Unity.
		/// </summary>
		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set { SetVertexArray(value == null ? new Vector3[0] : (Vector3[])value.Clone()); }
		}

		public Vector2[] uv
		{
			get { return GetUv2(0); }
			set { SetUv(0, value); }
		}

		/// <summary>
		/// Triangles of all sub-meshes in one array; setting makes one sub-mesh and recalculates
		/// the bounds.
		/// </summary>
		public int[] triangles
		{
			get
			{
				if (m_SubMeshes.Count == 1)
				{
					return (int[])m_SubMeshes[0].Clone();
				}
				var all = new List<int>();
				foreach (int[] sub in m_SubMeshes)
				{
					all.AddRange(sub);
				}
				return all.ToArray();
			}
			set
			{
				int[] indices = value == null ? new int[0] : (int[])value.Clone();
				if (!CheckIndices(indices))
				{
					return;
				}
				m_SubMeshes = new List<int[]> { indices };
				m_Version++;
				RecalculateBounds();
			}
		}

		/// <summary>
		/// Local bounds of the vertices (recalculated when triangles are set).
		/// </summary>
		public Bounds bounds
		{
			get { return m_Bounds; }
		}

		// ---- List setters as a mesher calls them ----

		public void SetVertices(List<Vector3> inVertices)
		{
			SetVertexArray(inVertices == null ? new Vector3[0] : inVertices.ToArray());
		}

		public void SetColors(List<Color> inColors)
		{
			m_Colors = CheckLength(inColors?.ToArray(), "colors") ?? m_Colors;
		}

		public void SetUVs(int channel, List<Vector2> uvs)
		{
			SetUv(channel, uvs?.ToArray());
		}

		public void SetTriangles(List<int> triangles, int submesh, bool calculateBounds = true)
		{
			SetSubMesh(triangles == null ? new int[0] : triangles.ToArray(), submesh, calculateBounds);
		}

		/// <summary>
		/// Empties the mesh (vertices, data and triangles).
		/// </summary>
		public void Clear(bool keepVertexLayout = true)
		{
			m_Vertices = new Vector3[0];
			m_Normals = new Vector3[0];
			m_Tangents = new Vector4[0];
			m_Colors = new Color[0];
			for (int i = 0; i < m_Uvs.Length; i++)
			{
				m_Uvs[i] = null;
				m_UvDimensions[i] = 0;
			}
			m_SubMeshes = new List<int[]> { new int[0] };
			m_Bounds = new Bounds(new Vector3(0, 0, 0), new Vector3(0, 0, 0));
			m_Version++;
		}

		/// <summary>
		/// Face normals accumulated (area-weighted) per vertex and normalized.
		/// </summary>
		public void RecalculateNormals()
		{
			var result = new Vector3[m_Vertices.Length];
			foreach (int[] sub in m_SubMeshes)
			{
				for (int i = 0; i + 2 < sub.Length; i += 3)
				{
					int a = sub[i], b = sub[i + 1], c = sub[i + 2];
					if (a >= result.Length || b >= result.Length || c >= result.Length)
					{
						continue;
					}
					Vector3 n = CPhysicsMath.Cross(CPhysicsMath.Sub(m_Vertices[b], m_Vertices[a]), CPhysicsMath.Sub(m_Vertices[c], m_Vertices[a]));
					result[a] = CPhysicsMath.Add(result[a], n);
					result[b] = CPhysicsMath.Add(result[b], n);
					result[c] = CPhysicsMath.Add(result[c], n);
				}
			}
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = CPhysicsMath.Normalize(result[i]);
			}
			m_Normals = result;
		}

		/// <summary>
		/// Bounds of all vertices.
		/// </summary>
		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				m_Bounds = new Bounds(new Vector3(0, 0, 0), new Vector3(0, 0, 0));
				return;
			}
			Vector3 min = m_Vertices[0], max = m_Vertices[0];
			for (int i = 1; i < m_Vertices.Length; i++)
			{
				min = CPhysicsMath.Min(min, m_Vertices[i]);
				max = CPhysicsMath.Max(max, m_Vertices[i]);
			}
			m_Bounds = new Bounds(CPhysicsMath.Scale(CPhysicsMath.Add(min, max), 0.5f), CPhysicsMath.Sub(max, min));
		}

		/// <summary>
		/// A deep copy (used by MeshFilter.mesh and Instantiate).
		/// </summary>
		internal Mesh CloneMesh(string pName)
		{
			var copy = new Mesh();
			copy.name = pName;
			copy.m_Vertices = (Vector3[])m_Vertices.Clone();
			copy.m_Normals = (Vector3[])m_Normals.Clone();
			copy.m_Tangents = (Vector4[])m_Tangents.Clone();
			copy.m_Colors = (Color[])m_Colors.Clone();
			for (int i = 0; i < m_Uvs.Length; i++)
			{
				copy.m_Uvs[i] = (Vector4[])m_Uvs[i]?.Clone();
				copy.m_UvDimensions[i] = m_UvDimensions[i];
			}
			copy.m_SubMeshes = new List<int[]>();
			foreach (int[] sub in m_SubMeshes)
			{
				copy.m_SubMeshes.Add((int[])sub.Clone());
			}
			copy.m_Bounds = m_Bounds;
			return copy;
		}

		/// <summary>
		/// Local bounds of the vertices used by triangles (false when there are no triangles);
		/// cached per version, cheaper than building the collision structure.
		/// </summary>
		internal bool GetTriangleBounds(out Vector3 pMin, out Vector3 pMax)
		{
			if (m_TriangleBoundsVersion != m_Version)
			{
				m_TriangleBoundsVersion = m_Version;
				m_HasTriangleBounds = false;
				Vector3 min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
				Vector3 max = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
				foreach (int[] sub in m_SubMeshes)
				{
					for (int i = 0; i < sub.Length; i++)
					{
						int index = sub[i];
						if (index < 0 || index >= m_Vertices.Length)
						{
							continue;
						}
						Vector3 v = m_Vertices[index];
						if (v.x < min.x) min.x = v.x;
						if (v.y < min.y) min.y = v.y;
						if (v.z < min.z) min.z = v.z;
						if (v.x > max.x) max.x = v.x;
						if (v.y > max.y) max.y = v.y;
						if (v.z > max.z) max.z = v.z;
						m_HasTriangleBounds = true;
					}
				}
				m_TriangleMin = min;
				m_TriangleMax = max;
			}
			pMin = m_TriangleMin;
			pMax = m_TriangleMax;
			return m_HasTriangleBounds;
		}

		/// <summary>
		/// Collision structure of the current triangles (built on first use after a change).
		/// </summary>
		internal CMeshBvh GetBvh()
		{
			if (m_Bvh == null || m_BvhVersion != m_Version)
			{
				var all = new List<int>();
				foreach (int[] sub in m_SubMeshes)
				{
					all.AddRange(sub);
				}
				m_Bvh = new CMeshBvh((Vector3[])m_Vertices.Clone(), all.ToArray());
				m_BvhVersion = m_Version;
			}
			return m_Bvh;
		}

		private void SetVertexArray(Vector3[] pVertices)
		{
			int oldCount = m_Vertices.Length;
			m_Vertices = pVertices;
			if (pVertices.Length != oldCount)
			{
				// Unity drops per-vertex data of another length when the vertex count changes.
				if (m_Normals.Length != pVertices.Length) m_Normals = new Vector3[0];
				if (m_Tangents.Length != pVertices.Length) m_Tangents = new Vector4[0];
				if (m_Colors.Length != pVertices.Length) m_Colors = new Color[0];
				for (int i = 0; i < m_Uvs.Length; i++)
				{
					if (m_Uvs[i] != null && m_Uvs[i].Length != pVertices.Length)
					{
						m_Uvs[i] = null;
						m_UvDimensions[i] = 0;
					}
				}
			}
			m_Version++;
		}

		private T[] CheckLength<T>(T[] pData, string pWhat)
		{
			if (pData == null || pData.Length == 0)
			{
				return new T[0];
			}
			if (pData.Length != m_Vertices.Length)
			{
				// Unity logs and ignores the assignment.
				Debug.LogError("Mesh." + pWhat + " is out of bounds. The supplied array (" + pData.Length
					+ ") needs to be the same size as the Mesh.vertices array (" + m_Vertices.Length + ").");
				return null;
			}
			return (T[])pData.Clone();
		}

		private bool CheckIndices(int[] pIndices)
		{
			// Unity logs and ignores the assignment.
			if (pIndices.Length % 3 != 0)
			{
				Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
				return false;
			}
			foreach (int index in pIndices)
			{
				if (index < 0 || index >= m_Vertices.Length)
				{
					Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: "
						+ pIndices.Length + ", VertexCount: " + m_Vertices.Length);
					return false;
				}
			}
			return true;
		}

		private void SetSubMesh(int[] pIndices, int pSubmesh, bool pCalculateBounds)
		{
			if (pSubmesh < 0)
			{
				throw new IndexOutOfRangeException("Mesh sub-mesh index " + pSubmesh + " out of range.");
			}
			if (!CheckIndices(pIndices))
			{
				return;
			}
			// Unity needs subMeshCount set first; growing here is more forgiving.
			while (m_SubMeshes.Count <= pSubmesh)
			{
				m_SubMeshes.Add(new int[0]);
			}
			m_SubMeshes[pSubmesh] = pIndices;
			m_Version++;
			if (pCalculateBounds)
			{
				RecalculateBounds();
			}
		}

		private Vector2[] GetUv2(int pChannel)
		{
			Vector4[] data = pChannel >= 0 && pChannel < m_Uvs.Length ? m_Uvs[pChannel] : null;
			if (data == null)
			{
				return new Vector2[0];
			}
			var result = new Vector2[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				result[i] = new Vector2(data[i].x, data[i].y);
			}
			return result;
		}

		private void SetUv(int pChannel, Vector2[] pUvs)
		{
			SetUvData(pChannel, pUvs == null ? null : Array.ConvertAll(pUvs, v => new Vector4(v.x, v.y, 0, 0)), 2);
		}

		private void SetUvData(int pChannel, Vector4[] pData, int pDimension)
		{
			if (pChannel < 0 || pChannel >= m_Uvs.Length)
			{
				throw new ArgumentOutOfRangeException(nameof(pChannel));
			}
			Vector4[] checkedData = CheckLength(pData, "uv");
			if (checkedData == null)
			{
				return;
			}
			m_Uvs[pChannel] = checkedData.Length == 0 ? null : checkedData;
			m_UvDimensions[pChannel] = checkedData.Length == 0 ? 0 : pDimension;
		}
	}
}
