/*
 * Stores every NPC of a world as a JSON-serializable list for saving and loading. SerializedNPCs
 * wraps the list: Init creates it empty, Load reads a file through LoadFromJson, and Save writes
 * through SaveToJson. Each CSerializedNPC keeps its type, health, armor, moving state and climb
 * flag. Its position, rotation and velocity are split into separate float fields and rebuilt as
 * Vector3 and Quaternion values by properties.
 */
using System.Collections.Generic;
using System;
using SolvoTix;
using UnityEngine;

namespace CraftingDead {

    /// <summary>
    /// Serializovateľná reprezentácia všetkých NPC
    /// </summary>
    [Serializable]
    public class SerializedNPCs : JsonSerializableBase {
        public List<CSerializedNPC> npcs;

        /// <summary>
        /// Returns this so that construction and list creation fit in one expression.
        /// </summary>
        public SerializedNPCs Init() {
            npcs = new List<CSerializedNPC>();
            return this;
        }

        /// <summary>
        /// Načítame dáta z json-u
        /// </summary>
        /// <param name="pFilePath">Cesta k súboru</param>
        /// <returns></returns>
        public static SerializedNPCs Load(string pFilePath) {
            return LoadFromJson<SerializedNPCs>(pFilePath);
        }

        /// <summary>
        /// Uloží daný zoznam do json-u.
        /// </summary>
        /// <param name="pFilePath">Cesta k súboru.</param>
        public override void Save(string pFilePath) {
            SaveToJson(pFilePath);
        }

    }

    /// <summary>
    /// Serializovateľná reprezentácia NPC.
    /// </summary>
    [Serializable]
    public struct CSerializedNPC {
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

        /// <summary>
        /// Components are stored as rx, ry, rz, rw in x, y, z, w order and rebuilt in the same
        /// order without normalizing.
        /// </summary>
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

        public Vector3 velocity {
            get
            {
                return new Vector3(vx, vy, vz);
            }

            set
            {
                vx = value.x;
                vy = value.y;
                vz = value.z;
            }
        }

        public ENpcType type;
        public short health;
        public short armor;
        public EMovingState state;
        /// <summary>
        /// The float fields are the stored data; the position, rotation and velocity properties are
        /// views over them.
        /// </summary>
        public float x, y, z;
        public float rx, ry, rz, rw;
        public float vx, vy, vz;
        public bool climb;
    }
}
