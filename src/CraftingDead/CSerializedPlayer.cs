/*
 * Holds a player's saved state for JSON: position, body rotation, camera rotation, health, armor,
 * inventory and bottom bar. Vector and quaternion values are kept as separate float fields, and
 * properties rebuild them. The inventory is split into a list of EBlockType keys and a list of
 * SInventoryItem values. Init creates both lists empty, sizes the bottom bar array to
 * CConfigPlayer.C_BOTTOM_BAR_ITEM_COUNT, and returns the instance. Load and Save go through the
 * base JSON helpers.
 */
using System;
using System.Collections.Generic;
using SolvoTix;
using UnityEngine;

namespace CraftingDead {

    /// <summary>
    /// Serializovateľná štruktúra hráča.
    /// </summary>
    [Serializable]
    public class CSerializedPlayer : JsonSerializableBase {

        #region Variables

        public Vector3 position {
            get
            {
                return new Vector3(x, y, z);
            }

            set
            {
                x = value.x;
                y = value.y;
                z = value.z;
            }
        }

        public Quaternion rotation {
            get
            {
                return new Quaternion(rx, ry, rz, rw);
            }

            set
            {
                rx = value.x;
                ry = value.y;
                rz = value.z;
                rw = value.w;
            }
        }

        /// <summary>
        /// Camera rotation is kept apart from body rotation, in its own crx, cry, crz and crw
        /// fields.
        /// </summary>
        public Quaternion cameraRotation {
            get
            {
                return new Quaternion(crx, cry, crz, crw);
            }

            set
            {
                crx = value.x;
                cry = value.y;
                crz = value.z;
                crw = value.w;
            }
        }

        /// <summary>
        /// These floats are the stored values behind the position, rotation and camera rotation
        /// properties.
        /// </summary>
        public float x, y, z;
        public float rx, ry, rz, rw;
        public float crx, cry, crz, crw;
        public short health;
        public short armor;
        public List<EBlockType> inventoryItemsKeys;
        public List<SInventoryItem> inventoryItemsValues;
        public EBlockType[] bottomBarItems;
        public int bottomBarItemSelected;

        #endregion Variables

        #region Functions

        public CSerializedPlayer Init() {
            inventoryItemsKeys = new List<EBlockType>();
            inventoryItemsValues = new List<SInventoryItem>();
            // Every slot starts at the default EBlockType value until it is filled.
            bottomBarItems = new EBlockType[CConfigPlayer.C_BOTTOM_BAR_ITEM_COUNT];
            return this;
        }

        /// <summary>
        /// Načítanie dát z json-u.
        /// </summary>
        /// <param name="pFilePath">Cesta k súboru.</param>
        /// <returns></returns>
        public static CSerializedPlayer Load(string pFilePath) {
            // Reads the whole player record from the JSON file at pFilePath.
            return LoadFromJson<CSerializedPlayer>(pFilePath);
        }

        /// <summary>
        /// Uloženie dát do json-u.
        /// </summary>
        /// <param name="pFilePath">Cesta k súboru.</param>
        public override void Save(string pFilePath) {
            SaveToJson(pFilePath);
        }

        #endregion Functions
    }
}
