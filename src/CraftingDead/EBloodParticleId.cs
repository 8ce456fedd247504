namespace CraftingDead
{
	/// <summary>
	/// Blood effects asked from the particle pool; each value is the pool id of its effect, so it
	/// equals the matching EParticleType. BLUE is the small blood.
	/// </summary>
	public enum EBloodParticleId
	{
		RED = (int)EParticleType.BloodRed,
		BLUE = (int)EParticleType.BloodBlue,
	}
}
