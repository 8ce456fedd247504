namespace CraftingDead
{
	/// <summary>
	/// Interface and world sounds (category OTHERS); the number is the clip id.
	/// </summary>
	public enum EOthersSound
	{
		ButtonClick = 0,
		Spikes = 1,
		Tooltip = 2,
		Doors = 3,
	}
}
