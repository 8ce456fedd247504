/*
 * Shifts the UVs of the mesh property's per-instance copy of a weapon mesh to its cell in the
 * texture atlas on Awake, and passes attack and damage-enable calls to the hand picker.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace CraftingDead {
    public class CWeapon : CMonoBehaviour {
        [SerializeField, Tooltip("Pokud je model sdileny pouze s offsetovanim, pak hodit referenci z decka"), CanBeNull]
        MeshFilter meshFilter;
        [SerializeField, Tooltip("Offset v texture AtlasTools")]
        Vector2 offsetUV;

        CHandPicker handPicker;

        void Awake() {
            handPicker = CInGameController.Instance.handPicker;

            if (meshFilter != null) {
                // Offsets are given in eighths of the UV range: (2, 1) becomes (0.25, 0.125).
                offsetUV *= 0.125f;

                Vector2[] meshUV = meshFilter.mesh.uv;
                for (int i = 0, length = meshUV.Length; i < length; i++) {
                    meshUV[i] += offsetUV;
                }
                meshFilter.mesh.uv = meshUV;
            }
        }

        public void Attack() {
            handPicker.Attack();
        }

        public void EnableDamage() {
            handPicker.EnableDamage();
        }
    }
}
