// Stand-in for UnityEngine.MeshFilter, Renderer, MeshRenderer, SkinnedMeshRenderer,
// LineRenderer and TrailRenderer: mesh and material references and world bounds; nothing drawn.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Holds the mesh of an object. The mesh getter makes a private copy of a shared mesh the
	/// first time, as Unity does.
	/// </summary>
	public partial class MeshFilter : Component
	{
		[SerializeField] private Mesh m_Mesh;
		[NonSerialized] private Mesh m_OwnMesh;
		// Copied along by Instantiate, so a clone sees another owner and makes its own copy.
		[NonSerialized] private MeshFilter m_OwnMeshOwner;

		/// <summary>
		/// The mesh as assigned (shared with other users).
		/// </summary>
		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set { m_Mesh = value; }
		}

		/// <summary>
		/// This filter's own mesh: a copy of the shared mesh made on first access (a new empty
		/// mesh when there is none). Assigning sets it as the own mesh.
		/// </summary>
		public Mesh mesh
		{
			get
			{
				if (ReferenceEquals(m_Mesh, null) || m_Mesh == null)
				{
					m_Mesh = new Mesh();
				}
				else if (!ReferenceEquals(m_Mesh, m_OwnMesh) || !ReferenceEquals(m_OwnMeshOwner, this))
				{
					m_Mesh = m_Mesh.CloneMesh(m_Mesh.name + " Instance");
				}
				m_OwnMesh = m_Mesh;
				m_OwnMeshOwner = this;
				return m_Mesh;
			}
			set
			{
				m_Mesh = value;
				m_OwnMesh = value;
				m_OwnMeshOwner = this;
			}
		}
	}

	/// <summary>
	/// Base of renderers: enabled flag, materials and world bounds. Nothing is drawn.
	/// </summary>
	public partial class Renderer : Component
	{
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private Material[] m_Materials = new Material[0];
		[SerializeField] private bool m_ReceiveShadows = true;
		[SerializeField] private int m_SortingOrder;
		[SerializeField] private int m_SortingLayerID;
		// Material copies this renderer made (slot by slot); arrays are replaced, never changed in
		// place, and the owner check keeps an Instantiate clone from taking them as its own.
		[NonSerialized] private Material[] m_Instances = new Material[0];
		[NonSerialized] private Renderer m_InstanceOwner;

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
		/// True while enabled on an active object (nothing is culled headless).
		/// </summary>
		public bool isVisible
		{
			get { return m_Enabled && gameObject.activeInHierarchy; }
		}

		public bool receiveShadows
		{
			get { return m_ReceiveShadows; }
			set { m_ReceiveShadows = value; }
		}

		public int sortingOrder
		{
			get { return m_SortingOrder; }
			set { m_SortingOrder = value; }
		}

		public int sortingLayerID
		{
			get { return m_SortingLayerID; }
			set { m_SortingLayerID = value; }
		}

		/// <summary>
		/// The first shared material, or null.
		/// </summary>
		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { SetSlot(0, value, false); }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set
			{
				m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
				m_Instances = new Material[0];
			}
		}

		/// <summary>
		/// This renderer's own copy of the first material, made on first access as in Unity
		/// (a default material is created when there is none).
		/// </summary>
		public Material material
		{
			get { return OwnMaterial(0); }
			set { SetSlot(0, value, true); }
		}

		/// <summary>
		/// Own copies of all materials.
		/// </summary>
		public Material[] materials
		{
			get
			{
				int count = Math.Max(1, m_Materials.Length);
				var result = new Material[count];
				for (int i = 0; i < count; i++)
				{
					result[i] = OwnMaterial(i);
				}
				return result;
			}
			set
			{
				m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
				m_Instances = (Material[])m_Materials.Clone();
				m_InstanceOwner = this;
			}
		}

		/// <summary>
		/// World bounds: the local bounds of the mesh transformed by the object, or a point at
		/// the position when there is no mesh.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Mesh mesh = RenderedMesh();
				SPose pose = SPose.Of(transform);
				if (ReferenceEquals(mesh, null) || mesh == null)
				{
					return new Bounds(pose.position, new Vector3(0, 0, 0));
				}
				Bounds local = mesh.bounds;
				Vector3 min = local.min, max = local.max;
				Vector3 wmin = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
				Vector3 wmax = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
					Vector3 w = pose.TransformPoint(corner);
					wmin = CPhysicsMath.Min(wmin, w);
					wmax = CPhysicsMath.Max(wmax, w);
				}
				return new Bounds(CPhysicsMath.Scale(CPhysicsMath.Add(wmin, wmax), 0.5f), CPhysicsMath.Sub(wmax, wmin));
			}
		}

		/// <summary>
		/// The mesh this renderer shows, for bounds.
		/// </summary>
		internal virtual Mesh RenderedMesh()
		{
			return null;
		}

		private bool IsOwn(int pIndex)
		{
			return ReferenceEquals(m_InstanceOwner, this) && pIndex < m_Instances.Length && pIndex < m_Materials.Length
				&& !ReferenceEquals(m_Instances[pIndex], null) && ReferenceEquals(m_Instances[pIndex], m_Materials[pIndex]);
		}

		private void SetSlot(int pIndex, Material pMaterial, bool pOwn)
		{
			var materials = (Material[])m_Materials.Clone();
			if (materials.Length <= pIndex)
			{
				Array.Resize(ref materials, pIndex + 1);
			}
			materials[pIndex] = pMaterial;
			var instances = ReferenceEquals(m_InstanceOwner, this) ? (Material[])m_Instances.Clone() : new Material[0];
			if (instances.Length < materials.Length)
			{
				Array.Resize(ref instances, materials.Length);
			}
			instances[pIndex] = pOwn ? pMaterial : null;
			m_Materials = materials;
			m_Instances = instances;
			m_InstanceOwner = this;
		}

		private Material OwnMaterial(int pIndex)
		{
			if (IsOwn(pIndex))
			{
				return m_Materials[pIndex];
			}
			Material current = pIndex < m_Materials.Length ? m_Materials[pIndex] : null;
			Material copy;
			if (ReferenceEquals(current, null) || current == null)
			{
				copy = new Material(Shader.Find("Standard"));
				copy.name = "Default-Material (Instance)";
			}
			else
			{
				copy = new Material(current);
				copy.name = current.name + " (Instance)";
			}
			SetSlot(pIndex, copy, true);
			return copy;
		}
	}

	/// <summary>
	/// Renders the mesh of the MeshFilter beside it (nothing drawn headless).
	/// </summary>
	public partial class MeshRenderer : Renderer
	{
		internal override Mesh RenderedMesh()
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			return filter == null ? null : filter.sharedMesh;
		}
	}

	/// <summary>
	/// A renderer with its own mesh reference (no skinning headless).
	/// </summary>
	public partial class SkinnedMeshRenderer : Renderer
	{
		[SerializeField] private Mesh m_SharedMesh;
		[SerializeField] private Transform[] m_Bones = new Transform[0];
		[SerializeField] private Transform m_RootBone;

		public Mesh sharedMesh
		{
			get { return m_SharedMesh; }
			set { m_SharedMesh = value; }
		}

		public Transform[] bones
		{
			get { return (Transform[])m_Bones.Clone(); }
			set { m_Bones = value == null ? new Transform[0] : (Transform[])value.Clone(); }
		}

		public Transform rootBone
		{
			get { return m_RootBone; }
			set { m_RootBone = value; }
		}

		/// <summary>
		/// Copies the shared mesh (no pose applied headless).
		/// </summary>
		public void BakeMesh(Mesh mesh)
		{
			if (mesh == null || m_SharedMesh == null)
			{
				return;
			}
			mesh.Clear();
			mesh.vertices = m_SharedMesh.vertices;
			mesh.triangles = m_SharedMesh.triangles;
			mesh.uv = m_SharedMesh.uv;
			mesh.normals = m_SharedMesh.normals;
		}

		internal override Mesh RenderedMesh()
		{
			return m_SharedMesh;
		}
	}

	/// <summary>
	/// A line through points (stored; nothing drawn).
	/// </summary>
	public partial class LineRenderer : Renderer
	{
		[SerializeField] private Vector3[] m_Positions = new Vector3[0];
		[SerializeField] private bool m_UseWorldSpace = true;
		[SerializeField] private float m_StartWidth = 1f;
		[SerializeField] private float m_EndWidth = 1f;
		[SerializeField] private Color m_StartColor = new Color(1, 1, 1, 1);
		[SerializeField] private Color m_EndColor = new Color(1, 1, 1, 1);

		public int positionCount
		{
			get { return m_Positions.Length; }
			set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
		}

		public bool useWorldSpace
		{
			get { return m_UseWorldSpace; }
			set { m_UseWorldSpace = value; }
		}

		public float startWidth
		{
			get { return m_StartWidth; }
			set { m_StartWidth = value; }
		}

		public float endWidth
		{
			get { return m_EndWidth; }
			set { m_EndWidth = value; }
		}

		public Color startColor
		{
			get { return m_StartColor; }
			set { m_StartColor = value; }
		}

		public Color endColor
		{
			get { return m_EndColor; }
			set { m_EndColor = value; }
		}

		public void SetPosition(int index, Vector3 position)
		{
			m_Positions[index] = position;
		}

		public Vector3 GetPosition(int index)
		{
			return m_Positions[index];
		}

		public void SetPositions(Vector3[] positions)
		{
			m_Positions = positions == null ? new Vector3[0] : (Vector3[])positions.Clone();
		}
	}

	/// <summary>
	/// A trail behind a moving object (stored; nothing drawn).
	/// </summary>
	public partial class TrailRenderer : Renderer
	{
		[SerializeField] private float m_Time = 5f;
		[SerializeField] private bool m_Emitting = true;

		public float time
		{
			get { return m_Time; }
			set { m_Time = value; }
		}

		public bool emitting
		{
			get { return m_Emitting; }
			set { m_Emitting = value; }
		}

		public void Clear()
		{
		}
	}
}
