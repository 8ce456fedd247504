using System.Collections.Generic;

namespace CraftingDead
{
	/// <summary>
	/// Equality comparer for block types keyed dictionaries; the byte value is the hash, so distinct
	/// types never collide.
	/// </summary>
	public struct EBlockTypeComparer : IEqualityComparer<EBlockType>
	{
		public bool Equals(EBlockType x, EBlockType y)
		{
			return x == y;
		}

		public int GetHashCode(EBlockType obj)
		{
			return (byte)obj;
		}
	}
}
