namespace CraftingDead
{
	/// <summary>
	/// Pooled particle effects; the number is the pool id set on each effect prefab, and the pool
	/// rejects 0, so values start at 1.
	/// </summary>
	public enum EParticleType
	{
		BloodRed = 1,
		BloodBlue = 2,
	}
}
