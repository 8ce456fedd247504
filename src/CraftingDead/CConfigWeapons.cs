using System.Collections.Generic;

namespace CraftingDead
{
	/// <summary>
	/// Weapon table: the damage, kind, knock-back and speed of every weapon item, and the arrows
	/// bows shoot. Anything not in the table hits like the bare hand.
	/// </summary>
	public static class CConfigWeapons
	{
		/// <summary>
		/// The bare hand: 1 damage and a light push.
		/// </summary>
		public static readonly WeaponInfo C_HAND_WEAPON_INFO = new WeaponInfo(1, EWeaponType.Hand, 0.1f);

		// Stone < Iron < Gold < Diamond. Knives and spears are the fighting weapons; the tools
		// hit weaker but multiply against their block material (see the CDamage*Handler classes).
		private static readonly Dictionary<EBlockType, WeaponInfo> weaponInfos = new Dictionary<EBlockType, WeaponInfo>(new EBlockComparer())
		{
			{ EBlockType.StoneKnife,    new WeaponInfo(6,  EWeaponType.Knife,   0.2f, 0.12f) },
			{ EBlockType.IronKnife,     new WeaponInfo(8,  EWeaponType.Knife,   0.2f, 0.12f) },
			{ EBlockType.GoldKnife,     new WeaponInfo(10, EWeaponType.Knife,   0.2f, 0.12f) },
			{ EBlockType.DiaKnife,      new WeaponInfo(14, EWeaponType.Knife,   0.2f, 0.12f) },

			{ EBlockType.StoneSpear,    new WeaponInfo(8,  EWeaponType.Spear,   0.4f, 0.2f) },
			{ EBlockType.IronSpear,     new WeaponInfo(11, EWeaponType.Spear,   0.4f, 0.2f) },
			{ EBlockType.GoldSpear,     new WeaponInfo(14, EWeaponType.Spear,   0.4f, 0.2f) },
			{ EBlockType.DiaSpear,      new WeaponInfo(18, EWeaponType.Spear,   0.4f, 0.2f) },

			{ EBlockType.StoneShovel,   new WeaponInfo(3,  EWeaponType.Shovel,  0.2f) },
			{ EBlockType.IronShovel,    new WeaponInfo(4,  EWeaponType.Shovel,  0.2f) },
			{ EBlockType.GoldShovel,    new WeaponInfo(5,  EWeaponType.Shovel,  0.2f) },
			{ EBlockType.DiaShovel,     new WeaponInfo(7,  EWeaponType.Shovel,  0.2f) },

			{ EBlockType.StoneAxe,      new WeaponInfo(5,  EWeaponType.Axe,     0.3f) },
			{ EBlockType.IronAxe,       new WeaponInfo(7,  EWeaponType.Axe,     0.3f) },
			{ EBlockType.GoldAxe,       new WeaponInfo(9,  EWeaponType.Axe,     0.3f) },
			{ EBlockType.DiaAxe,        new WeaponInfo(12, EWeaponType.Axe,     0.3f) },

			{ EBlockType.StonePickAxe,  new WeaponInfo(4,  EWeaponType.PickAxe, 0.2f) },
			{ EBlockType.IronPickAxe,   new WeaponInfo(5,  EWeaponType.PickAxe, 0.2f) },
			{ EBlockType.GoldPickAxe,   new WeaponInfo(6,  EWeaponType.PickAxe, 0.2f) },
			{ EBlockType.DiaPickAxe,    new WeaponInfo(8,  EWeaponType.PickAxe, 0.2f) },

			{ EBlockType.StoneHammer,   new WeaponInfo(5,  EWeaponType.Hammer,  0.5f, 0.25f) },
			{ EBlockType.IronHammer,    new WeaponInfo(7,  EWeaponType.Hammer,  0.5f, 0.25f) },
			{ EBlockType.GoldHammer,    new WeaponInfo(9,  EWeaponType.Hammer,  0.5f, 0.25f) },
			{ EBlockType.DiaHammer,     new WeaponInfo(12, EWeaponType.Hammer,  0.5f, 0.25f) },

			// The damage of one arrow shot from this bow.
			{ EBlockType.StoneBow,      new WeaponInfo(10, EWeaponType.Bow,     0.3f) },

			// What spikes deal to a player or an NPC touching them.
			{ EBlockType.WoodSpikes,    new WeaponInfo(5,  EWeaponType.Spikes) },
		};

		/// <summary>
		/// Only stone arrows exist; a bow of any other material falls back to them, as the refund
		/// of a failed shot does (CHandPicker.Shoot).
		/// </summary>
		private static readonly Dictionary<EWeaponMaterial, EBlockType> arrowTypes = new Dictionary<EWeaponMaterial, EBlockType>
		{
			{ EWeaponMaterial.Stone, EBlockType.StoneArrow },
		};

		/// <summary>
		/// Weapon info of an item; items that are not weapons hit like the bare hand.
		/// </summary>
		public static WeaponInfo GetWeaponInfo(EBlockType pType)
		{
			return weaponInfos.TryGetValue(pType, out WeaponInfo info) ? info : C_HAND_WEAPON_INFO;
		}

		/// <summary>
		/// True when the item is a weapon of that kind, e.g. (StoneBow, Bow).
		/// </summary>
		public static bool IsWeaponType(EBlockType pBlockType, EWeaponType pWeaponType)
		{
			return weaponInfos.TryGetValue(pBlockType, out WeaponInfo info) && info.type == pWeaponType;
		}

		/// <summary>
		/// The arrow item a bow of this material uses up.
		/// </summary>
		public static EBlockType GetArrowType(EWeaponMaterial pBowMaterial)
		{
			return arrowTypes.TryGetValue(pBowMaterial, out EBlockType arrow) ? arrow : EBlockType.StoneArrow;
		}
	}
}
