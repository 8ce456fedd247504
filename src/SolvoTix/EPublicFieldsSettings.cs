namespace SolvoTix
{
	/// <summary>
	/// Which fields CAssert.AutoCheck takes into account.
	/// </summary>
	public enum EPublicFieldsSettings
	{
		/// <summary>Every field.</summary>
		All
	}
}
