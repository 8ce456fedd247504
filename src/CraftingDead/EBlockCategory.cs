using System;

namespace CraftingDead
{
	/// <summary>
	/// Inventory category of a block type. Flags: inventory queries keep an item when all bits of
	/// its category are in the requested mask, so several categories can be asked for at once.
	/// None (0) belongs only to EBlockType.None. Block is placeable; Weapon is held by the weapon
	/// hand; Armor, Food and Item are shown flat in the hand and never placed
	/// (CConfigBlocks.IsBlockBillboard).
	/// </summary>
	[Flags]
	public enum EBlockCategory
	{
		None = 0,
		Block = 1,
		Weapon = 2,
		Armor = 4,
		Food = 8,
		Item = 16,
	}
}
