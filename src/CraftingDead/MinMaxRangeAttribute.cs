using System;

namespace CraftingDead.NPC
{
	/// <summary>
	/// Marks a RangedFloat field with the limits its inspector slider allows.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class MinMaxRangeAttribute : Attribute
	{
		public MinMaxRangeAttribute(float pMin, float pMax)
		{
			min = pMin;
			max = pMax;
		}

		public float min { get; }

		public float max { get; }
	}
}
