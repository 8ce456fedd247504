namespace CraftingDead
{
	/// <summary>
	/// Sound categories; the number is the category key under which clips register and are played,
	/// so an id means something only together with its category.
	/// </summary>
	public enum ESoundCategory
	{
		NPC = 0,
		OTHERS = 1,
		WEAPON = 2,
		AMBIENT = 3,
		PLAYER = 4,
	}
}
