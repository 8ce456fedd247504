/*
 * Wraps a ulong as 64 addressable bits, with range-checked reads and writes and implicit
 * conversions to and from integers.
 */
using System;

namespace CraftingDead
{
    public struct CBitField64
    {
        ulong value;

        public int GetHighestIndex()
        {
            if (value == 0)
                    return -1;

            // Scans down from bit 63, so the first set bit found is the highest; 0b1010 gives 3.
            for (int i = 63; i >= 0; --i)
            {
                if (GetBitInternal(i))
                    return i;
            }

            return -1;
        }

        public bool GetBit(int pIndex)
        {
            if (pIndex < 0 || pIndex > 63)
                throw new ArgumentOutOfRangeException("pIndex");

            return GetBitInternal(pIndex);
        }

        private bool GetBitInternal(int pIndex)
        {
            return (value & ((ulong)1 << pIndex)) != 0;
        }

        /// <summary>
        /// Changes this struct in place and returns a copy of it; a call chained onto that result
        /// changes only the copy.
        /// </summary>
        public CBitField64 SetBit(int pIndex, bool pValue)
        {
            if (pIndex < 0 || pIndex > 63)
                throw new ArgumentOutOfRangeException("pIndex");

            if (pValue)
                value |= ((ulong)1 << pIndex);
            else
                value &= ~((ulong)1 << pIndex);

            return this;
        }

        public static implicit operator CBitField64(int pValue)
        {
            // A negative int sign-extends in the cast, so -1 becomes a field with all 64 bits set.
            return (ulong)pValue;
        }

        public static implicit operator CBitField64(ulong pValue)
        {
            return new CBitField64() { value = pValue };
        }

        public static implicit operator ulong(CBitField64 pField)
        {
            return pField.value;
        }

        public override string ToString()
        {
            // Prints the binary form of the bits read as a signed value, then the unsigned decimal
            // value.
            return Convert.ToString((long)value, 2) + " (" + value + ")";
        }
    }
}
