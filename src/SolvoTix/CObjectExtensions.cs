/// <summary>
/// Engine object helpers visible from every namespace.
/// </summary>
public static class CObjectExtensions
{
	/// <summary>
	/// True when pObject is assigned and not destroyed (the engine's null check).
	/// </summary>
	public static bool IsNotNull(this UnityEngine.Object pObject)
	{
		return pObject != null;
	}
}
