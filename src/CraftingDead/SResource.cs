/*
 * Holds a block type together with an amount of it.
 */
using CraftingDead;

namespace CraftingDead
{
    public struct SResource
    {
        public EBlockType blockType;
        public int amount;

        public SResource(EBlockType pBlockType, int pAmount)
        {
            blockType = pBlockType;
            amount = pAmount;
        }

        /// <summary>
        /// The argument is not read; the result is always type None with amount zero.
        /// </summary>
        public SResource(int p)
        {
            blockType = EBlockType.None;
            amount = 0;
        }
    }
}
