using System;

namespace CraftingDead
{
	/// <summary>One stack in a chest; saved in the world file with the chest.</summary>
	[Serializable]
	public class ChestItem
	{
		public EBlockType type;
		public int amount;

		public ChestItem()
		{
		}

		public ChestItem(EBlockType pType, int pAmount)
		{
			type = pType;
			amount = pAmount;
		}
	}
}
