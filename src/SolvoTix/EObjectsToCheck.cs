// Stands in for the SolvoTix library's missing EObjectsToCheck, written from its uses (only All).
namespace SolvoTix
{
	/// <summary>
	/// Which references CAssert.AutoCheck looks at.
	/// </summary>
	public enum EObjectsToCheck
	{
		/// <summary>Every reference.</summary>
		All
	}
}
