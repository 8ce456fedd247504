namespace CraftingDead
{
	/// <summary>Tab of the crafting menu a recipe is listed under.</summary>
	public enum ECraftingTab
	{
		Block,
		Food,
		Armor,
		Weapon
	}
}
