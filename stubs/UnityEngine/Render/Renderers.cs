// Stand-in for UnityEngine.MeshFilter, Renderer, MeshRenderer and
// SkinnedMeshRenderer: mesh and material references and world bounds; nothing drawn.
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
		/// This renderer's own copy of the first material, made on first access as in Unity
		/// (a default material is created when there is none).
		/// </summary>
		public Material material
		{
			get { return OwnMaterial(0); }
			set { SetSlot(0, value, true); }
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

		public Mesh sharedMesh
		{
			get { return m_SharedMesh; }
		}

		internal override Mesh RenderedMesh()
		{
			return m_SharedMesh;
		}
	}
}
