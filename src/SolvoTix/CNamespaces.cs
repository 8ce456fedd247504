// Stands in for the SolvoTix library's namespace SolvoTix.Attributes, which CSun imports although
// no type of it is in the code base. It holds one internal marker so the using directive resolves.

namespace SolvoTix.Attributes
{
	/// <summary>
	/// Marker so the namespace exists; it holds no public type.
	/// </summary>
	internal static class CAttributesNamespace
	{
	}
}
