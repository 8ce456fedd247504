using System.Collections.Generic;

namespace SolvoTix
{
	/// <summary>
	/// Dictionary helpers.
	/// </summary>
	public static class CDictionaryExtensions
	{
		/// <summary>
		/// A value of the dictionary picked at random (UnityEngine.Random); the dictionary must not
		/// be empty.
		/// </summary>
		public static TValue RandomValue<TKey, TValue>(this Dictionary<TKey, TValue> pDictionary)
		{
			int t_Index = UnityEngine.Random.Range(0, pDictionary.Count);
			foreach(TValue t_Value in pDictionary.Values)
			{
				if(t_Index == 0)
				{
					return t_Value;
				}
				t_Index--;
			}
			throw new System.InvalidOperationException("RandomValue of an empty dictionary");
		}
	}
}
