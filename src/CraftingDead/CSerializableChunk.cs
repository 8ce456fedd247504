using System;
using System.Collections.Generic;
using System.IO;
using SolvoTix;

namespace CraftingDead {

    /// <summary>
    /// Serializačná štruktúra chunku.
    /// </summary>
    [Serializable]
    public struct SBlockInfo
    {
        /// <summary>
        /// The one-letter field names keep JSON output short: type, block direction, texture
        /// direction, X and Z rotation, health.
        /// </summary>
        public EBlockType t;
        public EDirection f, y;
        public ERotation x, z;
        public short h;

        public SBlockInfo(EBlockType pBlockType, EDirection pDirection, EDirection pTextureDir, ERotation pRotationX, ERotation pRotationZ, short pHealth)
        {
            t = pBlockType;
            f = pDirection;
            y = pTextureDir;
            x = pRotationX;
            z = pRotationZ;
            h = pHealth;
        }

        /// <summary>
        /// Health is not included in the text.
        /// </summary>
        public override string ToString()
        {
            return CStringBuilder.Instance.ToString("Type: ", t, ", Block direction: ", f, ", Texture direction: ", y, ", X rotation: ", x, ", Y rotation: ", z);
        }
    }

    /// <summary>
    /// Štruktúra zmien.
    /// </summary>
    [Serializable]
    public class CSerializedChunk : JsonSerializableBase {

        #region Variables

        public List<CPosition3> k;
        public List<SBlockInfo> v;
        // True if chunk contains at least one NPC
        public bool p;

        /// <summary>
        /// Bytes per block record: 6 for position, 3 for enums, then 2 each for X rotation, Z
        /// rotation and health, giving 15.
        /// </summary>
        private const int BLOCK_SIZE = 15;

        private CBlock[][][] blocks;
        private CChunk chunk;
        private byte[] data;
        #endregion Variables

        #region Functions

        /// <summary>
        /// Konštruktor pre Json.
        /// </summary>
        private CSerializedChunk() { }

        /// <summary>
        /// Konštruktor pre binárky.
        /// </summary>
        /// <param name="pChunk">Chunk, ktorý sa má ukladať do binárnych súborov.</param>
        /// <param name="pBlocks">Bloky daného chunku.</param>
        /// <param name="pBinnary">Idikácia o tom že sa má vytvoriť samotný súbor alebo len vnútorné premenné. True = Binnary.</param>
        public CSerializedChunk(CChunk pChunk, CBlock[][][] pBlocks, bool pBinnary) {
            chunk = pChunk;
            blocks = pBlocks;

            binnary = pBinnary;
            if (pBinnary) {
                // A 10x10x10 chunk holds 1000 blocks, at 15 bytes each that is 15000, plus 1 for
                // the NPC flag byte.
                data = new byte[15001];
            }
            else {
                k = new List<CPosition3>(1000);
                v = new List<SBlockInfo>(1000);
            }
        }

        /// <summary>
        /// Načítanie daného chunk-u.
        /// </summary>
        /// <param name="pFilePath">Cesta k súboru.</param>
        /// <param name="pBinnary">Určuje, či sa čítajú informácie z json-u alebo z binárky. True = Binnary.</param>
        /// <returns></returns>
        public static CSerializedChunk Load(string pFilePath, bool pBinnary) {
            if (pBinnary) {
                return LoadBinnary(pFilePath);
            }
            else {
                return LoadFromJson<CSerializedChunk>(pFilePath);
            }
        }

        /// <summary>
        /// Načítanie chunk-u z binárky.
        /// </summary>
        /// <param name="pFilePath">Cesta k súboru.</param>
        /// <returns></returns>
        private static CSerializedChunk LoadBinnary(string pFilePath) {
            try {
                var serializedChunk = new CSerializedChunk();

                // Prečítanie všetkých bytov zo súboru
                var data = File.ReadAllBytes(pFilePath);

                // extra == 1 if we have NPC data
                var extra = data.Length % BLOCK_SIZE;
                // A remainder of 1 means a trailing NPC flag byte. For example, 31 bytes gives 2
                // blocks and a flag.
                var blockCount = extra != 1 ? data.Length / BLOCK_SIZE : (data.Length - 1) / BLOCK_SIZE;

                serializedChunk.k = new List<CPosition3>(blockCount);
                serializedChunk.v = new List<SBlockInfo>(blockCount);
               
                // Prechod celým data
                int index = 0;
                for (int i = 0; i < blockCount; i++) {
                    // Rekonstrukcia polohy bloku
                    serializedChunk.k.Add(new CPosition3() {
                        x = data[index] | data[index + 1] << 8,
                        y = data[index + 2] | data[index + 3] << 8,
                        z = data[index + 4] | data[index + 5] << 8
                    });

                    // Rekonštrucka informácii o bloku (enumy, rotácie a health)
                    serializedChunk.v.Add(new SBlockInfo() {
                        t = (EBlockType)data[index + 6],
                        f = (EDirection)data[index + 7],
                        y = (EDirection)data[index + 8],
                        x = (ERotation)(data[index + 9] | data[index + 10] << 8),
                        z = (ERotation)(data[index + 11] | data[index + 12] << 8),
                        h = BitConverter.ToInt16(data, index + 13)
                    });
                    index += BLOCK_SIZE;
                }

                // If there is a byte to be read after the block data,
                // This is a boolean flag indicating NPCs in chunk
                if (extra == 1) {
                    serializedChunk.p = data[index] == 1;
                }

                return serializedChunk;
            }
            catch (Exception ex) {
                CDebug.LogError(ex.Message);
                // The error is logged, then rethrown for the caller to handle.
                throw;
            }
        }

        /// <summary>
        /// Ukladanie daného chunk-u.
        /// </summary>
        /// <param name="pFilePath">Cesta k súboru.</param>
        public override void Save(string pFilePath) {
            if (binnary) {
                SaveBinnary(pFilePath);
            }
            else {
                SaveJson(pFilePath);
            }
        }

        /// <summary>
        /// Uloženie daného chunk-u do binárky.
        /// </summary>
        /// <param name="pFilePath">Cesta k súboru.</param>
        private void SaveBinnary(string pFilePath) {
            // Prechod celého chunk-u a zapisovanie si daného bloku do binárky
            int index = 0;

            using (var writer = new BinaryWriter(new FileStream(pFilePath, FileMode.Create))) {
                CPosition3 pos = CPosition3.zero;
                // The walk order is x, then y, then z. Empty blocks are skipped, so each record
                // carries its own position.
                for (pos.x = 0; pos.x < CChunk.SIZE; pos.x++) {
                    for (pos.y = 0; pos.y < CChunk.SIZE; pos.y++) {
                        for (pos.z = 0; pos.z < CChunk.SIZE; pos.z++) {
#region Blocks
                            var tempBlock = blocks[pos.x][pos.y][pos.z];

                            // Ak je blok(teda jeho ID) rovné nule, tak sa o ňom nic nehovorí a pokračuje sa ďalej, pretože null block sa nemusí nikam ukladať.
                            if (tempBlock.type == EBlockType.None) continue;

                            // Ukladanie informácií pre daný blok.
                            // Do tohoto kusu kódu bolo ľahko implementované, že podporuje do 655,36 metra, čo je dostatočne veľa pre tento príklad.

                            // Position
                            data[index] = (byte)tempBlock.x;
                            // Coordinates keep only the low 16 bits, little-endian, so values up
                            // to 65535 round-trip.
                            data[index + 1] = (byte)(((uint)tempBlock.x >> 8) & 0x00FF);
                            data[index + 2] = (byte)tempBlock.y;
                            data[index + 3] = (byte)(((uint)tempBlock.y >> 8) & 0x00FF);
                            data[index + 4] = (byte)tempBlock.z;
                            data[index + 5] = (byte)(((uint)tempBlock.z >> 8) & 0x00FF);

                            // Enums
                            data[index + 6] = (byte)tempBlock.type;
                            data[index + 7] = (byte)tempBlock.directions.blockDirection;
                            data[index + 8] = (byte)tempBlock.directions.textureDirection;

                            // Rotation and Health
                            Int16 shortValue = (short)tempBlock.directions.blockRotationX;
                            data[index + 9] = (byte)shortValue;
                            data[index + 10] = (byte)(((uint)shortValue >> 8) & 0x00FF);

                            shortValue = (short)tempBlock.directions.blockRotationZ;
                            data[index + 11] = (byte)shortValue;
                            data[index + 12] = (byte)(((uint)shortValue >> 8) & 0x00FF);

                            shortValue = tempBlock.health;
                            data[index + 13] = (byte)shortValue;
                            data[index + 14] = (byte)(((uint)shortValue >> 8) & 0x00FF);

                            index += BLOCK_SIZE;
#endregion
                        }
                    }
                }

                // The NPC flag byte is always written, even for an empty chunk, which makes the
                // length fit 15*n+1.
                data[index++] = p ? (byte)1 : (byte)0;

                // Zapis do binárneho súboru
                writer.Write(data, 0, index);
            }

            // Chunk je uložený, zmeníme status.
            chunk.saveState = CChunk.SaveState.Saved;
        }

        /// <summary>
        /// Uloženie daného chunk-u do json-u.
        /// </summary>
        /// <param name="pFilePath">Cesta k súboru.</param>
        private void SaveJson(string pFilePath) {
            // Vyčistenie starých dát
            k.Clear();
            // Lists are cleared so that saving the same object again does not duplicate entries.
            v.Clear();

            // Ak je počet blockov vačší ako nula, tak prechod celého chunku a sukladanie si daného bloku do serializovaného chunku.
            if (chunk.currentBlocks.Count > 0) {
                CPosition3 pos = CPosition3.zero;
                for (pos.x = 0; pos.x < CChunk.SIZE; pos.x++) {
                    for (pos.y = 0; pos.y < CChunk.SIZE; pos.y++) {
                        for (pos.z = 0; pos.z < CChunk.SIZE; pos.z++) {
#region Blocks
                            CBlock tempBlock = blocks[pos.x][pos.y][pos.z];

                            // Ak je blok rovný null, tak sa o ňom nebude nič hovoriť
                            if (tempBlock.type == EBlockType.None) continue;

                            // Táto informácia sa uloží v rovnakom poradí ako vo funkcií, nightmareJob inak sa totalne rozhadzu
                            k.Add(pos);
                            v.Add(tempBlock.blockInfo);
#endregion 
                        }
                    }
                }
            }

            SaveToJson(pFilePath);

            // Chunk je uložený, zmeníme status.
            chunk.saveState = CChunk.SaveState.Saved;
        }
        #endregion Functions
    }
}
