using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// A plant drawn as two crossed quads through the cell's diagonals (bushes, mushrooms, weeds),
	/// each seen from both sides. It has empty spaces, so the faces of its neighbours stay drawn,
	/// and it emits none of the six cube faces.
	/// </summary>
	public sealed class CPlantBlockData : CTileBlockData
	{
		public CPlantBlockData(CPosition2 pSpritePos, SBlockInfo pBlockInfo, CPosition2 pTile)
			: base(pSpritePos, pBlockInfo, pTile)
		{
		}

		// Front is the -z side and left the -x side, as for the cube faces (CFullBlockData). Quad A
		// runs through the corners (-x,-z) and (+x,+z), quad B through (+x,-z) and (-x,+z); each is
		// emitted once per side, wound so that it faces the named corner.

		/// <summary>
		/// Quad B, facing the left-front corner.
		/// </summary>
		public override void FaceDataLeftFrontDiagonal(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
		{
			AddDiagonal(pos, pMeshData, ref pDirections, pGenerateColliders, light, -0.5f, 0.5f, 0.5f, -0.5f);
		}

		/// <summary>
		/// Quad B, facing the right-back corner.
		/// </summary>
		public override void FaceDataRightBackDiagonal(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
		{
			AddDiagonal(pos, pMeshData, ref pDirections, pGenerateColliders, light, 0.5f, -0.5f, -0.5f, 0.5f);
		}

		/// <summary>
		/// Quad A, facing the left-back corner.
		/// </summary>
		public override void FaceDataLeftBackDiagonal(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
		{
			AddDiagonal(pos, pMeshData, ref pDirections, pGenerateColliders, light, 0.5f, 0.5f, -0.5f, -0.5f);
		}

		/// <summary>
		/// Quad A, facing the right-front corner.
		/// </summary>
		public override void FaceDataRightFrontDiagonal(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
		{
			AddDiagonal(pos, pMeshData, ref pDirections, pGenerateColliders, light, -0.5f, -0.5f, 0.5f, 0.5f);
		}

		/// <summary>
		/// A full-height quad from the bottom corner (x0, z0) to (x1, z1), rotated with the block.
		/// </summary>
		private void AddDiagonal(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light, float x0, float z0, float x1, float z1)
		{
			pMeshData.AddFace(CUtility.RotateWithOffset(pos, x0, -0.5f, z0, pDirections),
			                  CUtility.RotateWithOffset(pos, x0, 0.5f, z0, pDirections),
			                  CUtility.RotateWithOffset(pos, x1, 0.5f, z1, pDirections),
			                  CUtility.RotateWithOffset(pos, x1, -0.5f, z1, pDirections),
			                  pGenerateColliders, containsAlpha, true);

			Vector2 uvBL, uvTL, uvTR, uvBR;
			FaceUVs(EDirection.Front, out uvBL, out uvTL, out uvTR, out uvBR);
			pMeshData.AddUVs(uvBL, uvTL, uvTR, uvBR, containsAlpha, light);
		}
	}
}
