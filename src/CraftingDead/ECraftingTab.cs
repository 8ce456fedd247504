// The game's own crafting tabs (missing from the first commit): written from SCraftingCategory and CCraftingItemComponent.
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
