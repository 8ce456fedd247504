using System;
using System.Text;

namespace SolvoTix
{
	/// <summary>
	/// Joins pieces into one string with a reused buffer (one per thread, so worker threads may use
	/// it too).
	/// </summary>
	public class CStringBuilder
	{
		private static readonly CStringBuilder instance = new CStringBuilder();

		[ThreadStatic]
		private static StringBuilder buffer;

		/// <summary>
		/// The shared instance.
		/// </summary>
		public static CStringBuilder Instance
		{
			get { return instance; }
		}

		private CStringBuilder()
		{
		}

		/// <summary>
		/// The pieces' texts one after another (null pieces add nothing).
		/// </summary>
		public string ToString(params object[] pParts)
		{
			StringBuilder t_Buffer = buffer;
			if(t_Buffer == null)
			{
				t_Buffer = new StringBuilder(64);
				buffer = t_Buffer;
			}
			t_Buffer.Length = 0;
			if(pParts != null)
			{
				for(int i = 0; i < pParts.Length; i++)
				{
					t_Buffer.Append(pParts[i]);
				}
			}
			return t_Buffer.ToString();
		}
	}
}
