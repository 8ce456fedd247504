namespace CraftingDead
{
	/// <summary>
	/// Landscape of a chunk column. Field, Desert and Tundra have chunk generators
	/// (CConfigTerrain.chunkGenerators). None means "no exclusion" for GetRandomBiomeGenerator, All is
	/// the "any landscape" key of the NPC tables and the biome of chunks read from disk (their
	/// landscape is not saved), and Plain is the NPC fallback where no chunk exists.
	/// </summary>
	public enum EBiomeType
	{
		None = 0,
		All = 1,
		Field = 2,
		Desert = 3,
		Tundra = 4,
		Plain = 5,
	}
}
