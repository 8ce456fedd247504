/*
 * Builds the crafting recipe tables once, in the static constructor, and answers lookups on them.
 * Each recipe goes through Add, which puts one entry into each of the three dictionaries, so the
 * product, resource and category tables always hold the same set of recipes. AddToolSet expands a
 * material into six tool recipes from fixed per-position amount and time tables, scaled by a
 * per-material time factor. The three getters read only the category table and throw
 * KeyNotFoundException for a recipe that was never registered.
 */
using System.Collections.Generic;
using CraftingDead;

namespace Common
{
	/// <summary>
	/// Crafting recipes: for each recipe its product (type, amount, time in seconds), the
	/// resources it takes, its tab, the station it needs and whether it is a favourite (listed
	/// first in its tab).
	/// </summary>
	public static class CConfigCrafting
	{
		/// <summary>Product and production time of each recipe.</summary>
		public static readonly Dictionary<ECraftingCombo, SProduct> craftingCombosProducts = new Dictionary<ECraftingCombo, SProduct>(new ECraftingComboComparer());
		/// <summary>Resources each recipe takes from the inventory.</summary>
		public static readonly Dictionary<ECraftingCombo, SResource[]> craftingCombosResources = new Dictionary<ECraftingCombo, SResource[]>(new ECraftingComboComparer());
		/// <summary>Tab, station and favourite flag of each recipe.</summary>
		public static readonly Dictionary<ECraftingCombo, SCraftingCategory> craftingCombosCategory = new Dictionary<ECraftingCombo, SCraftingCategory>(new ECraftingComboComparer());

		/// <summary>
		/// Field initializers run before this body, so the dictionaries exist when Add is called;
		/// an exception here, such as a recipe added twice, makes the whole class unusable for the
		/// rest of the run.
		/// </summary>
		static CConfigCrafting()
		{
			// Short local aliases keep each recipe on one line; ANY stands for
			// ECraftingSource.None, a recipe that needs no station.
			const ECraftingTab B = ECraftingTab.Block;
			const ECraftingTab F = ECraftingTab.Food;
			const ECraftingTab A = ECraftingTab.Armor;
			const ECraftingTab W = ECraftingTab.Weapon;
			const ECraftingSource ANY = ECraftingSource.None;
			const ECraftingSource TABLE = ECraftingSource.CraftingTable;
			const ECraftingSource FURNACE = ECraftingSource.Furnace;

			// Blocks
			Add(ECraftingCombo.PlankWood, EBlockType.PlankWood, 4, 1f, B, ANY, true, R(EBlockType.WoodLog, 1));
			// Example row: one big oak log gives 4 planks in 1 second, in the Block tab, with no
			// station, not a favourite.
			Add(ECraftingCombo.PlankBigOak, EBlockType.PlankBigOak, 4, 1f, B, ANY, false, R(EBlockType.BigOakLog, 1));
			Add(ECraftingCombo.CraftingTable, EBlockType.CraftingTable, 1, 2f, B, ANY, true, R(EBlockType.PlankWood, 4));
			Add(ECraftingCombo.Furnace, EBlockType.Furnace, 1, 4f, B, TABLE, true, R(EBlockType.Stones, 8));
			Add(ECraftingCombo.Chest, EBlockType.Chest, 1, 3f, B, TABLE, true, R(EBlockType.PlankWood, 8));
			// Several resources are passed as separate params arguments; their order is the order
			// of the stored array.
			Add(ECraftingCombo.Torch, EBlockType.Torch, 4, 1f, B, ANY, true, R(EBlockType.Coal, 1), R(EBlockType.PlankWood, 1));
			Add(ECraftingCombo.LightPost, EBlockType.LightPost, 1, 3f, B, TABLE, false, R(EBlockType.Iron, 2), R(EBlockType.Torch, 1));
			Add(ECraftingCombo.Fence01, EBlockType.Fence01, 2, 2f, B, TABLE, false, R(EBlockType.PlankWood, 4));
			Add(ECraftingCombo.DoorWood, EBlockType.DoorWood, 1, 3f, B, TABLE, false, R(EBlockType.PlankWood, 6));
			Add(ECraftingCombo.DoorIron, EBlockType.DoorIron, 1, 5f, B, TABLE, false, R(EBlockType.Iron, 6));
			Add(ECraftingCombo.DoorGold, EBlockType.DoorGold, 1, 5f, B, TABLE, false, R(EBlockType.Gold, 6));
			Add(ECraftingCombo.DoorDia, EBlockType.DoorDia, 1, 8f, B, TABLE, false, R(EBlockType.Diamond, 6));
			Add(ECraftingCombo.Bed, EBlockType.Bed, 1, 4f, B, TABLE, false, R(EBlockType.PlankWood, 3), R(EBlockType.Leaves, 3));
			Add(ECraftingCombo.WoodSpikes, EBlockType.WoodSpikes, 1, 3f, B, TABLE, false, R(EBlockType.PlankWood, 4));
			Add(ECraftingCombo.GreyBrick, EBlockType.GreyBrick, 4, 4f, B, FURNACE, false, R(EBlockType.Stones, 4));
			Add(ECraftingCombo.RedBrick, EBlockType.RedBrick, 4, 4f, B, FURNACE, false, R(EBlockType.Sand, 2), R(EBlockType.Ground, 2));
			Add(ECraftingCombo.SandStones, EBlockType.SandStones, 1, 2f, B, ANY, false, R(EBlockType.Sand, 4));

			// Food
			Add(ECraftingCombo.CookedMeat, EBlockType.CookedMeat, 1, 5f, F, FURNACE, true, R(EBlockType.RawMeat, 1));

			// Armour
			Add(ECraftingCombo.IronHelmet, EBlockType.IronHelmet, 1, 5f, A, TABLE, false, R(EBlockType.Iron, 5));
			// The only favourite of the Armor tab.
			Add(ECraftingCombo.IronVest, EBlockType.IronVest, 1, 8f, A, TABLE, true, R(EBlockType.Iron, 8));
			Add(ECraftingCombo.IronPants, EBlockType.IronPants, 1, 7f, A, TABLE, false, R(EBlockType.Iron, 7));
			Add(ECraftingCombo.IronBoots, EBlockType.IronBoots, 1, 4f, A, TABLE, false, R(EBlockType.Iron, 4));
			Add(ECraftingCombo.GoldHelmet, EBlockType.GoldHelmet, 1, 6f, A, TABLE, false, R(EBlockType.Gold, 5));
			Add(ECraftingCombo.GoldVest, EBlockType.GoldVest, 1, 10f, A, TABLE, false, R(EBlockType.Gold, 8));
			Add(ECraftingCombo.GoldPants, EBlockType.GoldPants, 1, 8f, A, TABLE, false, R(EBlockType.Gold, 7));
			Add(ECraftingCombo.GoldBoots, EBlockType.GoldBoots, 1, 5f, A, TABLE, false, R(EBlockType.Gold, 4));
			Add(ECraftingCombo.DiaHelmet, EBlockType.DiaHelmet, 1, 8f, A, TABLE, false, R(EBlockType.Diamond, 5));
			Add(ECraftingCombo.DiaVest, EBlockType.DiaVest, 1, 12f, A, TABLE, false, R(EBlockType.Diamond, 8));
			Add(ECraftingCombo.DiaPants, EBlockType.DiaPants, 1, 10f, A, TABLE, false, R(EBlockType.Diamond, 7));
			Add(ECraftingCombo.DiaBoots, EBlockType.DiaBoots, 1, 6f, A, TABLE, false, R(EBlockType.Diamond, 4));

			// Weapons and tools: a stone set needs no station, the metal sets need the table.
			Add(ECraftingCombo.StoneArrow, EBlockType.StoneArrow, 4, 1f, W, ANY, true, R(EBlockType.Stones, 1), R(EBlockType.PlankWood, 1));
			Add(ECraftingCombo.StoneBow, EBlockType.StoneBow, 1, 3f, W, ANY, true, R(EBlockType.PlankWood, 3), R(EBlockType.Leaves, 2));
			// Stone set, factor 1: the knife takes 1 stone and 1 plank and 2 × 1 = 2 seconds, with
			// no station.
			AddToolSet(EBlockType.Stones, ANY, 1f,
				new[] { ECraftingCombo.StoneKnife, ECraftingCombo.StoneSpear, ECraftingCombo.StoneShovel, ECraftingCombo.StoneAxe, ECraftingCombo.StonePickAxe, ECraftingCombo.StoneHammer },
				new[] { EBlockType.StoneKnife, EBlockType.StoneSpear, EBlockType.StoneShovel, EBlockType.StoneAxe, EBlockType.StonePickAxe, EBlockType.StoneHammer });
			// Iron set, factor 2: the hammer takes 4 iron and 1 plank and 4 × 2 = 8 seconds, at
			// the table.
			AddToolSet(EBlockType.Iron, TABLE, 2f,
				new[] { ECraftingCombo.IronKnife, ECraftingCombo.IronSpear, ECraftingCombo.IronShovel, ECraftingCombo.IronAxe, ECraftingCombo.IronPickAxe, ECraftingCombo.IronHammer },
				new[] { EBlockType.IronKnife, EBlockType.IronSpear, EBlockType.IronShovel, EBlockType.IronAxe, EBlockType.IronPickAxe, EBlockType.IronHammer });
			AddToolSet(EBlockType.Gold, TABLE, 2.5f,
				new[] { ECraftingCombo.GoldKnife, ECraftingCombo.GoldSpear, ECraftingCombo.GoldShovel, ECraftingCombo.GoldAxe, ECraftingCombo.GoldPickAxe, ECraftingCombo.GoldHammer },
				new[] { EBlockType.GoldKnife, EBlockType.GoldSpear, EBlockType.GoldShovel, EBlockType.GoldAxe, EBlockType.GoldPickAxe, EBlockType.GoldHammer });
			AddToolSet(EBlockType.Diamond, TABLE, 3f,
				new[] { ECraftingCombo.DiaKnife, ECraftingCombo.DiaSpear, ECraftingCombo.DiaShovel, ECraftingCombo.DiaAxe, ECraftingCombo.DiaPickAxe, ECraftingCombo.DiaHammer },
				new[] { EBlockType.DiaKnife, EBlockType.DiaSpear, EBlockType.DiaShovel, EBlockType.DiaAxe, EBlockType.DiaPickAxe, EBlockType.DiaHammer });
		}

		/// <summary>Tab of the recipe.</summary>
		public static ECraftingTab GetComboCategoryTab(ECraftingCombo pCombo)
		{
			// Indexer lookup with no fallback: an unregistered recipe throws instead of returning
			// a default tab.
			return craftingCombosCategory[pCombo].tab;
		}

		/// <summary>Station the recipe needs.</summary>
		public static ECraftingSource GetComboSource(ECraftingCombo pCombo)
		{
			return craftingCombosCategory[pCombo].source;
		}

		/// <summary>The recipe is a favourite (listed first in its tab).</summary>
		public static bool GetComboFavoriteInfo(ECraftingCombo pCombo)
		{
			return craftingCombosCategory[pCombo].isFavorite;
		}

		private static SResource R(EBlockType pType, int pAmount)
		{
			return new SResource(pType, pAmount);
		}

		/// <summary>
		/// pAmount is the count of product made by one craft, and pTime is the production time in
		/// seconds.
		/// </summary>
		private static void Add(ECraftingCombo pCombo, EBlockType pProduct, int pAmount, float pTime, ECraftingTab pTab, ECraftingSource pSource, bool pFavorite, params SResource[] pResources)
		{
			// Dictionary.Add throws ArgumentException on a duplicate key; the first table fails
			// before the others are touched, so the three tables never disagree.
			craftingCombosProducts.Add(pCombo, new SProduct(new SResource(pProduct, pAmount), pTime));
			// Each call site passes separate arguments, so C# builds a new params array for every
			// recipe and no two recipes share one.
			craftingCombosResources.Add(pCombo, pResources);
			craftingCombosCategory.Add(pCombo, new SCraftingCategory(pTab, pSource, pFavorite));
		}

		/// <summary>
		/// Knife, spear, shovel, axe, pickaxe and hammer of one material (in that order): the head
		/// takes 1, 2, 1, 3, 3 and 4 pieces of the material, each handle one plank. The stone
		/// pickaxe is a favourite.
		/// </summary>
		private static void AddToolSet(EBlockType pMaterial, ECraftingSource pSource, float pTimeFactor, ECraftingCombo[] pCombos, EBlockType[] pTools)
		{
			// Both tables are indexed by position, so pCombos and pTools must list knife, spear,
			// shovel, axe, pickaxe and hammer in that order. A longer pCombos overruns these
			// six-entry tables, and a shorter pTools overruns itself.
			int[] materialAmounts = { 1, 2, 1, 3, 3, 4 };
			float[] times = { 2f, 3f, 2f, 3f, 3f, 4f };
			for (int i = 0; i < pCombos.Length; i++)
			{
				// Only one tool across all sets is a favourite: the pickaxe of the stone set.
				bool favorite = pMaterial == EBlockType.Stones && pTools[i] == EBlockType.StonePickAxe;
				// Example: the gold axe takes 3 gold and 1 plank and 3 × 2.5 = 7.5 seconds, and
				// always yields one item in the Weapon tab.
				Add(pCombos[i], pTools[i], 1, times[i] * pTimeFactor, ECraftingTab.Weapon, pSource, favorite, R(pMaterial, materialAmounts[i]), R(EBlockType.PlankWood, 1));
			}
		}
	}
}
