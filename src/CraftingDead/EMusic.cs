namespace CraftingDead
{
	/// <summary>
	/// Music tracks; the number is the music id of the track's clip asset.
	/// </summary>
	public enum EMusic
	{
		Day = 0,
		Night = 1,
	}
}
