namespace CraftingDead
{
	/// <summary>
	/// Recipe id; each recipe is named after its product (CConfigCrafting holds the table).
	/// </summary>
	public enum ECraftingCombo
	{
		None = 0,

		// Blocks
		PlankWood,
		PlankBigOak,
		CraftingTable,
		Furnace,
		Chest,
		Torch,
		LightPost,
		Fence01,
		DoorWood,
		DoorIron,
		DoorGold,
		DoorDia,
		Bed,
		WoodSpikes,
		GreyBrick,
		RedBrick,
		SandStones,

		// Food
		CookedMeat,

		// Armour
		IronHelmet,
		IronVest,
		IronPants,
		IronBoots,
		GoldHelmet,
		GoldVest,
		GoldPants,
		GoldBoots,
		DiaHelmet,
		DiaVest,
		DiaPants,
		DiaBoots,

		// Weapons and tools
		StoneArrow,
		StoneBow,
		StoneKnife,
		StoneSpear,
		StoneShovel,
		StoneAxe,
		StonePickAxe,
		StoneHammer,
		IronKnife,
		IronSpear,
		IronShovel,
		IronAxe,
		IronPickAxe,
		IronHammer,
		GoldKnife,
		GoldSpear,
		GoldShovel,
		GoldAxe,
		GoldPickAxe,
		GoldHammer,
		DiaKnife,
		DiaSpear,
		DiaShovel,
		DiaAxe,
		DiaPickAxe,
		DiaHammer
	}
}
