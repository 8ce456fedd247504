namespace CraftingDead
{
	/// <summary>
	/// Ambient sounds (category AMBIENT); the number is the clip id.
	/// </summary>
	public enum EAmbientSound
	{
		DayStart = 0,
		NightStart = 1,
	}
}
