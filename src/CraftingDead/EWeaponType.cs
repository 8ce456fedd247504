namespace CraftingDead
{
	/// <summary>
	/// Kind of weapon a hit comes from. Block damage handlers favour the right tool (shovel on
	/// soft, axe on wood, pickaxe and hammer on hard blocks); the number is also the weapon sound
	/// id (category WEAPON).
	/// </summary>
	public enum EWeaponType
	{
		/// <summary>No weapon: an NPC touching spikes damages them back with this.</summary>
		None = 0,
		/// <summary>A hit of no particular kind: the player touching spikes damages them back with this.</summary>
		Unspecified = 1,
		/// <summary>The bare hand, or any item that is not a weapon.</summary>
		Hand = 2,
		Knife = 3,
		Spear = 4,
		Shovel = 5,
		Axe = 6,
		PickAxe = 7,
		Hammer = 8,
		Bow = 9,
		/// <summary>Spike blocks hurting whoever touches them.</summary>
		Spikes = 10,
	}
}
