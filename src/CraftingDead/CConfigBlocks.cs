using System;

using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// Registry of every block type: its inventory category, how it takes damage, what eating it
	/// does, the material of a weapon or tool, and its block data (look, health, colliders). Every
	/// value of EBlockType except None has an entry; None is the empty cell and the empty hand, so
	/// it has no data (null) and no category.
	/// Atlas layout: the inventory icon of a type and its main texture are the tile whose index is
	/// the type's byte value (16 tiles a row, from the bottom-left); extra faces (grass top, log
	/// ends, machine fronts...) use the tiles from index 128 on. Models take their texture from the
	/// tile of their type (UVOffset).
	/// Model prefabs loaded from Resources/Prefabs: Torch, LightPost, DoorWood, DoorIron, DoorGold,
	/// DoorDia, Bed, Chest, WoodSpikes and Fence01NoSide, Fence01OneSide, Fence01TwoSides,
	/// Fence01ThreeSides, Fence01FourSides, Fence01TwoSides90.
	/// </summary>
	public static class CConfigBlocks
	{
		#region Definitions
		/// <summary>
		/// Everything about a type except its block data.
		/// </summary>
		private struct SBlockDefinition
		{
			public bool defined;
			public EBlockCategory category;
			public EDamageType damageType;
			public int food;
			public EWeaponMaterial weaponMaterial;
		}

		/// <summary>
		/// Health of blocks that cannot be destroyed (DamageNone): the value of the shared immortal
		/// damage handler, so the health read from a block and the one saved for it agree.
		/// </summary>
		private const short IMMORTAL_HEALTH = short.MaxValue;

		private const int TILE_GRASS_TOP = 128;
		private const int TILE_SNOW_GROUND_TOP = 129;
		private const int TILE_WOOD_LOG_TOP = 130;
		private const int TILE_BIG_OAK_LOG_TOP = 131;
		private const int TILE_CACTUS_TOP = 132;
		private const int TILE_GENERATOR_FRONT = 133;
		private const int TILE_HIGH_SCALE_GENERATOR_FRONT = 134;
		private const int TILE_CHEMICAL_BARREL_TOP = 135;
		private const int TILE_FURNACE_FRONT = 136;
		private const int TILE_CRAFTING_TABLE_TOP = 137;
		private const int TILE_CRAFTING_TABLE_FRONT = 138;

		/// <summary>Indexed by the type's byte value.</summary>
		private static readonly SBlockDefinition[] definitions = new SBlockDefinition[256];

		/// <summary>Block data created so far, indexed by the type's byte value.</summary>
		private static readonly CBlockDataBase[] blocksData = new CBlockDataBase[256];

		static CConfigBlocks()
		{
			// Terrain
			Block(EBlockType.Placeholder, EDamageType.DamageSoft);
			Block(EBlockType.Bedrock, EDamageType.DamageNone);
			Block(EBlockType.Stones, EDamageType.DamageHard);
			Block(EBlockType.SandStones, EDamageType.DamageHard);
			Block(EBlockType.GroundDark, EDamageType.DamageSoft);
			Block(EBlockType.Ground, EDamageType.DamageSoft);
			Block(EBlockType.Grass, EDamageType.DamageSoft);
			Block(EBlockType.Earth, EDamageType.DamageSoft);
			Block(EBlockType.Sand, EDamageType.DamageSoft);
			Block(EBlockType.SnowGround, EDamageType.DamageSoft);
			Block(EBlockType.Water, EDamageType.DamageNone);
			Block(EBlockType.Water01, EDamageType.DamageNone);
			// Ores
			Block(EBlockType.Coal, EDamageType.DamageHard);
			Block(EBlockType.Iron, EDamageType.DamageHard);
			Block(EBlockType.Gold, EDamageType.DamageHard);
			Block(EBlockType.Diamond, EDamageType.DamageHard);
			Block(EBlockType.Ruby, EDamageType.DamageHard);
			// Trees
			Block(EBlockType.WoodLog, EDamageType.DamageWood);
			Block(EBlockType.BigOakLog, EDamageType.DamageWood);
			Block(EBlockType.Leaves, EDamageType.DamageSoft);
			Block(EBlockType.SnowLeaves, EDamageType.DamageSoft);
			// Materials: DarkMaterial is the unbreakable building block of the POI editor
			Item(EBlockType.CoalIngot);
			Item(EBlockType.Battery);
			Item(EBlockType.Plastic);
			Block(EBlockType.DarkMaterial, EDamageType.DamageNone);
			Item(EBlockType.ItemMaterial);
			// Machines
			Block(EBlockType.Generator, EDamageType.DamageHard);
			Block(EBlockType.HighScaleGenerator, EDamageType.DamageHard);
			Block(EBlockType.ChemicalBarrel, EDamageType.DamageHard);
			// Building blocks
			Block(EBlockType.PlankWood, EDamageType.DamageWood);
			Block(EBlockType.PlankBigOak, EDamageType.DamageWood);
			Block(EBlockType.GreyBrick, EDamageType.DamageHard);
			Block(EBlockType.RedBrick, EDamageType.DamageHard);
			// Plants; the mushrooms are eaten (the second one is poisonous)
			Block(EBlockType.Cactus, EDamageType.DamageSoft);
			Block(EBlockType.GreenBush, EDamageType.DamageSoft);
			Block(EBlockType.YellowBush, EDamageType.DamageSoft);
			Food(EBlockType.Mushroom1, 5);
			Food(EBlockType.Mushroom2, -5);
			Block(EBlockType.WinterWeeds, EDamageType.DamageSoft);
			Block(EBlockType.WinterGrass, EDamageType.DamageSoft);
			Block(EBlockType.SnowTree, EDamageType.DamageSoft);
			// Objects
			Block(EBlockType.Torch, EDamageType.DamageWood);
			Block(EBlockType.LightPost, EDamageType.DamageHard);
			Block(EBlockType.Fence01, EDamageType.DamageWood);
			Block(EBlockType.DoorWood, EDamageType.DamageWood);
			Block(EBlockType.DoorIron, EDamageType.DamageHard);
			Block(EBlockType.DoorGold, EDamageType.DamageHard);
			Block(EBlockType.DoorDia, EDamageType.DamageHard);
			Block(EBlockType.Bed, EDamageType.DamageWood);
			Block(EBlockType.Chest, EDamageType.DamageWood);
			Block(EBlockType.Furnace, EDamageType.DamageHard);
			Block(EBlockType.CraftingTable, EDamageType.DamageWood);
			Block(EBlockType.WoodSpikes, EDamageType.DamageWood, EWeaponMaterial.Wooden);
			// Weapons and tools: the arrow is ammunition, not held as a weapon
			Item(EBlockType.StoneArrow);
			Weapon(EBlockType.StoneBow, EWeaponMaterial.Stone);
			Weapon(EBlockType.StoneKnife, EWeaponMaterial.Stone);
			Weapon(EBlockType.StoneSpear, EWeaponMaterial.Stone);
			Weapon(EBlockType.StoneShovel, EWeaponMaterial.Stone);
			Weapon(EBlockType.StoneAxe, EWeaponMaterial.Stone);
			Weapon(EBlockType.StonePickAxe, EWeaponMaterial.Stone);
			Weapon(EBlockType.StoneHammer, EWeaponMaterial.Stone);
			Weapon(EBlockType.IronKnife, EWeaponMaterial.Iron);
			Weapon(EBlockType.IronSpear, EWeaponMaterial.Iron);
			Weapon(EBlockType.IronShovel, EWeaponMaterial.Iron);
			Weapon(EBlockType.IronAxe, EWeaponMaterial.Iron);
			Weapon(EBlockType.IronPickAxe, EWeaponMaterial.Iron);
			Weapon(EBlockType.IronHammer, EWeaponMaterial.Iron);
			Weapon(EBlockType.GoldKnife, EWeaponMaterial.Gold);
			Weapon(EBlockType.GoldSpear, EWeaponMaterial.Gold);
			Weapon(EBlockType.GoldShovel, EWeaponMaterial.Gold);
			Weapon(EBlockType.GoldAxe, EWeaponMaterial.Gold);
			Weapon(EBlockType.GoldPickAxe, EWeaponMaterial.Gold);
			Weapon(EBlockType.GoldHammer, EWeaponMaterial.Gold);
			Weapon(EBlockType.DiaKnife, EWeaponMaterial.Diamond);
			Weapon(EBlockType.DiaSpear, EWeaponMaterial.Diamond);
			Weapon(EBlockType.DiaShovel, EWeaponMaterial.Diamond);
			Weapon(EBlockType.DiaAxe, EWeaponMaterial.Diamond);
			Weapon(EBlockType.DiaPickAxe, EWeaponMaterial.Diamond);
			Weapon(EBlockType.DiaHammer, EWeaponMaterial.Diamond);
			// Armour
			Armor(EBlockType.IronHelmet);
			Armor(EBlockType.IronVest);
			Armor(EBlockType.IronPants);
			Armor(EBlockType.IronBoots);
			Armor(EBlockType.GoldHelmet);
			Armor(EBlockType.GoldVest);
			Armor(EBlockType.GoldPants);
			Armor(EBlockType.GoldBoots);
			Armor(EBlockType.DiaHelmet);
			Armor(EBlockType.DiaVest);
			Armor(EBlockType.DiaPants);
			Armor(EBlockType.DiaBoots);
			// Food
			Food(EBlockType.Apple, 10);
			Food(EBlockType.RawMeat, 5);
			Food(EBlockType.CookedMeat, 20);
			Food(EBlockType.RottenFlesh, -10);
		}

		private static void Define(EBlockType pType, EBlockCategory pCategory, EDamageType pDamageType, int pFood, EWeaponMaterial pMaterial)
		{
			definitions[(byte)pType] = new SBlockDefinition
			{
				defined = true,
				category = pCategory,
				damageType = pDamageType,
				food = pFood,
				weaponMaterial = pMaterial
			};
		}

		private static void Block(EBlockType pType, EDamageType pDamageType, EWeaponMaterial pMaterial = EWeaponMaterial.Wooden)
		{
			Define(pType, EBlockCategory.Block, pDamageType, 0, pMaterial);
		}

		private static void Item(EBlockType pType)
		{
			Define(pType, EBlockCategory.Item, EDamageType.DamageSoft, 0, EWeaponMaterial.Wooden);
		}

		private static void Weapon(EBlockType pType, EWeaponMaterial pMaterial)
		{
			Define(pType, EBlockCategory.Weapon, EDamageType.DamageSoft, 0, pMaterial);
		}

		private static void Armor(EBlockType pType)
		{
			Define(pType, EBlockCategory.Armor, EDamageType.DamageSoft, 0, EWeaponMaterial.Wooden);
		}

		private static void Food(EBlockType pType, int pFood)
		{
			Define(pType, EBlockCategory.Food, EDamageType.DamageSoft, pFood, EWeaponMaterial.Wooden);
		}

		/// <summary>
		/// The definition of a type; a type without one is a gap in this table.
		/// </summary>
		private static SBlockDefinition GetDefinition(EBlockType pType)
		{
			SBlockDefinition definition = definitions[(byte)pType];
			if (!definition.defined)
			{
				throw new ArgumentException("Block type " + pType + " is not registered in CConfigBlocks", "pType");
			}
			return definition;
		}
		#endregion Definitions

		#region Public
		/// <summary>
		/// Creates the block data of every type (keeping data created earlier, which the world may
		/// already hold) and drops their cached textures and icons, so they are cut from the texture
		/// pack chosen now.
		/// </summary>
		public static void Init()
		{
			foreach (EBlockType type in Enum.GetValues(typeof(EBlockType)))
			{
				CBlockDataBase data = GetBlockData(type);
				if (data != null)
				{
					data.ClearCache();
				}
			}
		}

		/// <summary>
		/// Forgets the cached textures and icons and the block data itself; the next game creates
		/// fresh data with its own prefab models.
		/// </summary>
		public static void ClearCache()
		{
			for (int i = 0; i < blocksData.Length; i++)
			{
				if (blocksData[i] != null)
				{
					blocksData[i].ClearCache();
					blocksData[i] = null;
				}
			}
		}

		/// <summary>
		/// The block data of a type, created on first use and then shared (block data holds no
		/// per-block state). None, the empty cell and the empty hand, has none: null.
		/// </summary>
		public static CBlockDataBase GetBlockData(EBlockType pType)
		{
			if (pType == EBlockType.None)
			{
				return null;
			}
			CBlockDataBase data = blocksData[(byte)pType];
			if (data == null)
			{
				data = CreateBlockData(pType);
				data.SetType(pType);
				blocksData[(byte)pType] = data;
			}
			return data;
		}

		public static EBlockCategory GetBlockCategory(EBlockType pType)
		{
			if (pType == EBlockType.None)
			{
				return EBlockCategory.None;
			}
			return GetDefinition(pType).category;
		}

		/// <summary>
		/// The inventory icon of a type; None has none.
		/// </summary>
		public static Sprite GetBlockSprite(EBlockType pType)
		{
			CBlockDataBase data = GetBlockData(pType);
			return data != null ? data.sprite : null;
		}

		/// <summary>
		/// Health gained by eating one piece: 0 for anything that is not food, negative for food
		/// that harms.
		/// </summary>
		public static int GetFoodData(EBlockType pType)
		{
			if (pType == EBlockType.None)
			{
				return 0;
			}
			return GetDefinition(pType).food;
		}

		public static EDamageType GetDamageType(EBlockType pType)
		{
			if (pType == EBlockType.None)
			{
				return EDamageType.DamageNone;
			}
			return GetDefinition(pType).damageType;
		}

		/// <summary>
		/// Material of a weapon or tool (it picks the model and the arrows of a bow). Wooden for
		/// wooden things and for everything that is no weapon.
		/// </summary>
		public static EWeaponMaterial GetWeaponMaterial(EBlockType pType)
		{
			if (pType == EBlockType.None)
			{
				return EWeaponMaterial.Wooden;
			}
			return GetDefinition(pType).weaponMaterial;
		}

		/// <summary>
		/// Spikes hurt whoever walks into them and give nothing back when broken.
		/// </summary>
		public static bool IsBlockSpikes(EBlockType pType)
		{
			return pType == EBlockType.WoodSpikes;
		}

		public static bool IsBlockDoor(EBlockType pType)
		{
			switch (pType)
			{
				case EBlockType.DoorWood:
				case EBlockType.DoorIron:
				case EBlockType.DoorGold:
				case EBlockType.DoorDia:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Plants that grow on the surface; the ground levelled under a building may replace them.
		/// </summary>
		public static bool IsBlockPlantOrMushroom(EBlockType pType)
		{
			switch (pType)
			{
				case EBlockType.Cactus:
				case EBlockType.GreenBush:
				case EBlockType.YellowBush:
				case EBlockType.WinterWeeds:
				case EBlockType.WinterGrass:
				case EBlockType.Mushroom1:
				case EBlockType.Mushroom2:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// True for types drawn from a prefab model; such blocks turn in four facings only.
		/// </summary>
		public static bool HasBlockGameobjectModel(EBlockType pType)
		{
			return GetBlockData(pType) is CGameObjectBlockData;
		}

		/// <summary>
		/// Things of these categories are shown flat in the hand and are never built.
		/// </summary>
		public static bool IsBlockBillboard(EBlockCategory pCategory)
		{
			return (pCategory & (EBlockCategory.Armor | EBlockCategory.Food | EBlockCategory.Item)) != 0;
		}
		#endregion Public

		#region Block data
		/// <summary>
		/// Tile of the given index in a 16 x 16 atlas.
		/// </summary>
		private static CPosition2 Tile(int pIndex)
		{
			return new CPosition2(pIndex % CBlockDataBase.ATLAS_TILES, pIndex / CBlockDataBase.ATLAS_TILES);
		}

		private static CPosition2 Tile(EBlockType pType)
		{
			return Tile((byte)pType);
		}

		/// <summary>
		/// A solid cube of the given health: mesh collider, not rebuildable.
		/// </summary>
		private static CBlockDataBase.SBlockInfo Solid(short pHealth)
		{
			return new CBlockDataBase.SBlockInfo(pHealth, true);
		}

		/// <summary>
		/// Something that can be walked through and built over (plants, water): no mesh collider,
		/// only a trigger box so the hand can aim at it, rebuildable, see-through pixels.
		/// </summary>
		private static CBlockDataBase.SBlockInfo Soft(short pHealth)
		{
			return new CBlockDataBase.SBlockInfo(pHealth, false, true, true, true, true, CBlockDataBase.DEFAULT_RANGE, true);
		}

		/// <summary>
		/// A model with its own mesh collider and a trigger box for aiming.
		/// </summary>
		private static CBlockDataBase.SBlockInfo Model(short pHealth)
		{
			return new CBlockDataBase.SBlockInfo(pHealth, true, true, true);
		}

		private static CBlockDataBase Cube(EBlockType pType, CBlockDataBase.SBlockInfo pInfo)
		{
			return new CCubeBlockData(Tile(pType), pInfo, Tile(pType));
		}

		private static CBlockDataBase Cube(EBlockType pType, CBlockDataBase.SBlockInfo pInfo, int pTopTile, CPosition2 pBottomTile)
		{
			return new CCubeBlockData(Tile(pType), pInfo, Tile(pTopTile), pBottomTile, Tile(pType));
		}

		private static CBlockDataBase Plant(EBlockType pType, short pHealth)
		{
			return new CPlantBlockData(Tile(pType), Soft(pHealth), Tile(pType));
		}

		private static CBlockDataBase Flat(EBlockType pType, short pHealth)
		{
			return new CItemBlockData(Tile(pType), new CBlockDataBase.SBlockInfo(pHealth, false, true, false, true, false, CBlockDataBase.DEFAULT_RANGE, true), Tile(pType));
		}

		private static CBlockDataBase Prefab(EBlockType pType, CBlockDataBase.SBlockInfo pInfo, params CPosition3[] pCells)
		{
			CPosition2 tile = Tile(pType);
			Vector2 uvOffset = new Vector2(tile.x * CBlockDataBase.TILE_SIZE, tile.y * CBlockDataBase.TILE_SIZE);
			return new CGameObjectBlockData(tile, uvOffset, pType.ToString(), pInfo, pCells);
		}

		/// <summary>
		/// New block data of a type.
		/// </summary>
		private static CBlockDataBase CreateBlockData(EBlockType pType)
		{
			switch (pType)
			{
				case EBlockType.Placeholder:
					// Health is the main cell's; a placeholder only needs to exist.
					return new CPlaceholderBlockData(new CBlockDataBase.SBlockInfo(1, false));
				case EBlockType.Bedrock:
					return Cube(pType, Solid(IMMORTAL_HEALTH));
				case EBlockType.Stones:
					return Cube(pType, Solid(30));
				case EBlockType.SandStones:
					return Cube(pType, Solid(25));
				case EBlockType.GroundDark:
					return Cube(pType, Solid(12));
				case EBlockType.Ground:
				case EBlockType.Earth:
					return Cube(pType, Solid(10));
				case EBlockType.Grass:
					return Cube(pType, Solid(10), TILE_GRASS_TOP, Tile(EBlockType.Ground));
				case EBlockType.Sand:
					return Cube(pType, Solid(8));
				case EBlockType.SnowGround:
					return Cube(pType, Solid(10), TILE_SNOW_GROUND_TOP, Tile(EBlockType.Ground));
				case EBlockType.Water:
				case EBlockType.Water01:
					// Water can be walked through and built over.
					return Cube(pType, Soft(IMMORTAL_HEALTH));
				case EBlockType.Coal:
					return Cube(pType, Solid(30));
				case EBlockType.Iron:
					return Cube(pType, Solid(35));
				case EBlockType.Gold:
					return Cube(pType, Solid(40));
				case EBlockType.Ruby:
					return Cube(pType, Solid(45));
				case EBlockType.Diamond:
					return Cube(pType, Solid(50));
				case EBlockType.WoodLog:
					return Cube(pType, Solid(20), TILE_WOOD_LOG_TOP, Tile(TILE_WOOD_LOG_TOP));
				case EBlockType.BigOakLog:
					return Cube(pType, Solid(25), TILE_BIG_OAK_LOG_TOP, Tile(TILE_BIG_OAK_LOG_TOP));
				case EBlockType.Leaves:
				case EBlockType.SnowLeaves:
					return Cube(pType, Solid(4).ContainsAlpha(true));
				case EBlockType.DarkMaterial:
					return Cube(pType, Solid(IMMORTAL_HEALTH));
				case EBlockType.Generator:
					return new CCubeBlockData(Tile(pType), Solid(40), Tile(pType), Tile(pType), Tile(pType), Tile(TILE_GENERATOR_FRONT));
				case EBlockType.HighScaleGenerator:
					return new CCubeBlockData(Tile(pType), Solid(50), Tile(pType), Tile(pType), Tile(pType), Tile(TILE_HIGH_SCALE_GENERATOR_FRONT));
				case EBlockType.ChemicalBarrel:
					return Cube(pType, Solid(30), TILE_CHEMICAL_BARREL_TOP, Tile(TILE_CHEMICAL_BARREL_TOP));
				case EBlockType.PlankWood:
					return Cube(pType, Solid(20));
				case EBlockType.PlankBigOak:
					return Cube(pType, Solid(25));
				case EBlockType.GreyBrick:
				case EBlockType.RedBrick:
					return Cube(pType, Solid(35));
				case EBlockType.Cactus:
					return Cube(pType, Solid(8), TILE_CACTUS_TOP, Tile(TILE_CACTUS_TOP));
				case EBlockType.GreenBush:
				case EBlockType.YellowBush:
				case EBlockType.WinterWeeds:
				case EBlockType.WinterGrass:
				case EBlockType.Mushroom1:
				case EBlockType.Mushroom2:
					return Plant(pType, 2);
				case EBlockType.SnowTree:
					return Cube(pType, Solid(4));
				case EBlockType.Furnace:
					return new CCubeBlockData(Tile(pType), Solid(35), Tile(pType), Tile(pType), Tile(pType), Tile(TILE_FURNACE_FRONT));
				case EBlockType.CraftingTable:
					return new CCubeBlockData(Tile(pType), Solid(20), Tile(TILE_CRAFTING_TABLE_TOP), Tile(EBlockType.PlankWood), Tile(pType), Tile(TILE_CRAFTING_TABLE_FRONT));
				case EBlockType.Torch:
					return Prefab(pType, Model(2), CPosition3.zero);
				case EBlockType.LightPost:
					return Prefab(pType, Model(30), CPosition3.zero, CPosition3.up);
				case EBlockType.Fence01:
				{
					CPosition2 tile = Tile(pType);
					Vector2 uvOffset = new Vector2(tile.x * CBlockDataBase.TILE_SIZE, tile.y * CBlockDataBase.TILE_SIZE);
					return new CGameObjectFenceData(tile, uvOffset, "Fence01NoSide", "Fence01OneSide", "Fence01TwoSides", "Fence01ThreeSides", "Fence01FourSides", "Fence01TwoSides90", Model(15));
				}
				case EBlockType.DoorWood:
					return Prefab(pType, Model(20), CPosition3.zero, CPosition3.up);
				case EBlockType.DoorIron:
				case EBlockType.DoorGold:
					return Prefab(pType, Model(40), CPosition3.zero, CPosition3.up);
				case EBlockType.DoorDia:
					return Prefab(pType, Model(60), CPosition3.zero, CPosition3.up);
				case EBlockType.Bed:
					return Prefab(pType, Model(20), CPosition3.zero, CPosition3.forward);
				case EBlockType.Chest:
					return Prefab(pType, Model(20), CPosition3.zero);
				case EBlockType.WoodSpikes:
					// A solid box and no mesh collider, so bodies bump into the spikes and get hurt.
					return Prefab(pType, new CBlockDataBase.SBlockInfo(10, false, true, true), CPosition3.zero);
			}

			switch (GetDefinition(pType).category)
			{
				case EBlockCategory.Weapon:
					return Flat(pType, 100);
				case EBlockCategory.Armor:
					return Flat(pType, ArmorDurability(pType));
				default:
					// Materials, ammunition and food.
					return Flat(pType, 1);
			}
		}

		/// <summary>
		/// Durability of an armour piece, shown in the armour tab of crafting.
		/// </summary>
		private static short ArmorDurability(EBlockType pType)
		{
			switch (pType)
			{
				case EBlockType.GoldHelmet:
				case EBlockType.GoldVest:
				case EBlockType.GoldPants:
				case EBlockType.GoldBoots:
					return 200;
				case EBlockType.DiaHelmet:
				case EBlockType.DiaVest:
				case EBlockType.DiaPants:
				case EBlockType.DiaBoots:
					return 300;
				default:
					return 150;
			}
		}
		#endregion Block data
	}
}
