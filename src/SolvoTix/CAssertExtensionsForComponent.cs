using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// Reference checks callable on any component as this.AutoCheck() and this.IsAssigned(x).
	/// </summary>
	public static class CAssertExtensionsForComponent
	{
		/// <summary>
		/// Checks the component's references through <see cref="CAssert.AutoCheck{T}"/>.
		/// </summary>
		public static void AutoCheck<T>(this T pComponent, EObjectsToCheck pControlSettings = EObjectsToCheck.All, EPublicFieldsSettings pPublicFieldsSettings = EPublicFieldsSettings.All)
			where T : Component
		{
			CAssert.AutoCheck(pComponent, pControlSettings, pPublicFieldsSettings);
		}

		/// <summary>
		/// Logs an error pointing at the component when pObject is not assigned.
		/// </summary>
		public static void IsAssigned(this Component pComponent, Object pObject)
		{
			CAssert.IsAssigned(pObject, pComponent.transform);
		}

		/// <summary>
		/// Logs an error when the array pObjects is not assigned.
		/// </summary>
		public static void IsAssigned(this Component pComponent, Object[] pObjects)
		{
			CAssert.IsAssigned(pObjects);
		}
	}
}
