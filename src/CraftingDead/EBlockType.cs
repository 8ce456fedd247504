namespace CraftingDead
{
	/// <summary>
	/// Id of every block, item, tool, weapon, armour piece and food of the game. The value is one
	/// byte: it is written as a byte in binary chunk and POI saves, indexes the 256-slot block data
	/// cache of CWorld, and is the pool id of pooled world objects. None (0) is the empty cell and
	/// the empty inventory slot, so it must stay 0. Every value is distinct (the creative and editor
	/// inventories add each value once) and every value has block data in CConfigBlocks. The names
	/// are part of translation keys ("CrossMenu.CraftItem." + name), so renaming one breaks its
	/// texts. Values are numbered explicitly so that saves keep their meaning when values are added.
	/// </summary>
	public enum EBlockType : byte
	{
		None = 0,
		/// <summary>Secondary cell of a multi-cell object; never placed or held on its own.</summary>
		Placeholder = 1,

		#region Terrain
		Bedrock = 2,
		Stones = 3,
		SandStones = 4,
		GroundDark = 5,
		Ground = 6,
		Grass = 7,
		Earth = 8,
		Sand = 9,
		SnowGround = 10,
		/// <summary>Still water of the desert generator; not treated as water by culling.</summary>
		Water = 11,
		/// <summary>The water block: faces against it are drawn, and the head in it turns the underwater filter on.</summary>
		Water01 = 12,
		#endregion Terrain

		#region Ores
		Coal = 13,
		Iron = 14,
		Gold = 15,
		Diamond = 16,
		Ruby = 17,
		#endregion Ores

		#region Trees
		/// <summary>Trunk of the small and medium trees.</summary>
		WoodLog = 18,
		/// <summary>Trunk of the large trees.</summary>
		BigOakLog = 19,
		Leaves = 20,
		/// <summary>Leaves of the tundra trees.</summary>
		SnowLeaves = 21,
		#endregion Trees

		#region Materials
		CoalIngot = 22,
		Battery = 23,
		Plastic = 24,
		/// <summary>Editor-only material, hidden from the creative inventory.</summary>
		DarkMaterial = 25,
		ItemMaterial = 26,
		#endregion Materials

		#region Machines
		Generator = 27,
		HighScaleGenerator = 28,
		ChemicalBarrel = 29,
		#endregion Machines

		#region Building blocks
		PlankWood = 30,
		PlankBigOak = 31,
		GreyBrick = 32,
		RedBrick = 33,
		#endregion Building blocks

		#region Plants
		Cactus = 34,
		GreenBush = 35,
		YellowBush = 36,
		Mushroom1 = 37,
		Mushroom2 = 38,
		WinterWeeds = 39,
		WinterGrass = 40,
		SnowTree = 41,
		#endregion Plants

		#region Objects
		Torch = 42,
		LightPost = 43,
		Fence01 = 44,
		DoorWood = 45,
		DoorIron = 46,
		DoorGold = 47,
		DoorDia = 48,
		Bed = 49,
		Chest = 50,
		Furnace = 51,
		CraftingTable = 52,
		WoodSpikes = 53,
		#endregion Objects

		#region Weapons and tools
		StoneArrow = 54,
		StoneBow = 55,
		StoneKnife = 56,
		StoneSpear = 57,
		StoneShovel = 58,
		StoneAxe = 59,
		StonePickAxe = 60,
		StoneHammer = 61,
		IronKnife = 62,
		IronSpear = 63,
		IronShovel = 64,
		IronAxe = 65,
		IronPickAxe = 66,
		IronHammer = 67,
		GoldKnife = 68,
		GoldSpear = 69,
		GoldShovel = 70,
		GoldAxe = 71,
		GoldPickAxe = 72,
		GoldHammer = 73,
		DiaKnife = 74,
		DiaSpear = 75,
		DiaShovel = 76,
		DiaAxe = 77,
		DiaPickAxe = 78,
		DiaHammer = 79,
		#endregion Weapons and tools

		#region Armour
		IronHelmet = 80,
		IronVest = 81,
		IronPants = 82,
		IronBoots = 83,
		GoldHelmet = 84,
		GoldVest = 85,
		GoldPants = 86,
		GoldBoots = 87,
		DiaHelmet = 88,
		DiaVest = 89,
		DiaPants = 90,
		DiaBoots = 91,
		#endregion Armour

		#region Food
		Apple = 92,
		RawMeat = 93,
		CookedMeat = 94,
		/// <summary>Spoiled food: eating it costs health.</summary>
		RottenFlesh = 95,
		#endregion Food
	}
}
