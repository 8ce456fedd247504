/*
 * Equality comparers for three game enums, each hashing by the enum's numeric value, plus a
 * comparer that orders positions by 3D distance from a fixed pivot.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CraftingDead
{
    public struct ECraftingComboComparer : IEqualityComparer<ECraftingCombo>
    {
        public bool Equals(ECraftingCombo x, ECraftingCombo y)
        {
            return x == y;
        }

        public int GetHashCode(ECraftingCombo obj)
        {
            // Equal enum values always give equal hashes, which is all a hash set or dictionary
            // needs.
            return (int)obj;
        }
    }

    public struct EDirectionComparer : IEqualityComparer<EDirection>
    {
        public bool Equals(EDirection x, EDirection y)
        {
            return x == y;
        }

        public int GetHashCode(EDirection obj)
        {
            return (byte)obj;
        }
    }

    public struct EBlockComparer : IEqualityComparer<EBlockType>
    {
        public bool Equals(EBlockType x, EBlockType y)
        {
            return x == y;
        }

        public int GetHashCode(EBlockType obj)
        {
            return (byte)obj;
        }
    }

    public class VectorDistanceComparer : IComparer<Vector3>
    {
        /// <summary>
        /// Fixed at construction; every comparison measures against it.
        /// </summary>
        private Vector3 pivot;

        public VectorDistanceComparer(Vector3 pPivot)
        {
            pivot = pPivot;
        }

        public int Compare(Vector3 pX, Vector3 pY)
        {
            float distFromPivotX = SolvoTix.CVector3.Distance3D(pX, pivot);
            float distFromPivotY = SolvoTix.CVector3.Distance3D(pY, pivot);

            // The arguments are compared in reverse order, so a sort puts the point farthest from
            // the pivot first.
            return distFromPivotY.CompareTo(distFromPivotX);
        }
    }
}
