namespace CraftingDead
{
	/// <summary>
	/// Spawn group of an NPC type (see CConfigNPC.GetCategory). None means the type belongs to
	/// neither group.
	/// </summary>
	public enum ENpcCategory
	{
		None = 0,
		Friendly = 1,
		Enemy = 2,
	}
}
