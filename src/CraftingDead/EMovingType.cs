namespace CraftingDead
{
	/// <summary>
	/// How an NPC moves; it decides the death animation, the ground checks and gravity.
	/// </summary>
	public enum EMovingType
	{
		/// <summary>Walks upright and falls backwards when it dies.</summary>
		TwoLegs = 0,
		/// <summary>Walks on four legs and falls on its side when it dies.</summary>
		FourLegs = 1,
		/// <summary>Flies without gravity and needs no ground ahead; falls when it dies.</summary>
		Flying = 2,
	}
}
