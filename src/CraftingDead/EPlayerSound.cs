namespace CraftingDead
{
	/// <summary>
	/// Sounds of the player's actions (category PLAYER); the number is the clip id.
	/// </summary>
	public enum EPlayerSound
	{
		/// <summary>A soft block (earth, sand) is hit.</summary>
		DestroyBlockSoft = 0,
		/// <summary>A wooden block is hit.</summary>
		DestroyBlockWood = 1,
		/// <summary>A hard block (stone, ore) is hit.</summary>
		DestroyBlockHard = 2,
		PlayerDamaged = 3,
		/// <summary>Played when a hit kills an NPC.</summary>
		NpcKilled = 4,
		EatFood = 5,
		BuildBlock = 6,
	}
}
