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
