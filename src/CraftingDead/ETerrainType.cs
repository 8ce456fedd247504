namespace CraftingDead
{
	/// <summary>
	/// Kind of world CLevelGenerator builds: a flat square (editor modes) or the endless landscape
	/// streamed by the chunk recycler.
	/// </summary>
	public enum ETerrainType
	{
		Plain = 0,
		Dynamic = 1,
	}
}
