using System;

namespace CraftingDead.NPC
{
	/// <summary>
	/// A range of floats set in the inspector, e.g. the pause between an NPC's idle sounds. A
	/// maxValue of 0 means the range is not used.
	/// </summary>
	[Serializable]
	public struct RangedFloat
	{
		public float minValue;

		public float maxValue;
	}
}
