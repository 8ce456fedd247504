namespace CraftingDead
{
	/// <summary>
	/// How a block takes damage: it picks the block's damage handler (soft, wood, hard, or the shared
	/// immortal one for DamageNone) and the sound of a hit. DamageSoft is 0, the fallback of both.
	/// </summary>
	public enum EDamageType
	{
		DamageSoft = 0,
		DamageWood = 1,
		DamageHard = 2,
		DamageNone = 3,
	}
}
