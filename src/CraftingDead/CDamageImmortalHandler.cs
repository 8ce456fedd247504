namespace CraftingDead
{
	/// <summary>
	/// Indestructible blocks (bedrock). One instance is shared by all of them, so it keeps no state
	/// of its own: it is immortal, always at full health, and ignores hits and kills.
	/// </summary>
	public sealed class CDamageImmortalHandler : CDamageHandlerBase
	{
		/// <summary>
		/// Health and maximum are both short.MaxValue, the "unbreakable" value a save stores for such
		/// a block; loading it gives this instance again.
		/// </summary>
		public static readonly CDamageImmortalHandler sharedInstance = new CDamageImmortalHandler();

		private CDamageImmortalHandler() : base(short.MaxValue, short.MaxValue, true)
		{
		}
	}
}
