using System.Collections.Generic;

namespace CraftingDead
{
	/// <summary>
	/// Armour table: which body slot each armour item goes to and how many percent of damage it
	/// absorbs. The worn pieces add up (CArmorManager) and the sum is the player's armour; a full
	/// diamond set absorbs 65 %.
	/// </summary>
	public static class CConfigArmor
	{
		/// <summary>
		/// Body slot; the number is the index of the slot in the armour menu (CArmorManager's
		/// playerArmor), so the order is fixed.
		/// </summary>
		public enum EArmorType
		{
			Helmet = 0,
			Vest = 1,
			Pants = 2,
			Boots = 3,
		}

		public static readonly Dictionary<EBlockType, EArmorType> armorCategory = new Dictionary<EBlockType, EArmorType>(new EBlockComparer())
		{
			{ EBlockType.IronHelmet,  EArmorType.Helmet },
			{ EBlockType.IronVest,    EArmorType.Vest },
			{ EBlockType.IronPants,   EArmorType.Pants },
			{ EBlockType.IronBoots,   EArmorType.Boots },

			{ EBlockType.GoldHelmet,  EArmorType.Helmet },
			{ EBlockType.GoldVest,    EArmorType.Vest },
			{ EBlockType.GoldPants,   EArmorType.Pants },
			{ EBlockType.GoldBoots,   EArmorType.Boots },

			{ EBlockType.DiaHelmet,   EArmorType.Helmet },
			{ EBlockType.DiaVest,     EArmorType.Vest },
			{ EBlockType.DiaPants,    EArmorType.Pants },
			{ EBlockType.DiaBoots,    EArmorType.Boots },
		};

		/// <summary>
		/// Percent of damage each piece absorbs. Full sets: iron 25 %, gold 40 %, diamond 65 %.
		/// </summary>
		public static readonly Dictionary<EBlockType, int> armorPower = new Dictionary<EBlockType, int>(new EBlockComparer())
		{
			{ EBlockType.IronHelmet,  5 },
			{ EBlockType.IronVest,    10 },
			{ EBlockType.IronPants,   7 },
			{ EBlockType.IronBoots,   3 },

			{ EBlockType.GoldHelmet,  8 },
			{ EBlockType.GoldVest,    15 },
			{ EBlockType.GoldPants,   11 },
			{ EBlockType.GoldBoots,   6 },

			{ EBlockType.DiaHelmet,   12 },
			{ EBlockType.DiaVest,     25 },
			{ EBlockType.DiaPants,    18 },
			{ EBlockType.DiaBoots,    10 },
		};
	}
}
