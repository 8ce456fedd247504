namespace CraftingDead
{
	/// <summary>
	/// What an NPC is doing; it picks the animation and the velocity (CNpcBase.ReloadAnimations).
	/// Stored as a number in NPC saves, so None stays 0: the state of an NPC not in the world.
	/// </summary>
	public enum EMovingState
	{
		/// <summary>Not in the world (fresh or removed).</summary>
		None = 0,
		/// <summary>Idle, not moving.</summary>
		Standing = 1,
		/// <summary>Wandering at walk speed.</summary>
		Walking = 2,
		/// <summary>Fleeing at run speed (friendly animals).</summary>
		Running = 3,
		/// <summary>Chasing the player at run speed (enemies).</summary>
		Following = 4,
		/// <summary>Attacking the player or a block, not moving.</summary>
		Attacking = 5,
		/// <summary>Grazing, not moving.</summary>
		Eating = 6,
		/// <summary>Dead: animator off, not moving, fading out.</summary>
		Dead = 7,
	}
}
