// Stands in for the SolvoTix library's missing IsNotNull extension, written from its callers
// (hit.collider.IsNotNull(), hit.transform.IsNotNull() in CraftingDead files that import only
// UnityEngine, so it lives in the global namespace).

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
