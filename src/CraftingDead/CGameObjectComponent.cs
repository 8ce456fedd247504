using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// Model of a block drawn from a prefab (torch, door, bed, chest, fence...). The prefab lives in
	/// Resources/Prefabs and carries this component next to a MeshFilter; the chunk copies the
	/// model's vertices, triangles and UVs into its own mesh, turned and moved to the block's cell.
	/// </summary>
	public class CGameObjectComponent : CMonoBehaviour
	{
		/// <summary>
		/// Offset of the model from the centre of its main cell, before the block's facing is
		/// applied (a two-cell model is centred between its cells).
		/// </summary>
		public Vector3 posOffset;

		private Mesh mesh;

		/// <summary>
		/// The model: the shared mesh of the MeshFilter on the same object.
		/// </summary>
		public Mesh sharedMesh
		{
			get
			{
				if (mesh == null)
				{
					mesh = GetComponent<MeshFilter>().sharedMesh;
				}
				return mesh;
			}
		}
	}
}
