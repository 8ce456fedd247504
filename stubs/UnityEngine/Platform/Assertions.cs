// Stand-in for UnityEngine.Assertions (the game imports the namespace but calls no Assert): an empty Assert keeps the namespace.
namespace UnityEngine.Assertions
{
	public static partial class Assert
	{
	}
}
