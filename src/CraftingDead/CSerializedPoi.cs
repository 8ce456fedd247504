/*
 * Stores a point-of-interest structure as parallel arrays: block positions in _k and block info in
 * _v. It is saved either as JSON or as packed binary, and loaded from Unity Resources. The public
 * constructor gathers blocks from several chunk dictionaries, offsets each local key by its chunk
 * position, skips empty blocks and those whose global y is 0, and tracks a bounding box. Entries 0
 * and 1 of both arrays are not blocks: they hold the minimum and maximum corners, each paired with
 * a default SBlockInfo. Save writes the fields of each record in the same order in which the
 * binary Load reads them back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SolvoTix;
using UnityEngine;

namespace CraftingDead {

    /// <summary>
    /// Serializovateľná reprezentácia POI-čka.
    /// </summary>
    [Serializable]
    public class CSerializedPoi : JsonSerializableBase {

        #region Variables

        /// <summary>
        /// _k[i] is the position of the block described by _v[i]; indices 0 and 1 hold the bounds.
        /// </summary>
        public CPosition3[] _k;
        public SBlockInfo[] _v;

        /// <summary>
        /// Binary record length: three 4-byte ints, three single bytes, then three 2-byte shorts.
        /// </summary>
        private const int BLOCK_SIZE = 21;

        #endregion Variables

        #region Functions

        /// <summary>
        /// Used by Load and chained by the public constructor; it defaults the binnary flag to
        /// true.
        /// </summary>
        private CSerializedPoi() {
            binnary = true;
        }

        /// <summary>
        /// pBlocks and pChunkPos run in parallel: dictionary i is offset by pChunkPos[i], so
        /// pChunkPos needs at least as many entries as pBlocks.
        /// </summary>
        public CSerializedPoi(List<Dictionary<CPosition3, CBlock>> pBlocks, List<CPosition3> pChunkPos) : this() {
            List<CPosition3> tPositions = new List<CPosition3>();
            List<SBlockInfo> tBlocksInfoTemp = new List<SBlockInfo>();

            // If no block passes the filter, these start values are kept and the stored minimum
            // corner ends up larger than the maximum.
            int tMaxX = int.MinValue, tMaxY = int.MinValue, tMaxZ = int.MinValue;
            int tMinX = int.MaxValue, tMinY = int.MaxValue, tMinZ = int.MaxValue;

            for (int i = 0; i < pBlocks.Count; i++) {
                var currDictionary = pBlocks[i];
                CPosition3 currChunkPos = pChunkPos[i];

                foreach (var pairPosBlock in currDictionary) {
                    CPosition3 tGlobalPosition = pairPosBlock.Value.globalPosition;

                    if (tGlobalPosition.y == 0 || pairPosBlock.Value.type == EBlockType.None) {
                        continue;
                    }

                    // For example, key (2, 5, 3) in a chunk at (16, 0, 32) gives (18, 5, 35).
                    CPosition3 position = pairPosBlock.Key + currChunkPos;
                    if (tMaxX < position.x) tMaxX = position.x;
                    if (tMaxY < position.y) tMaxY = position.y;
                    if (tMaxZ < position.z) tMaxZ = position.z;
                    if (tMinX > position.x) tMinX = position.x;
                    if (tMinY > position.y) tMinY = position.y;
                    if (tMinZ > position.z) tMinZ = position.z;

                    tPositions.Add(position);
                    tBlocksInfoTemp.Add(pairPosBlock.Value.blockInfo);
                }
            }

            // Inserted after the scan so the bounds cover every kept block; inserting at 0 and
            // then at 1 shifts all block entries up by two.
            tPositions.Insert(0, new CPosition3(tMinX, tMinY, tMinZ));
            tBlocksInfoTemp.Insert(0, new SBlockInfo());

            tPositions.Insert(1, new CPosition3(tMaxX, tMaxY, tMaxZ));
            tBlocksInfoTemp.Insert(1, new SBlockInfo());

            _k = tPositions.ToArray();
            _v = tBlocksInfoTemp.ToArray();
        }

        public static CSerializedPoi Load(string pFilePath, bool pBinnary) {
            // Resources.Load takes a path relative to a Resources folder and returns null when no
            // asset is found there.
            TextAsset poiObj = Resources.Load<TextAsset>(pFilePath);
            if (pBinnary) {
                byte[] data = poiObj.bytes;
                // Integer division drops trailing bytes that do not fill a whole record; for
                // example, 424 bytes gives 20 records.
                int tBlockCount = data.Length / BLOCK_SIZE;

                var tSerializedPoi = new CSerializedPoi();
                tSerializedPoi._k = new CPosition3[tBlockCount];
                tSerializedPoi._v = new SBlockInfo[tBlockCount];
                tSerializedPoi.binnary = true;

                // Prechod celým data
                int index = 0;
                for (int i = 0; i < tBlockCount; i++) {
                    tSerializedPoi._k[i] = new CPosition3() {
                        x = BitConverter.ToInt32(data, index),
                        y = BitConverter.ToInt32(data, index + 4),
                        z = BitConverter.ToInt32(data, index + 8)
                    };

                    // Layout per record: type at offset 12, direction at 13, texture direction at
                    // 14, X rotation at 15 and 16, Z rotation at 17 and 18 (low byte first), and
                    // health at 19.
                    tSerializedPoi._v[i] = new SBlockInfo() {
                        t = (EBlockType)data[index + 12],
                        f = (EDirection)data[index + 13],
                        y = (EDirection)data[index + 14],
                        x = (ERotation)(data[index + 15] | data[index + 16] << 8),
                        z = (ERotation)(data[index + 17] | data[index + 18] << 8),
                        h = BitConverter.ToInt16(data, index + 19)
                    };

                    
                    index += BLOCK_SIZE;
                }

                return tSerializedPoi;
            }
            else {
                return JsonUtility.FromJson<CSerializedPoi>(poiObj.text);
            }
        }

        public override void Save(string pFilePath) {
            if (binnary) {
                // Writes every entry in array order, including the two bounds entries, so a reload
                // puts them back at indices 0 and 1.
                int tBlockCount = _k.Length;

                // Vytvoríme list bytov miesto pola, aby sme vedeli pridávať dynamicky v priebehu funkcie.
                List<byte> ba = new List<byte>();

                // Prechod celým data
                for (int i = 0; i < tBlockCount; i++) {
                    // Uloženie rekonštruovateľnej poloh bloku
                    var position = _k[i];
                    ba.AddRange(CUtility.IntToByte(position.x));
                    ba.AddRange(CUtility.IntToByte(position.y));
                    ba.AddRange(CUtility.IntToByte(position.z));

                    // Uloženie rekonštruovateľných prvkov (enumy, rotácie a health)
                    SBlockInfo sBlockInfo = _v[i];
                    ba.Add((byte)sBlockInfo.t);
                    ba.Add((byte)sBlockInfo.f);
                    ba.Add((byte)sBlockInfo.y);
                    // Rotations are cast to short to match the two-byte fields Load reads back.
                    ba.AddRange(CUtility.ShortToByte((short)sBlockInfo.x));
                    ba.AddRange(CUtility.ShortToByte((short)sBlockInfo.z));
                    ba.AddRange(CUtility.ShortToByte(sBlockInfo.h));
                }

                // Zapis do binárneho súboru
                File.WriteAllBytes(pFilePath, ba.ToArray());
            }
            else {
                SaveToJson(pFilePath);
            }
        }

        #endregion Functions
    }
}
