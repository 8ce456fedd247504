/*
 * Builds the six axis-aligned faces of a unit cube centred on pos for full blocks. Each face
 * override passes four corners at ±0.5 offsets through CUtility.RotateWithOffset together with the
 * block's direction info and adds them as one face to the mesh data. It then asks FaceUVs for that
 * face's texture corners and adds them with the alpha flag and light value. The overrides are
 * sealed, so subclasses cannot change the cube geometry, while the diagonal and collider hooks
 * keep their empty base versions.
 */
using UnityEngine;

namespace CraftingDead
{
    public abstract class CFullBlockData : CBlockDataBase
    {
        #region Faces Generation
        /// <summary>
        /// Top face at y = +0.5. The corners go (-x,-z), (-x,+z), (+x,+z), (+x,-z), the same order
        /// in which the bottom-left, top-left, top-right and bottom-right UVs are added below.
        /// </summary>
        public sealed override void FaceDataUp(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
        {
            pMeshData.AddFace(CUtility.RotateWithOffset(pos, -0.5f, 0.5f, -0.5f, pDirections),
                              CUtility.RotateWithOffset(pos, -0.5f, 0.5f, 0.5f, pDirections),
                              CUtility.RotateWithOffset(pos, 0.5f, 0.5f, 0.5f, pDirections),
                              CUtility.RotateWithOffset(pos, 0.5f, 0.5f, -0.5f, pDirections),
                              pGenerateColliders, containsAlpha, true);

            Vector2 uvBL, uvTL, uvTR, uvBR;
            FaceUVs(EDirection.Up, out uvBL, out uvTL, out uvTR, out uvBR);
            pMeshData.AddUVs(uvBL, uvTL, uvTR, uvBR, containsAlpha, light);
        }

        /// <summary>
        /// Bottom face at y = -0.5, with its corners listed in the reverse rotational order of the
        /// top face.
        /// </summary>
        public sealed override void FaceDataDown(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
        {
            pMeshData.AddFace(CUtility.RotateWithOffset(pos, -0.5f, -0.5f, -0.5f, pDirections),
                              CUtility.RotateWithOffset(pos, 0.5f, -0.5f, -0.5f, pDirections),
                              CUtility.RotateWithOffset(pos, 0.5f, -0.5f, 0.5f, pDirections),
                              CUtility.RotateWithOffset(pos, -0.5f, -0.5f, 0.5f, pDirections),
                              pGenerateColliders, containsAlpha, true);

            Vector2 uvBL, uvTL, uvTR, uvBR;
            FaceUVs(EDirection.Down, out uvBL, out uvTL, out uvTR, out uvBR);
            pMeshData.AddUVs(uvBL, uvTL, uvTR, uvBR, containsAlpha, light);
        }

        /// <summary>
        /// South is the +z face and takes its texture from the Back slot.
        /// </summary>
        public sealed override void FaceDataSouth(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
        {
            pMeshData.AddFace(CUtility.RotateWithOffset(pos, 0.5f, -0.5f, 0.5f, pDirections),
                              CUtility.RotateWithOffset(pos, 0.5f, 0.5f, 0.5f, pDirections),
                              CUtility.RotateWithOffset(pos, -0.5f, 0.5f, 0.5f, pDirections),
                              CUtility.RotateWithOffset(pos, -0.5f, -0.5f, 0.5f, pDirections),
                              pGenerateColliders, containsAlpha, true);

            Vector2 uvBL, uvTL, uvTR, uvBR;
            FaceUVs(EDirection.Back, out uvBL, out uvTL, out uvTR, out uvBR);
            pMeshData.AddUVs(uvBL, uvTL, uvTR, uvBR, containsAlpha, light);
        }

        /// <summary>
        /// North is the -z face and takes its texture from the Front slot.
        /// </summary>
        public sealed override void FaceDataNorth(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
        {
            pMeshData.AddFace(CUtility.RotateWithOffset(pos, -0.5f, -0.5f, -0.5f, pDirections),
                              CUtility.RotateWithOffset(pos, -0.5f, 0.5f, -0.5f, pDirections),
                              CUtility.RotateWithOffset(pos, 0.5f, 0.5f, -0.5f, pDirections),
                              CUtility.RotateWithOffset(pos, 0.5f, -0.5f, -0.5f, pDirections),
                              pGenerateColliders, containsAlpha, true);

            Vector2 uvBL, uvTL, uvTR, uvBR;
            FaceUVs(EDirection.Front, out uvBL, out uvTL, out uvTR, out uvBR);
            pMeshData.AddUVs(uvBL, uvTL, uvTR, uvBR, containsAlpha, light);
        }

        /// <summary>
        /// East is the +x face and takes its texture from the Right slot.
        /// </summary>
        public sealed override void FaceDataEast(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
        {
            pMeshData.AddFace(CUtility.RotateWithOffset(pos, 0.5f, -0.5f, -0.5f, pDirections),
                              CUtility.RotateWithOffset(pos, 0.5f, 0.5f, -0.5f, pDirections),
                              CUtility.RotateWithOffset(pos, 0.5f, 0.5f, 0.5f, pDirections),
                              CUtility.RotateWithOffset(pos, 0.5f, -0.5f, 0.5f, pDirections),
                              pGenerateColliders, containsAlpha, true);

            Vector2 uvBL, uvTL, uvTR, uvBR;
            FaceUVs(EDirection.Right, out uvBL, out uvTL, out uvTR, out uvBR);
            pMeshData.AddUVs(uvBL, uvTL, uvTR, uvBR, containsAlpha, light);
        }

        /// <summary>
        /// West is the -x face and takes its texture from the Left slot.
        /// </summary>
        public sealed override void FaceDataWest(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
        {
            pMeshData.AddFace(CUtility.RotateWithOffset(pos, -0.5f, -0.5f, 0.5f, pDirections),
                              CUtility.RotateWithOffset(pos, -0.5f, 0.5f, 0.5f, pDirections),
                              CUtility.RotateWithOffset(pos, -0.5f, 0.5f, -0.5f, pDirections),
                              CUtility.RotateWithOffset(pos, -0.5f, -0.5f, -0.5f, pDirections),
                              pGenerateColliders, containsAlpha, true);

            Vector2 uvBL, uvTL, uvTR, uvBR;
            FaceUVs(EDirection.Left, out uvBL, out uvTL, out uvTR, out uvBR);
            pMeshData.AddUVs(uvBL, uvTL, uvTR, uvBR, containsAlpha, light);
        }
        #endregion Faces Generation
    }
}
