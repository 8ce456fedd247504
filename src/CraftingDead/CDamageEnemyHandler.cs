using System;

namespace CraftingDead
{
	/// <summary>
	/// Health and armour of a living creature: every NPC and, despite the name, the player. Armour
	/// is a percentage (0 to 100) of each hit's damage that is absorbed.
	/// </summary>
	public class CDamageEnemyHandler : CDamageHandlerBase
	{
		/// <summary>
		/// Armour is a percentage, so it never exceeds 100.
		/// </summary>
		public const int MAX_ARMOR = 100;

		/// <summary>
		/// The player passes pImmortal outside survival mode: hits are still recorded as the last
		/// source, but health does not change.
		/// </summary>
		public CDamageEnemyHandler(short pHealth, short pMaxHealth, short pArmor, bool pImmortal = false) : base(pHealth, pMaxHealth, pImmortal)
		{
			armor = ClampArmor(pArmor);
		}

		public short armor { get; private set; }

		/// <summary>
		/// The source of the latest hit, kept so an NPC knows the player hit it last.
		/// </summary>
		public DamageSource lastDamageSource { get; private set; }

		public override void Damage(DamageInfo pDamageInfo)
		{
			if (dead) return;

			lastDamageSource = pDamageInfo.source;
			base.Damage(pDamageInfo);
		}

		/// <summary>
		/// Armour absorbs its percentage of the damage in whole points (rounded down), but a hit with
		/// any damage always takes at least 1 health. Example: 10 damage against 25 % armour takes
		/// 8 (2.5 absorbed counts as 2); 3 damage against 80 % takes 1.
		/// </summary>
		protected override int ComputeDamage(DamageInfo pDamageInfo)
		{
			int damage = pDamageInfo.damage;
			if (damage <= 0) return 0;

			int absorbed = damage * armor / 100;
			return Math.Max(1, damage - absorbed);
		}

		/// <summary>
		/// Adds health up to maxHealth. A negative value (bad food) takes health away and can kill,
		/// except when immortal. A dead creature is not brought back by healing.
		/// </summary>
		public void GainHealth(int pValue)
		{
			if (dead) return;
			if (pValue < 0 && immortal) return;

			health = (short)Math.Max(0, Math.Min(maxHealth, health + pValue));
		}

		public void GainArmor(int pValue)
		{
			armor = ClampArmor(armor + pValue);
		}

		public void LoseArmor(int pValue)
		{
			armor = ClampArmor(armor - pValue);
		}

		/// <summary>
		/// Sets the armour directly, e.g. to the sum of the worn pieces.
		/// </summary>
		public void UpdateArmor(int pValue)
		{
			armor = ClampArmor(pValue);
		}

		private static short ClampArmor(int pValue)
		{
			return (short)Math.Max(0, Math.Min(MAX_ARMOR, pValue));
		}
	}
}
