namespace CraftingDead
{
	/// <summary>
	/// Which menu an inventory grid belongs to; decides which grid script a tile reports its
	/// selection to (CInventoryMenuScript.ReloadGUI).
	/// </summary>
	public enum Menu
	{
		/// <summary>The blocks tab of the cross menu (the player's inventory).</summary>
		InventoryCross,
		/// <summary>The player's inventory side of the chest menu.</summary>
		InventoryChest,
		/// <summary>The chest's own side of the chest menu.</summary>
		ChestChest
	}
}
