/*
 * Extends CItemWaiting with the crafting combo and product block type, keeping them in step with
 * the base calls. They are set from the product, copied from another waiting item, or cleared to
 * None on reset.
 */
using SolvoTix;
using Common;




namespace CraftingDead
{
    public class CCraftingItemWaiting : CItemWaiting
    {
        public ECraftingCombo CraftCombo { get; private set; }
        public EBlockType ProductType { get; private set; }


        /// <summary>
        /// These methods are declared without override, so calls made through a CItemWaiting
        /// reference run only the base method and leave the two properties unchanged.
        /// </summary>
        public void SetParams(ECraftingCombo pCraftCombo, SProduct pProduct, int pMultiplier = 1)
        {
            CraftCombo = pCraftCombo;
            ProductType = pProduct.product.blockType;
            base.SetParams(pProduct, pMultiplier);
        }

        public void SetItem(CCraftingItemWaiting item)
        {
            CraftCombo = item.CraftCombo;
            ProductType = item.ProductType;
            base.SetItem(item);
        }

        public void ResetTimer(bool pStopCoroutine = true)
        {
            CraftCombo = ECraftingCombo.None;
            ProductType = EBlockType.None;
            base.ResetTimer(pStopCoroutine);
        }
    }
}
