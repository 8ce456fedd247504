/*
 * Switches a bow-type weapon between materials by moving mesh UVs to another cell of the texture
 * atlas. Awake converts both offset tables to UV units. Init shifts the shared skinned mesh and a
 * per-instance copy of the second mesh by the difference between the new and the current
 * material's offsets. OnDestroy shifts the shared mesh back to the first material.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace CraftingDead {
    public class CWeapon2 : CMonoBehaviour {
        [SerializeField, Tooltip("Pokud je model sdileny pouze s offsetovanim, pak hodit referenci z decka"), CanBeNull]
        SkinnedMeshRenderer meshRenderer;
        [SerializeField, Tooltip("Pozice UV v texture AtlasTools pro vsechny typy zbrane")]
        Vector2[] offsetUV;

        [SerializeField, Tooltip("Pokud je druhy model sdileny pouze s offsetovanim, pak hodit referenci z decka"), CanBeNull]
        MeshFilter meshFilter2;
        [SerializeField, Tooltip("Offset v texture AtlasTools pro druhy mesh filter")]
        Vector2[] offsetUV2;

        /// <summary>
        /// Index of the material whose offsets the meshes currently carry; starting at 0 assumes
        /// they begin at the first entry.
        /// </summary>
        int activeMaterial;
        CHandPicker handPicker;

        void Awake() {
            handPicker = CInGameController.Instance.handPicker;
            activeMaterial = 0;

            // Both tables are scaled in one loop over offsetUV, so offsetUV2 must be at least as
            // long; an offset of (1, 2) becomes (0.125, 0.25).
            for (int i = 0, length = offsetUV.Length; i < length; i++) {
                offsetUV[i] *= 0.125f;
                offsetUV2[i] *= 0.125f;
            }
        }

        /// <summary>
        /// sharedMesh is shared by every user of the mesh, so the active offset's difference from the
        /// first material's is removed again here to return the asset to its base UVs.
        /// </summary>
        void OnDestroy() {
            if (meshRenderer != null) {
                Vector2[] meshUV = meshRenderer.sharedMesh.uv;

                for (int i = 0, length = meshUV.Length; i < length; i++) {
                    meshUV[i] -= offsetUV[activeMaterial] - offsetUV[0];
                }

                meshRenderer.sharedMesh.uv = meshUV;
            }
        }

        public void Init(EWeaponMaterial pWeaponMaterial) {
            int material = (int) pWeaponMaterial;
            // Only the difference is applied: going from material 0 at (0, 0) to material 2 at
            // (0.25, 0) adds 0.25 to every U, and repeating the same material adds nothing.
            Vector2 offsetDiff = offsetUV[material] - offsetUV[activeMaterial];

            // Provedu prvotni nastaveni offsetu v mesh rendruu
            if (meshRenderer != null) {
                // Changing sharedMesh alters the asset for every renderer using it.
                Vector2[] meshUV = meshRenderer.sharedMesh.uv;

                for (int i = 0, length = meshUV.Length; i < length; i++) {
                    meshUV[i] += offsetDiff;
                }
                meshRenderer.sharedMesh.uv = meshUV;
            }

            // Provedu prvotni nastaveni offsetu v mesh filteru
            offsetDiff = offsetUV2[material] - offsetUV2[activeMaterial];

            if (meshFilter2 != null) {
                Vector2[] meshUV = meshFilter2.mesh.uv;

                for (int i = 0, length = meshUV.Length; i < length; i++) {
                    meshUV[i] += offsetDiff;
                }
                meshFilter2.mesh.uv = meshUV;
            }

            activeMaterial = material;
        }

        public void Attack() {
            handPicker.Attack();
        }

        public void Shoot() {
            handPicker.Shoot(offsetUV2[activeMaterial]);
        }

        public void ResetBow() {
            handPicker.ResetBow();
        }

        public void EnableDamage() {
            handPicker.EnableDamage();
        }
    }
}
