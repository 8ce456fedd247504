/*
 * Holds one chunk reference for each side: left, right, up, down, forward and back.
 */
namespace CraftingDead
{
    public class SNeighboursInfo
    {
        public CChunk left, right, up, down, forward, back;
    }
}
