namespace CraftingDead
{
	/// <summary>Station the player must stand near to craft a recipe.</summary>
	public enum ECraftingSource
	{
		/// <summary>No station needed (as a filter: any station).</summary>
		None,
		CraftingTable,
		Furnace
	}
}
