using System.Collections.Generic;

namespace SolvoTix
{
	/// <summary>
	/// Dictionary from a key to a set of values. Remove(key) only drops the key, so a set obtained
	/// earlier (e.g. being enumerated) stays intact.
	/// </summary>
	public class MultiValueDictionary<TKey, TValue> : Dictionary<TKey, HashSet<TValue>>
	{
		/// <summary>
		/// Empty dictionary with the default key comparer.
		/// </summary>
		public MultiValueDictionary()
		{
		}

		/// <summary>
		/// Empty dictionary with the given key comparer.
		/// </summary>
		public MultiValueDictionary(IEqualityComparer<TKey> pComparer)
			: base(pComparer)
		{
		}

		/// <summary>
		/// Adds pValue to the set of pKey, creating the set on first use.
		/// </summary>
		public void Add(TKey pKey, TValue pValue)
		{
			HashSet<TValue> t_Values;
			if(!TryGetValue(pKey, out t_Values))
			{
				t_Values = new HashSet<TValue>();
				base.Add(pKey, t_Values);
			}
			t_Values.Add(pValue);
		}
	}
}
