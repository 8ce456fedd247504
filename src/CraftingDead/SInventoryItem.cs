/*
 * Per-type inventory entry holding the amount and the bottom-bar and equipped flags; as a value
 * type, each read yields a copy.
 */
using System;

namespace CraftingDead
{
    [Serializable]
    public struct SInventoryItem
    {
        public bool inBottomBar;
        public bool isEquipped;
        public int amount;

        public SInventoryItem(int pAmount, bool pInBottomBar = false, bool pIsEquipped = false) : this()
        {
            amount = pAmount;
            inBottomBar = pInBottomBar;
            isEquipped = pIsEquipped;
        }
    }
}
