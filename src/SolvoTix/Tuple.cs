using System.Collections.Generic;

namespace SolvoTix
{
	/// <summary>
	/// Immutable pair of values; a reference type with value equality, so equal pairs count once in
	/// a HashSet and Remove finds them.
	/// </summary>
	public class Tuple<T1, T2>
	{
		/// <summary>First value.</summary>
		public T1 Item1 { get; private set; }

		/// <summary>Second value.</summary>
		public T2 Item2 { get; private set; }

		/// <param name="pItem1">First value.</param>
		/// <param name="pItem2">Second value.</param>
		public Tuple(T1 pItem1, T2 pItem2)
		{
			Item1 = pItem1;
			Item2 = pItem2;
		}

		/// <summary>
		/// Equal when the other is a pair of the same types with equal items.
		/// </summary>
		public override bool Equals(object pOther)
		{
			Tuple<T1, T2> t_Other = pOther as Tuple<T1, T2>;
			if(ReferenceEquals(t_Other, null))
			{
				return false;
			}
			return EqualityComparer<T1>.Default.Equals(Item1, t_Other.Item1)
				&& EqualityComparer<T2>.Default.Equals(Item2, t_Other.Item2);
		}

		/// <summary>
		/// Hash combined from both items.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int t_Hash1 = Item1 == null ? 0 : EqualityComparer<T1>.Default.GetHashCode(Item1);
				int t_Hash2 = Item2 == null ? 0 : EqualityComparer<T2>.Default.GetHashCode(Item2);
				return t_Hash1 * 31 + t_Hash2;
			}
		}

		/// <summary>
		/// "(Item1, Item2)".
		/// </summary>
		public override string ToString()
		{
			return "(" + Item1 + ", " + Item2 + ")";
		}
	}
}
