namespace CraftingDead
{
	/// <summary>
	/// Soft blocks (earth, sand, grass, snow): a shovel digs them three times as fast as anything
	/// else.
	/// </summary>
	public class CDamageSoftHandler : CDamageHandlerBase
	{
		private const int SHOVEL_MULTIPLIER = 3;

		public CDamageSoftHandler(short pHealth, short pMaxHealth) : base(pHealth, pMaxHealth)
		{
		}

		/// <summary>
		/// Example: a shovel dealing 4 takes 12 health, a knife dealing 6 takes 6.
		/// </summary>
		protected override int ComputeDamage(DamageInfo pDamageInfo)
		{
			return pDamageInfo.type == EWeaponType.Shovel ? pDamageInfo.damage * SHOVEL_MULTIPLIER : pDamageInfo.damage;
		}
	}
}
