using System;

namespace CraftingDead.NPC
{
	/// <summary>
	/// One possible drop of an NPC: the item, how many, and the chance (0 to 1) that it drops when
	/// the player kills the NPC.
	/// </summary>
	[Serializable]
	public struct SReward
	{
		public EBlockType type;

		public int amount;

		public float probability;
	}
}
