using System;
using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// One hit: how much, with what kind of weapon, how hard it pushes and who dealt it. A value
	/// type, so a receiver may change its copy (the player's damage override) without touching the
	/// attacker's stored info.
	/// </summary>
	[Serializable]
	public struct DamageInfo
	{
		/// <summary>
		/// A null source leaves the hit without a source, as for spikes.
		/// </summary>
		public DamageInfo(int pDamage, EWeaponType pType, float pForce = 0f, DamageSource? pSource = null)
		{
			damage = pDamage;
			damageToPlayer = 0;
			type = pType;
			force = pForce;
			source = pSource ?? default(DamageSource);
		}

		[Tooltip("Hodnota damage")]
		public int damage;

		[Tooltip("Damage hraci; pokud je vetsi nez 0, nahradi hodnotu damage pri zasahu hrace")]
		public int damageToPlayer;

		[Tooltip("Typ zbrane")]
		public EWeaponType type;

		[Tooltip("Sila odhodenia")]
		public float force;

		/// <summary>
		/// Set at run time by the attacker, never stored in a prefab or a save.
		/// </summary>
		[NonSerialized]
		public DamageSource source;
	}
}
