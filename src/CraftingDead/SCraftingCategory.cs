/*
 * Holds a crafting category's tab, source and favorite flag, and tests another category against
 * this one.
 */
namespace CraftingDead
{
    public struct SCraftingCategory
    {
        public ECraftingTab tab;
        public ECraftingSource source;
        public bool isFavorite;

        public SCraftingCategory(ECraftingTab pCraftingTab, ECraftingSource pSource, bool pIsFavorite = false)
        {
            tab = pCraftingTab;
            source = pSource;
            isFavorite = pIsFavorite;
        }

        public bool Compare(SCraftingCategory pCategory, bool pControlFavorite = false)
        {
            // Tabs must be equal, a None source on this instance matches any source (a None on
            // pCategory does not), and favorite flags are compared only when pControlFavorite is
            // true.
            return (pCategory.tab == this.tab) && (this.source == ECraftingSource.None || pCategory.source == this.source) && (!pControlFavorite || this.isFavorite == pCategory.isFavorite);
        }
    }
}
