using System.Collections.Generic;
using SolvoTix;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CraftingDead {
  /// <summary>
  /// Trida se sadou pomocnych metodek
  /// </summary>
  public static class CUtility {
    /// <summary>Rotace o 90</summary>
    public static readonly Vector3 rotateYPlus90 = new Vector3(0, 90, 0);

    /// <summary>Rotace o 180 */
    /// </summary>
    public static readonly Vector3 rotateYPlus180 = new Vector3(0, 180, 0);

    /// <summary>Prazdny RaycastHit</summary>
    public static readonly RaycastHit emptyHit = new RaycastHit();

    /// <summary>
    /// Metoda ktera vrati vysledek parsovani enum
    /// </summary>
    /// <typeparam name="T">parsovany enum</typeparam>
    /// <param name="value">hodota ktera chceme parsovat</param>
    /// <returns>parsovany enum</returns>
    public static T ParseEnum<T>(string value) {
      // Parsing ignores case; an unknown name throws rather than returning a default.
      return (T) System.Enum.Parse(typeof(T), value, true);
    }

    /// <summary>
    /// Metoda rotace 3D bodu, kvateronem
    /// </summary>
    /// <param name="point">Bod</param>
    /// <param name="angles">Uhly rotace</param>
    /// <returns>Otoceny bod</returns>
    public static CPosition3 RotatePoint(CPosition3 point, Vector3 angles) {
      // Multiplication order follows the CPosition3 operator, point times quaternion, unlike
      // RotateVector.
      return point * Quaternion.Euler(angles);
    }

    /// <summary>
    /// Metoda rotace 3D bodu podle pivota, kvateronem
    /// </summary>
    /// <param name="point">Bod</param>
    /// <param name="pivot">Pivot</param>
    /// <param name="angles">Uhly rotace</param>
    /// <returns>Otoceny bod</returns>
    public static CPosition3 RotatePointAroundPivot(CPosition3 point, CPosition3 pivot, Vector3 angles) {
      // Rotation about a pivot: shift so the pivot is the origin, rotate, shift back.
      CPosition3 dir = point - pivot;
      dir = dir * Quaternion.Euler(angles);
      point = dir + pivot;
      return point;
    }

    /// <summary>
    /// Metoda rotace 3D vektoru, kvateronem
    /// </summary>
    /// <param name="vector">Bod</param>
    /// <param name="angles">Uhly rotace</param>
    /// <returns>Otoceny bod</returns>
    public static Vector3 RotateVector(Vector3 vector, Vector3 angles) {
      return Quaternion.Euler(angles) * vector;
    }

    /// <summary>
    /// Metoda rotace 3D vektoru podle zadaneho pivota, kvateronem
    /// </summary>
    /// <param name="point">Bod</param>
    /// <param name="pivot">Pivot</param>
    /// <param name="angles">Uhly rotace</param>
    /// <returns>Otoceny bod</returns>
    public static Vector3 RotateVectorAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles) {
      Vector3 dir = point - pivot;
      dir = Quaternion.Euler(angles) * dir;
      point = dir + pivot;
      return point;
    }

    /// <summary>
    /// Metoda pro rotaci s predvypocitanymi uhly - overena pre aplikovani na vertecy v bloku
    /// </summary>
    /// <param name="pPos">Pozice</param>
    /// <param name="pDirectionInfo">Informace o směru</param>
    /// <returns>Otočený bod v prostoru</returns>
    public static CPosition3 Rotate2(CPosition3 pPos, SDirectionInfo pDirectionInfo) {
      // The block direction is first turned by the texture direction, then mapped to a yaw of 0,
      // 90, 180 or 270 degrees.
      switch (RotateEDirection(pDirectionInfo.blockDirection, pDirectionInfo.textureDirection)) {
        case EDirection.Right: {
          // X and Z rotations are cast to int, so any fractional degrees are dropped.
          return (CPosition3) (Quaternion.Euler(new Vector3((int) pDirectionInfo.blockRotationX, 90f, (int) pDirectionInfo.blockRotationZ)) * pPos.ToVector3());
        }
        case EDirection.Back: {
          return (CPosition3) (Quaternion.Euler(new Vector3((int) pDirectionInfo.blockRotationX, 180f, (int) pDirectionInfo.blockRotationZ)) * pPos.ToVector3());
        }
        case EDirection.Left: {
          return (CPosition3) (Quaternion.Euler(new Vector3((int) pDirectionInfo.blockRotationX, 270f, (int) pDirectionInfo.blockRotationZ)) * pPos.ToVector3());
        }
        default: {
          // With no tilt and facing Front the point comes back untouched, skipping the quaternion
          // maths.
          if (pDirectionInfo.blockRotationX == 0 && pDirectionInfo.blockRotationZ == 0) {
            return pPos;
          }
          return (CPosition3) (Quaternion.Euler(new Vector3((int) pDirectionInfo.blockRotationX, 0f, (int) pDirectionInfo.blockRotationZ)) * pPos.ToVector3());
        }
      }
    }

    /// <summary>
    /// Metoda pro rotaci s predvypocitanymi uhly - overena pre aplikovani na vertecy v bloku
    /// </summary>
    /// <param name="pVec">Pozice</param>
    /// <param name="pDirectionInfo">Informace o směru</param>
    /// <returns>Otočený bod v prostoru</returns>
    public static Vector3 Rotate(Vector3 pVec, SDirectionInfo pDirectionInfo) {
      // Unlike Rotate2, this uses blockDirection alone and ignores textureDirection.
      switch (pDirectionInfo.blockDirection) {
        case EDirection.Right: {
          return (Quaternion.Euler(new Vector3((int) pDirectionInfo.blockRotationX, 90, (int) pDirectionInfo.blockRotationZ)) * pVec);
        }
        case EDirection.Back: {
          return (Quaternion.Euler(new Vector3((int) pDirectionInfo.blockRotationX, 180, (int) pDirectionInfo.blockRotationZ)) * pVec);
        }
        case EDirection.Left: {
          return (Quaternion.Euler(new Vector3((int) pDirectionInfo.blockRotationX, 270, (int) pDirectionInfo.blockRotationZ)) * pVec);
        }
        default: {
          if (pDirectionInfo.blockRotationX == 0 && pDirectionInfo.blockRotationZ == 0) {
            return pVec;
          }
          return (Quaternion.Euler(new Vector3((int) pDirectionInfo.blockRotationX, 0, (int) pDirectionInfo.blockRotationZ)) * pVec);
        }
      }
    }

    /// <summary>
    /// Metoda pro rotaci s offsetem, s předvypocitanymi uhly - overena pre aplikovani na vertecy v bloku
    /// </summary>
    /// <param name="offSet">Offset</param>
    /// <param name="x">Souřadnice X</param>
    /// <param name="y">Souřadnice Y</param>
    /// <param name="z">Souřadnice Z</param>
    /// <param name="pDirectionInfo">Informace o směru</param>
    /// <returns>Rotovaný vektor</returns>
    public static Vector3 RotateWithOffset(Vector3 offSet, float x, float y, float z, SDirectionInfo pDirectionInfo) {
      // The offset is added after rotating, so it is never turned itself.
      switch (pDirectionInfo.blockDirection) {
        case EDirection.Right: {
          Vector3 vector = Quaternion.Euler(new Vector3((int) pDirectionInfo.blockRotationX, 90f, (int) pDirectionInfo.blockRotationZ)) * new Vector3(x, y, z);
          vector.x += offSet.x;
          vector.y += offSet.y;
          vector.z += offSet.z;
          return vector;
        }
        case EDirection.Left: {
          Vector3 vector = Quaternion.Euler(new Vector3((int) pDirectionInfo.blockRotationX, 270f, (int) pDirectionInfo.blockRotationZ)) * new Vector3(x, y, z);
          vector.x += offSet.x;
          vector.y += offSet.y;
          vector.z += offSet.z;
          return vector;
        }
        case EDirection.Back: {
          Vector3 vector = Quaternion.Euler(new Vector3((int) pDirectionInfo.blockRotationX, 180f, (int) pDirectionInfo.blockRotationZ)) * new Vector3(x, y, z);
          vector.x += offSet.x;
          vector.y += offSet.y;
          vector.z += offSet.z;
          return vector;
        }
        default: {
          if (pDirectionInfo.blockRotationX == 0 && pDirectionInfo.blockRotationZ == 0) {
            return new Vector3(x + offSet.x, y + offSet.y, z + offSet.z);
          }
          Vector3 vector = Quaternion.Euler(new Vector3((int) pDirectionInfo.blockRotationX, 0f, (int) pDirectionInfo.blockRotationZ)) * new Vector3(x, y, z);
          vector.x += offSet.x;
          vector.y += offSet.y;
          vector.z += offSet.z;
          return vector;
        }
      }
    }

    /// <summary>
    /// Metoda pro rotaci z x,y,z, která vrați rotovaný vektor
    /// </summary>
    /// <param name="x">Souřadnice X</param>
    /// <param name="y">Souřadnice Y</param>
    /// <param name="z">Souřadnice Z</param>
    /// <param name="pDirectionInfo">Reference na informace o rotaci</param>
    /// <returns>Rotovaný vector</returns>
    public static Vector3 Rotate(float x, float y, float z, ref SDirectionInfo pDirectionInfo) {
      // Same as the Vector3 overload; the info is passed by ref only to avoid copying the struct.
      switch (pDirectionInfo.blockDirection) {
        case EDirection.Right: {
          return Quaternion.Euler(new Vector3((int) pDirectionInfo.blockRotationX, 90, (int) pDirectionInfo.blockRotationZ)) * new Vector3(x, y, z);
        }
        case EDirection.Back: {
          return Quaternion.Euler(new Vector3((int) pDirectionInfo.blockRotationX, 180, (int) pDirectionInfo.blockRotationZ)) * new Vector3(x, y, z);
        }
        case EDirection.Left: {
          return Quaternion.Euler(new Vector3((int) pDirectionInfo.blockRotationX, 270, (int) pDirectionInfo.blockRotationZ)) * new Vector3(x, y, z);
        }
        default: {
          if (pDirectionInfo.blockRotationX == 0 && pDirectionInfo.blockRotationZ == 0) {
            return new Vector3(x, y, z);
          }
          return Quaternion.Euler(new Vector3((int) pDirectionInfo.blockRotationX, 0, (int) pDirectionInfo.blockRotationZ)) * new Vector3(x, y, z);
        }
      }
    }

    /// <summary>
    /// Vrati posun pozice bloku podle jeho smeru
    /// </summary>
    /// <param name="pSizeVector">Vector velikosti bloku</param>
    /// <param name="pDirectionInfo">Informace o rotaci bloku</param>
    /// <returns>Rotovaný vector</returns>
    public static Vector3 InversePosition(Vector3 pSizeVector, SDirectionInfo pDirectionInfo) {
      // Only Back and Right get a shift, the rotated size vector; Front, Left and all other values
      // return zero.
      switch (pDirectionInfo.blockDirection) {
        case EDirection.Back:
        case EDirection.Right: {
          return Rotate(pSizeVector, pDirectionInfo);
        }
        default: {
          return CVector3.zero;
        }
      }
    }

    /// <summary>
    /// Otoci smer o zadany uhel
    /// </summary>
    /// <param name="pDirection">Smer</param>
    /// <param name="pAngle">Uhel rotace</param>
    /// <returns>Rotovaný smer</returns>
    public static EDirection RotateEDirection(EDirection pDirection, ERotation pAngle) {
      // Each R90 step maps Front to Left to Back to Right to Front; R180 applies two steps, R270
      // three.
      switch (pAngle) {
        case ERotation.R90: {
          switch (pDirection) {
            case EDirection.Front: {
              return EDirection.Left;
            }
            case EDirection.Left: {
              return EDirection.Back;
            }
            case EDirection.Back: {
              return EDirection.Right;
            }
            case EDirection.Right: {
              return EDirection.Front;
            }
          }
          break;
        }
        case ERotation.R180: {
          switch (pDirection) {
            case EDirection.Front: {
              return EDirection.Back;
            }
            case EDirection.Left: {
              return EDirection.Right;
            }
            case EDirection.Back: {
              return EDirection.Front;
            }
            case EDirection.Right: {
              return EDirection.Left;
            }
          }
          break;
        }
        case ERotation.R270: {
          switch (pDirection) {
            case EDirection.Front: {
              return EDirection.Right;
            }
            case EDirection.Left: {
              return EDirection.Front;
            }
            case EDirection.Back: {
              return EDirection.Left;
            }
            case EDirection.Right: {
              return EDirection.Back;
            }
          }
          break;
        }
      }
      // An angle outside R90, R180 and R270, or a direction outside the four sides, comes back
      // unchanged.
      return pDirection;
    }

    /// <summary>
    /// Method used to rotate direction enum
    /// </summary>
    /// <param name="pDirection">Smer</param>
    /// <param name="pAngle">Smer udavajici uhel rotace</param>
    /// <returns>Rotovaný enum</returns>
    public static EDirection RotateEDirection(EDirection pDirection, EDirection pAngle) {
      // The angle is given as a direction: Front is no turn, Left one 90 step, Back two, Right
      // three, matching the ERotation overload.
      switch (pAngle) {
        case EDirection.Front: {
          return pDirection;
        }
        case EDirection.Left: {
          switch (pDirection) {
            case EDirection.Front: {
              return EDirection.Left;
            }
            case EDirection.Left: {
              return EDirection.Back;
            }
            case EDirection.Back: {
              return EDirection.Right;
            }
            case EDirection.Right: {
              return EDirection.Front;
            }
          }
          break;
        }
        case EDirection.Back: {
          switch (pDirection) {
            case EDirection.Front: {
              return EDirection.Back;
            }
            case EDirection.Left: {
              return EDirection.Right;
            }
            case EDirection.Back: {
              return EDirection.Front;
            }
            case EDirection.Right: {
              return EDirection.Left;
            }
          }
          break;
        }
        case EDirection.Right: {
          switch (pDirection) {
            case EDirection.Front: {
              return EDirection.Right;
            }
            case EDirection.Left: {
              return EDirection.Front;
            }
            case EDirection.Back: {
              return EDirection.Left;
            }
            case EDirection.Right: {
              return EDirection.Back;
            }
          }
          break;
        }
      }
      return pDirection;
    }

    /// <summary>
    /// Vrátí informace o poškozeném objektu z kolize
    /// </summary>
    /// <param name="pColision">Referenec na kolizi</param>
    /// <param name="pWorld">Reference na svet</param>
    /// <param name="pEnableWarning">Pokud nastaveno, hodi chybu, pokud je více kontaktu</param>
    /// <returns></returns>
    public static DamagedObjectInfo GetDamagedObjectInfo(ref Collision pColision, CWorld pWorld, bool pEnableWarning = true) {
      // Only the first contact is used; with several contacts a warning is logged unless
      // pEnableWarning is false.
      if (pColision.contacts.Length > 1 && pEnableWarning) {
        CDebug.LogWarning("Collision has " + pColision.contacts.Length + " contacts, but only first one is used", pColision.gameObject);
      }
      // A collision with no contacts throws here.
      ContactPoint contact = pColision.contacts[0];
      return GetDamagedObjectInfo(contact.point, contact.normal, pColision.gameObject, pWorld);
    }

    /// <summary>
    /// Vrátí informace o poškozeném objektu z raycast hit
    /// </summary>
    /// <param name="pHit">Referenec na hit</param>
    /// <param name="pWorld">Reference na svet</param>
    /// <returns>Informace o poškozeném objektu</returns>
    public static DamagedObjectInfo GetDamagedObjectInfo(RaycastHit pHit, CWorld pWorld) {
      // pHit.transform must be set, so an empty hit such as emptyHit throws here.
      return GetDamagedObjectInfo(pHit.point, pHit.normal, pHit.transform.gameObject, pWorld);
    }

    /// <summary>
    /// Vrátí informace o poškozeném objektu z raycast hit
    /// </summary>
    /// <param name="pHit">Referenec na hit</param>
    /// <param name="pWorld">Reference na svet</param>
    /// <returns>Informace o poškozeném objektu</returns>
    public static DamagedObjectInfo GetDamagedObjectInfo(ref RaycastHit pHit, CWorld pWorld) {
      return GetDamagedObjectInfo(pHit.point, pHit.normal, pHit.transform.gameObject, pWorld);
    }

    /// <summary>
    /// Vrátí informace o poškozeném objektu
    /// </summary>
    /// <param name="pPoint">Pozice kolize</param>
    /// <param name="pNormal">Normala kolize</param>
    /// <param name="pGameObject">Game objekt jehož jsme se dotkli</param>
    /// <param name="pWorld">Reference na svet</param>
    /// <returns>Informace o poškozeném objektu (poškozitel, poškozovaný, datahandler)</returns>
    private static DamagedObjectInfo GetDamagedObjectInfo(Vector3 pPoint, Vector3 pNormal, GameObject pGameObject, CWorld pWorld) {
      // Players are checked first, then NPCs, then blocks; the first match wins.
      CPlayerManager player = pGameObject.GetComponent<CPlayerManager>();
      if (player) {
        return new DamagedObjectInfo {
          damageable = player,
          gameObject = player.gameObject,
          damageHandler = player.damageHandler
        };
      }
      CNpcBase npc = pGameObject.GetComponent<CNpcBase>();
      if (npc) {
        return new DamagedObjectInfo {
          damageable = npc,
          gameObject = npc.gameObject,
          damageHandler = npc.damageHandler
        };
      }
      // Steps one twentieth of a unit back along the normal so the point lands inside the hit
      // block, not its neighbour; e.g. x 3.5, normal x 1 gives 3.45, rounded to 3.
      CPosition3 pos = new CPosition3 {
        x = (int) System.Math.Round(pPoint.x - (pNormal.x / 20f)),
        y = (int) System.Math.Round(pPoint.y - (pNormal.y / 20f)),
        z = (int) System.Math.Round(pPoint.z - (pNormal.z / 20f))
      };
      CBlock block = pWorld.GetBlock(pos, true);
      if (block != null) {
        return new DamagedObjectInfo {
          damageable = block,
          gameObject = block.chunk.gameObject,
          damageHandler = block.DamageHandler
        };
      }
      // No player, NPC or block at the point yields DamagedObjectInfo.none, not null.
      return DamagedObjectInfo.none;
    }

    /// <summary>
    /// Vrati pole pozic ktere jsou kolem sebe v zadanem radiusu
    /// </summary>
    /// <param name="pPos">X,Z pozice prostredi</param>
    /// <param name="pRange">Okoli</param>
    /// <returns>pole 2D pozic</returns>
    public static CPosition2[] GetNearPositionsToRange(CPosition2 pPos, int pRange) {
      // Range 0 returns only the centre; a negative range is not guarded.
      if (pRange == 0) {
        return new[] {pPos};
      }
      int count = 0;
      // A range r covers a square of side 2r+1; e.g. r 2 gives 5 by 5, 25 positions.
      int size = 2 * pRange + 1;
      CPosition2[] positions = new CPosition2[size * size];
      positions[0] = pPos;
      // Rings are filled outward from the centre, so nearer positions come first in the array.
      for (int i = 1; i <= pRange; i++) {
        int yNeg = pPos.y - i;
        int yPos = pPos.y + i;
        int x;
        // Top and bottom rows take the full width including corners; the side loop below skips
        // them to avoid duplicates.
        for (x = pPos.x - i; x <= pPos.x + i; x++) {
          positions[++count] = new CPosition2(x, yNeg);
          positions[++count] = new CPosition2(x, yPos);
        }

        int xNeg = pPos.x - i;
        int xPos = pPos.x + i;
        for (int y = pPos.y - i + 1; y <= pPos.y + i - 1; y++) {
          positions[++count] = new CPosition2(xNeg, y);
          positions[++count] = new CPosition2(xPos, y);
        }
      }
      return positions;
    }

    /// <summary>Vytvoří Dictionary z dvou polí</summary>
    /// <typeparam name="TKey">Typ klíče</typeparam>
    /// <typeparam name="TValue">Typ hodoty</typeparam>
    /// <param name="pKeys">Pole klíčů</param>
    /// <param name="pValues">Pole hodnot</param>
    /// <param name="pEqualityComparer">IEqualityComparer</param>
    /// <returns>Dictionary</returns>
    public static System.Collections.Generic.Dictionary<TKey, TValue> CreateDictionary<TKey, TValue>(TKey[] pKeys, TValue[] pValues, System.Collections.Generic.IEqualityComparer<TKey> pEqualityComparer = null) {
      // Lengths must match; duplicate keys make Add throw, and a null comparer uses the default
      // equality.
      if (pKeys.Length != pValues.Length)
        throw new System.Exception("Key count not equal to value count");
      System.Collections.Generic.Dictionary<TKey, TValue> dictionary = new System.Collections.Generic.Dictionary<TKey, TValue>(pEqualityComparer);
      // Filling runs from the last index to the first; this does not change the result.
      for (int i = pKeys.Length - 1; i >= 0; --i)
        dictionary.Add(pKeys[i], pValues[i]);
      return dictionary;
    }

    /// <summary>Vytvoří Dictionary z dvou listů</summary>
    /// <typeparam name="TKey">Typ klíče</typeparam>
    /// <typeparam name="TValue">Typ hodoty</typeparam>
    /// <param name="pKeys">Pole klíčů</param>
    /// <param name="pValues">Pole hodnot</param>
    /// <param name="pEqualityComparer">IEqualityComparer</param>
    /// <returns>Dictionary</returns>
    public static System.Collections.Generic.Dictionary<TKey, TValue> CreateDictionary<TKey, TValue>(System.Collections.Generic.IList<TKey> pKeys, System.Collections.Generic.IList<TValue> pValues, System.Collections.Generic.IEqualityComparer<TKey> pEqualityComparer = null) {
      if (pKeys.Count != pValues.Count)
        throw new System.Exception("Key count not equal to value count");
      System.Collections.Generic.Dictionary<TKey, TValue> dictionary = new System.Collections.Generic.Dictionary<TKey, TValue>(pEqualityComparer);
      for (int i = pKeys.Count - 1; i >= 0; --i)
        dictionary.Add(pKeys[i], pValues[i]);
      return dictionary;
    }

    /// <summary>Zapiše klíče Dictionary do jednoho pole a jeho hodnoty do druhého</summary>
    /// <typeparam name="TKey">Typ klíče</typeparam>
    /// <typeparam name="TValue">Typ hodoty</typeparam>
    /// <param name="pDict">Dictionary</param>
    /// <param name="pKeys">Klíče</param>
    /// <param name="pValues">Hodnoty</param>
    public static void GetArraysFromDictionary<TKey, TValue>(System.Collections.Generic.Dictionary<TKey, TValue> pDict, out TKey[] pKeys, out TValue[] pValues) {
      pKeys = new TKey[pDict.Count];
      pValues = new TValue[pDict.Count];
      int index = 0;
      // Keys and values share an index, so pKeys[i] pairs with pValues[i].
      foreach (KeyValuePair<TKey, TValue> keyValuePair in pDict) {
        pKeys[index] = keyValuePair.Key;
        pValues[index++] = keyValuePair.Value;
      }
    }

    /// <summary>Zapiše klíče Dictionary do jednoho listu a jeho hodnoty do druhého</summary>
    /// <typeparam name="TKey">Typ klíče</typeparam>
    /// <typeparam name="TValue">Typ hodoty</typeparam>
    /// <param name="pDict">Dictionary</param>
    /// <param name="pKeys">Klíče</param>
    /// <param name="pValues">Hodnoty</param>
    public static void GetListsFromDictionary<TKey, TValue>(System.Collections.Generic.Dictionary<TKey, TValue> pDict, ref System.Collections.Generic.IList<TKey> pKeys, ref System.Collections.Generic.IList<TValue> pValues) {
      // Both lists are cleared first, so any earlier contents are lost.
      pKeys.Clear();
      pValues.Clear();
      foreach (KeyValuePair<TKey, TValue> keyValuePair in pDict) {
        pKeys.Add(keyValuePair.Key);
        pValues.Add(keyValuePair.Value);
      }
    }

    /// <summary>
    /// Zajsisti prevod Int do byte array
    /// </summary>
    /// <param name="value">Value content integer</param>
    /// <returns>converted int to byte array</returns>
    public static byte[] IntToByte(int value) {
      // Little-endian: the lowest byte goes first; e.g. 258 gives 2, 1, 0, 0.
      byte[] data = new byte[4];
      data[3] = (byte) (value >> 24);
      data[2] = (byte) (value >> 16);
      data[1] = (byte) (value >> 8);
      data[0] = (byte) value;
      return data;
    }

    /// <summary>
    /// Zajsisti prevod Short do byte array
    /// </summary>
    /// <param name="value">Value content integer</param>
    /// <returns>converted int to byte array</returns>
    public static byte[] ShortToByte(short value) {
      // Little-endian like IntToByte; e.g. 258 gives 2, 1.
      byte[] data = new byte[2];
      data[1] = (byte) (value >> 8);
      data[0] = (byte) value;
      return data;
    }

    /// <summary>
    /// Prevede EDirection na uhel ve stupnich
    /// </summary>
    /// <param name="pDirection">Smer</param>
    /// <returns>Uhel ve stupnich</returns>
    public static float ConvertDirectionIntoFloat(EDirection pDirection) {
      // Degrees match the yaw used by Rotate: Right 90, Back 180, Left 270; Front and anything
      // else 0.
      switch (pDirection) {
        case EDirection.Left: {
          return 270f;
        }
        case EDirection.Back: {
          return 180f;
        }
        case EDirection.Right: {
          return 90f;
        }
        default: {
          return 0f;
        }
      }
    }

    /// <summary>
    /// Vrati hodnotu svetla na zadane pozici podle osvetlovacich telesech v okoli    
    /// </summary>
    /// <param name="pBlockPos">pozice bloku v 3D prostoru</param>
    /// <param name="pChunkPos">Pozice chunku v prostoru</param>
    /// <param name="pNearLights">Svetla v okoli</param>
    /// <returns>Float hodnota svetla</returns>
    public static float ComputeLight(Vector3 pBlockPos, Vector3 pChunkPos, List<Vector3> pNearLights) {
      int count = pNearLights.Count;
      // POKUD NEJSOU ZADNA SVETLA
      if (count == 0) {
        return 0;
      }
      float lastDis = float.MaxValue;
      // PRICTU POZICI CHUNKU K POZICI BLOKU
      pBlockPos.x += pChunkPos.x;
      pBlockPos.y += pChunkPos.y;
      pBlockPos.z += pChunkPos.z;

      for (int i = pNearLights.Count - 1; i >= 0; i--) {
        float dis = CVector3.Distance3D(pNearLights[i], pBlockPos);
        if (dis < lastDis) {
          lastDis = dis;
        }
      }
      // Only the nearest light counts; light falls 0.1 per unit from 1.2, e.g. distance 2 gives
      // 1.0, and 12 units or more gives 0.
      lastDis = 1.2f - lastDis * 0.1f;
      return lastDis < 0f ? 0f : lastDis;
    }

    /// <summary>
    /// Prevede typ damage na zvuk
    /// </summary>
    /// <param name="pDamageType">Typ damage</param>
    /// <returns>Zvuk</returns>
    public static EPlayerSound ConvertDamageTypeToSound(EDamageType pDamageType) {
      switch (pDamageType) {
        case EDamageType.DamageSoft: {
          return EPlayerSound.DestroyBlockSoft;
        }
        case EDamageType.DamageWood: {
          return EPlayerSound.DestroyBlockWood;
        }
        case EDamageType.DamageHard: {
          return EPlayerSound.DestroyBlockHard;
        }
        default: {
          // Unknown damage types fall back to the soft destroy sound.
          return EPlayerSound.DestroyBlockSoft;
        }
      }
    }
  }
}
