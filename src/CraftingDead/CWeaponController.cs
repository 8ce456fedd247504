/*
 * Keeps one weapon GameObject active out of an array, chosen through a fixed table that maps the
 * held weapon type's material to an index, and exposes that weapon's Animator. actualIndex stays
 * -1 until the first switch, and until then GetAnimator returns null.
 */
using System.Collections.Generic;
using SolvoTix;
using UnityEngine;

namespace CraftingDead {
    public class CWeaponController : CMonoBehaviour {
        [SerializeField, Tooltip("Povinne. Zbrane daneho typu")]
        GameObject[] weapons;

        readonly Dictionary<EWeaponMaterial, int> indexTable = new Dictionary<EWeaponMaterial, int> {
            { EWeaponMaterial.Wooden, 0 },
            { EWeaponMaterial.Stone, 1 },
            { EWeaponMaterial.Iron, 2 },
            { EWeaponMaterial.Diamond, 3 }
        };

        int actualIndex = -1;

        void Awake() {
            CAssert.AutoCheck(this, EObjectsToCheck.All, EPublicFieldsSettings.All);
        }

        public Animator GetAnimator() {
            if (actualIndex != -1) {
                return weapons[actualIndex].GetComponent<Animator>();
            }

            return null;
        }

        public void SwitchType(EBlockType pWeaponType) {
            EWeaponMaterial weaponMaterial = CConfigBlocks.GetWeaponMaterial(pWeaponType);
            int index;

            // A material missing from the table leaves index at 0, which selects the first weapon.
            indexTable.TryGetValue(weaponMaterial, out index);

            if (actualIndex != index) {
                if (actualIndex != -1) {
                    weapons[actualIndex].SetActive(false);
                }

                weapons[index].SetActive(true);
                actualIndex = index;
            }

            // Bow weapons get their material UVs applied on every call, even when the active
            // weapon stays the same; the SetActive call above always runs first.
            if (CConfigWeapons.IsWeaponType(pWeaponType, EWeaponType.Bow)) {
                weapons[index].GetComponent<CWeapon2>().Init(weaponMaterial);
            }
        }
    }
}
