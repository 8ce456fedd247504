namespace CraftingDead
{
	/// <summary>
	/// Wooden blocks (planks, trunks, wooden doors, spikes): an axe chops them three times as fast
	/// as anything else.
	/// </summary>
	public class CDamageWoodHandler : CDamageHandlerBase
	{
		private const int AXE_MULTIPLIER = 3;

		public CDamageWoodHandler(short pHealth, short pMaxHealth) : base(pHealth, pMaxHealth)
		{
		}

		protected override int ComputeDamage(DamageInfo pDamageInfo)
		{
			return pDamageInfo.type == EWeaponType.Axe ? pDamageInfo.damage * AXE_MULTIPLIER : pDamageInfo.damage;
		}
	}
}
