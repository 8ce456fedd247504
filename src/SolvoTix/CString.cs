namespace SolvoTix
{
	/// <summary>
	/// Cached strings.
	/// </summary>
	public static class CString
	{
		/// <summary>
		/// Two-digit texts of 0..99 ("00", "01", ... "99"), e.g. for clock hours and minutes.
		/// </summary>
		public static readonly string[] NUMBER = CreateNumbers();

		private static string[] CreateNumbers()
		{
			string[] t_Numbers = new string[100];
			for(int i = 0; i < t_Numbers.Length; i++)
			{
				t_Numbers[i] = i.ToString("00", System.Globalization.CultureInfo.InvariantCulture);
			}
			return t_Numbers;
		}
	}
}
