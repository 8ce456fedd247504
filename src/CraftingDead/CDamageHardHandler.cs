namespace CraftingDead
{
	/// <summary>
	/// Hard blocks (stone, ores, bricks, metal doors): a pickaxe breaks them three times and a
	/// hammer twice as fast as anything else.
	/// </summary>
	public class CDamageHardHandler : CDamageHandlerBase
	{
		private const int PICKAXE_MULTIPLIER = 3;
		private const int HAMMER_MULTIPLIER = 2;

		public CDamageHardHandler(short pHealth, short pMaxHealth) : base(pHealth, pMaxHealth)
		{
		}

		protected override int ComputeDamage(DamageInfo pDamageInfo)
		{
			switch (pDamageInfo.type)
			{
				case EWeaponType.PickAxe:
					return pDamageInfo.damage * PICKAXE_MULTIPLIER;
				case EWeaponType.Hammer:
					return pDamageInfo.damage * HAMMER_MULTIPLIER;
				default:
					return pDamageInfo.damage;
			}
		}
	}
}
