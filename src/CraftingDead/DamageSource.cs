using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// Who dealt a hit: the attacker's transform, the weapon object when it is a separate one (a
	/// flying arrow) and the attacker as a damageable. The default value is "no source", which is
	/// what spikes and other world damage carry.
	/// </summary>
	public struct DamageSource
	{
		/// <summary>
		/// The attacking creature; knock-back and flight are computed from its position.
		/// </summary>
		public readonly Transform attacker;

		/// <summary>
		/// The object that actually struck, such as an arrow; null for melee hits.
		/// </summary>
		public readonly Transform weapon;

		/// <summary>
		/// The attacker as a damageable, so a hit NPC can tell the player from another NPC.
		/// </summary>
		public readonly IDamageable damageable;

		public DamageSource(Transform pAttacker, IDamageable pDamageable) : this(pAttacker, null, pDamageable)
		{
		}

		public DamageSource(Transform pAttacker, Transform pWeapon, IDamageable pDamageable)
		{
			attacker = pAttacker;
			weapon = pWeapon;
			damageable = pDamageable;
		}

		/// <summary>
		/// A source counts only while its attacker exists; the default value and a source whose
		/// attacker has been destroyed are false.
		/// </summary>
		public static implicit operator bool(DamageSource pSource)
		{
			return pSource.attacker != null;
		}
	}
}
