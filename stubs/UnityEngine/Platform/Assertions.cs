// Stand-in for UnityEngine.Assertions (the game imports the namespace but calls no Assert): an empty Assert keeps the namespace.
namespace UnityEngine.Assertions
{
	/// <summary>Runtime checks; a failure is logged as an error.</summary>
	public static partial class Assert
	{
	}
}
