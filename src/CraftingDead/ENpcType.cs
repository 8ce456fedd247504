namespace CraftingDead
{
	/// <summary>
	/// Kind of NPC. The number is stored in saves, in prefabs and sound assets, and is the NPC pool
	/// id and the NPC sound id, so values are fixed: None is 0 (a missing save field, or "nothing
	/// could be picked"), and every type that spawns is non-zero, as the pool requires.
	/// </summary>
	public enum ENpcType
	{
		None = 0,

		// Friendly animals
		Sheep = 1,
		Horse = 2,
		Cow = 3,
		Chicken = 4,
		Pig = 5,
		Doe = 6,
		Camel = 7,

		// Enemies
		Zombie = 8,
		Bear = 9,
		FingerDog = 10,
		ZombieBasicPro = 11,
		ZombieFatBoy = 12,
		ZombieBee = 13,
		Skeleton = 14,
		ZombieSpider = 15,
	}
}
