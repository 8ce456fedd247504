using System;

namespace CraftingDead
{
	/// <summary>
	/// Sides that can be combined, e.g. Left | Right for "both sides free". Each value is its own
	/// bit, so every combination is distinct from the single sides.
	/// </summary>
	[Flags]
	public enum ECompositeDirection
	{
		None = 0,
		Front = 1,
		Left = 2,
		Right = 4,
	}
}
