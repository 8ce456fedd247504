using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// Data of things that are held but never built: materials, ammunition, weapons, armour and
	/// food. In the hand such a thing is drawn as a flat picture: one upright quad through the
	/// middle of the cell, seen from the front and from the back. It leaves its neighbours' faces
	/// drawn (empty spaces) and has no collider.
	/// </summary>
	public sealed class CItemBlockData : CTileBlockData
	{
		public CItemBlockData(CPosition2 pSpritePos, SBlockInfo pBlockInfo, CPosition2 pTile)
			: base(pSpritePos, pBlockInfo, pTile)
		{
		}

		/// <summary>
		/// The picture seen from the front (-z).
		/// </summary>
		public override void FaceDataNorth(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
		{
			pMeshData.AddFace(CUtility.RotateWithOffset(pos, -0.5f, -0.5f, 0f, pDirections),
			                  CUtility.RotateWithOffset(pos, -0.5f, 0.5f, 0f, pDirections),
			                  CUtility.RotateWithOffset(pos, 0.5f, 0.5f, 0f, pDirections),
			                  CUtility.RotateWithOffset(pos, 0.5f, -0.5f, 0f, pDirections),
			                  pGenerateColliders, containsAlpha, true);

			Vector2 uvBL, uvTL, uvTR, uvBR;
			FaceUVs(EDirection.Front, out uvBL, out uvTL, out uvTR, out uvBR);
			pMeshData.AddUVs(uvBL, uvTL, uvTR, uvBR, containsAlpha, light);
		}

		/// <summary>
		/// The picture seen from the back (+z), mirrored so it reads the same way round.
		/// </summary>
		public override void FaceDataSouth(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
		{
			pMeshData.AddFace(CUtility.RotateWithOffset(pos, 0.5f, -0.5f, 0f, pDirections),
			                  CUtility.RotateWithOffset(pos, 0.5f, 0.5f, 0f, pDirections),
			                  CUtility.RotateWithOffset(pos, -0.5f, 0.5f, 0f, pDirections),
			                  CUtility.RotateWithOffset(pos, -0.5f, -0.5f, 0f, pDirections),
			                  pGenerateColliders, containsAlpha, true);

			Vector2 uvBL, uvTL, uvTR, uvBR;
			FaceUVs(EDirection.Back, out uvBL, out uvTL, out uvTR, out uvBR);
			pMeshData.AddUVs(uvBL, uvTL, uvTR, uvBR, containsAlpha, light);
		}
	}
}
