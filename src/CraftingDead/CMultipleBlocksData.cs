using SolvoTix;


namespace CraftingDead
{
    /// <summary>
    /// Blok, ktory existuje na viacerych poziciach.
    /// </summary>
    public class CMultipleBlocksData
    {
        /// <summary>
        /// Links fixed at construction: the block this part belongs to and the next position it
        /// occupies.
        /// </summary>
        public readonly CBlock parentBlock;
        public readonly CBlock nextBlock;

        public CMultipleBlocksData(CBlock pParent, CBlock pNext)
        {
            parentBlock = pParent;
            nextBlock = pNext;
        }
    }
}
