namespace SolvoTix.Attributes
{
	/// <summary>
	/// Marker so the namespace exists; it holds no public type.
	/// </summary>
	internal static class CAttributesNamespace
	{
	}
}
