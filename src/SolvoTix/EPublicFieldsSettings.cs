// Stands in for the SolvoTix library's missing EPublicFieldsSettings, written from its uses (only All).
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
