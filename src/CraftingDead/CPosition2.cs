/*
 * Integer 2D grid coordinate with value equality and hashing, so it can serve as a dictionary key.
 * It also offers conversions into 3D that place y on the z axis, simple arithmetic, and Append
 * helpers that change it in place. CPosition2Comparer repeats the same equality and hash for
 * collections that take an explicit comparer.
 */
using System.Collections.Generic;

using UnityEngine;

namespace CraftingDead
{
    [System.Serializable]
    public struct CPosition2 : System.IEquatable<CPosition2>
    {
        public int x, y;

        public CPosition2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        #region Conversions
        public Vector2 ToVector2()
        {
            return new Vector2(x, y);
        }

        public Vector3 ToVector3()
        {
            // y moves to the z axis and the height is 0, so [3, 5] becomes (3, 0, 5).
            return new Vector3(x, 0, y);
        }

        public CPosition3 ToPosition3()
        {
            return new CPosition3(x, 0, y);
        }
        #endregion Conversions

        #region IEquatable impelementation
        public override bool Equals(object other)
        {
            if (!(other is CPosition2))
            {
                return false;
            }

            return Equals((CPosition2)other);
        }

        public bool Equals(CPosition2 other)
        {
            return x == other.x && y == other.y;
        }

        public override int GetHashCode()
        {
            // Scaling x by 397 keeps swapped pairs apart: [1, 2] hashes to 397 ^ 2 = 399, while
            // [2, 1] hashes to 794 ^ 1 = 795. The product wraps on overflow in an unchecked
            // context.
            return (x * 397) ^ y;
        }
        #endregion IEquatable

        #region Operators
        public static bool operator ==(CPosition2 pos1, CPosition2 pos2)
        {
            return (pos1.x == pos2.x && pos1.y == pos2.y);
        }

        public static bool operator !=(CPosition2 pos1, CPosition2 pos2)
        {
            return (pos1.x != pos2.x || pos1.y != pos2.y);
        }

        public static CPosition2 operator +(CPosition2 pos1, CPosition2 pos2)
        {
            return new CPosition2(pos1.x + pos2.x, pos1.y + pos2.y);
        }

        public static CPosition2 operator *(CPosition2 pos, int val)
        {
            return new CPosition2(pos.x * val, pos.y * val);
        }

        public static CPosition2 operator /(CPosition2 pos, int val)
        {
            // Integer division truncates toward zero, so [-3, 3] / 2 gives [-1, 1], not [-2, 1].
            return new CPosition2(pos.x / val, pos.y / val);
        }
        #endregion Operators

        public override string ToString()
        {
            return "[" + x + ", " + y + "]";
        }

        /// <summary>
        /// Changes this position and returns a copy. Called on the readonly zero field, it changes
        /// only a hidden copy, so zero stays [0, 0].
        /// </summary>
        public CPosition2 Append(int x, int y)
        {
            this.x = this.x + x;
            this.y = this.y + y;
            return this;
        }

        public CPosition2 Append(CPosition2 other)
        {
            x = x + other.x;
            y = y + other.y;
            return this;
        }

        public readonly static CPosition2 zero = new CPosition2(0, 0);
    }

    public struct CPosition2Comparer : IEqualityComparer<CPosition2>
    {
        public bool Equals(CPosition2 first, CPosition2 second)
        {
            return first.x == second.x && first.y == second.y;
        }

        public int GetHashCode(CPosition2 obj)
        {
            return (obj.x * 397) ^ obj.y;
        }
    }
}
