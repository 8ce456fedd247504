using System.Collections.Generic;

namespace SolvoTix
{
	/// <summary>
	/// Equality comparer for int keys: plain comparison, the value as its own hash.
	/// </summary>
	public class IntDictionaryComparer : IEqualityComparer<int>
	{
		/// <inheritdoc/>
		public bool Equals(int pX, int pY)
		{
			return pX == pY;
		}

		/// <inheritdoc/>
		public int GetHashCode(int pValue)
		{
			return pValue;
		}
	}
}
