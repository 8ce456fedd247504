/*
 * Pairs a produced resource with the time it takes to produce; the constructor without a time sets
 * produceTime to zero.
 */
using CraftingDead;

namespace CraftingDead
{
	public struct SProduct
    {
        public SResource product;
        public float produceTime;

        public SProduct(SResource pProduct, float pProduceTime)
        {
            product = pProduct;
            produceTime = pProduceTime;
        }

        public SProduct(SResource pProduct)
        {
            product = pProduct;
            produceTime = 0;
        }
    }
}
