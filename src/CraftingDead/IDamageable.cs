namespace CraftingDead
{
	/// <summary>
	/// Anything that can be hit: a block, an NPC or the player. Enemies keep their target through
	/// this interface and test the concrete type where it matters.
	/// </summary>
	public interface IDamageable
	{
		/// <summary>
		/// True once the target has no health left (a removed block or a dead creature).
		/// </summary>
		bool dead { get; }

		/// <summary>
		/// Applies one hit. pInstantKill destroys the target at once where the target allows it (the
		/// player's last built block). Returns true when the target is dead or destroyed after the
		/// call.
		/// </summary>
		bool GetDamage(DamageInfo pDamageInfo, bool pInstantKill = false);
	}
}
