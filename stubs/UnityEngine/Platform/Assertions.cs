// Stand-in for UnityEngine.Assertions (the game imports the namespace but calls no Assert): Assert.IsTrue logs a failure, as Unity does by default.
namespace UnityEngine.Assertions
{
	/// <summary>Runtime checks; a failure is logged as an error.</summary>
	public static partial class Assert
	{
		public static void IsTrue(bool pCondition, string pMessage = null)
		{
			if (!pCondition)
			{
				Debug.LogError("Assertion failure. Value was False" + (string.IsNullOrEmpty(pMessage) ? "" : "\n" + pMessage));
			}
		}
	}
}
