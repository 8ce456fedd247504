namespace CraftingDead
{
	/// <summary>
	/// 3D roll-off a sound clip asks for; the number is the curve id the sound manager looks up
	/// among its roll-off templates. A clip whose id has no template keeps the source's own
	/// roll-off.
	/// </summary>
	public enum ECustomCurveId
	{
		/// <summary>The value of every clip asset that does not choose a roll-off.</summary>
		Default = 0,
	}
}
