/*
 * Holds the chests of a world as a JSON-serializable list and converts them to the forms the game
 * uses. Init must run after construction, because both conversion methods index chests directly
 * and a null list would throw. Each CSerializedChest keeps its position as three float fields,
 * which the position property packs into and out of a Vector3. GetChestsPositions casts each
 * position to CPosition3, and GetChestObjects builds one CObjectChest per entry from its position
 * and items.
 */
using System.Collections.Generic;
using System;
using SolvoTix;
using UnityEngine;

namespace CraftingDead {

    /// <summary>
    /// Serializovatefná struktúra truc
    /// </summary>
    [Serializable]
    public class CSerializedChests : JsonSerializableBase {

        #region Variables

        /// <summary>
        /// Zoznam serializovateľných trúc.
        /// </summary>
        public List<CSerializedChest> chests;

        #endregion Variables

        #region Functions

        /// <summary>
        /// Inicializácia.
        /// </summary>
        /// <returns></returns>
        public CSerializedChests Init() {
            chests = new List<CSerializedChest>();
            // Returns the same instance so that creating and initializing can be chained.
            return this;
        }

        public List<CPosition3> GetChestsPositions()
        {
            var chestsPositions = new List<CPosition3>();

            for (int i = 0; i < chests.Count; i++)
            {
                // Output order matches the chests list, so index i in the result refers to
                // chests[i].
                chestsPositions.Add((CPosition3)chests[i].position);
            }
            return chestsPositions;
        }

        public List<CObjectChest> GetChestObjects()
        {
            var chestObjects = new List<CObjectChest>();
            for (int i = 0; i < chests.Count; i++)
            {
                var chest = chests[i];

                CObjectChest objChest = new CObjectChest(chest.position);
                // Copies the items reference from the serialized entry into the new chest object.
                objChest.items = chests[i].items;
                chestObjects.Add(objChest);
            }

            return chestObjects;
        }

        /// <summary>
        /// Uloží súbory trucí do json-u.
        /// </summary>
        /// <param name="pFilePath">Cesta k súboru.</param>
        public override void Save(string pFilePath) {
            SaveToJson(pFilePath);
        }

        #endregion Functions
    }

    /// <summary>
    /// Serializovateľná truhla.
    /// </summary>
    [Serializable]
    public struct CSerializedChest {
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

        public List<ChestItem> items;
        /// <summary>
        /// These fields hold the stored coordinates; the position property above only reads and
        /// writes them.
        /// </summary>
        public float x, y, z;
    }
}
