using System.Collections.Generic;

namespace CraftingDead
{
	/// <summary>
	/// Struct comparer so dictionaries keyed by ENpcType hash without the default enum comparer.
	/// </summary>
	public struct ENpcTypeComparer : IEqualityComparer<ENpcType>
	{
		public bool Equals(ENpcType x, ENpcType y)
		{
			return x == y;
		}

		public int GetHashCode(ENpcType obj)
		{
			return (int)obj;
		}
	}

	/// <summary>
	/// Struct comparer so dictionaries keyed by ENpcCategory hash without the default enum
	/// comparer.
	/// </summary>
	public struct ENpcCategoryComparer : IEqualityComparer<ENpcCategory>
	{
		public bool Equals(ENpcCategory x, ENpcCategory y)
		{
			return x == y;
		}

		public int GetHashCode(ENpcCategory obj)
		{
			return (int)obj;
		}
	}
}
