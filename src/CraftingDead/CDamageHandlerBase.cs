using System;

namespace CraftingDead
{
	/// <summary>
	/// Health bookkeeping of one damageable thing. Subclasses decide how much of a hit's damage
	/// actually counts (tool against block material, armour of a creature). An immortal handler
	/// keeps its health whatever hits it.
	/// </summary>
	public abstract class CDamageHandlerBase
	{
		/// <summary>
		/// Hits and kills leave an immortal handler unchanged.
		/// </summary>
		protected readonly bool immortal;

		protected CDamageHandlerBase(short pHealth, short pMaxHealth, bool pImmortal = false)
		{
			health = pHealth;
			maxHealth = pMaxHealth;
			immortal = pImmortal;
		}

		public short health { get; protected set; }

		public short maxHealth { get; }

		public bool alive => health > 0;

		public bool dead => health <= 0;

		/// <summary>
		/// Lowers health by the damage the subclass computes for this hit. Health never drops below
		/// 0, a dead target takes no further damage and an immortal one none at all.
		/// </summary>
		public virtual void Damage(DamageInfo pDamageInfo)
		{
			if (dead || immortal) return;

			LoseHealth(ComputeDamage(pDamageInfo));
		}

		/// <summary>
		/// Kills at once, whatever health is left, unless immortal.
		/// </summary>
		public void Die()
		{
			if (immortal) return;

			health = 0;
		}

		/// <summary>
		/// The health this hit takes away; by default the hit's own damage.
		/// </summary>
		protected virtual int ComputeDamage(DamageInfo pDamageInfo)
		{
			return pDamageInfo.damage;
		}

		protected void LoseHealth(int pAmount)
		{
			if (pAmount <= 0) return;

			health = (short)Math.Max(0, health - pAmount);
		}
	}
}
