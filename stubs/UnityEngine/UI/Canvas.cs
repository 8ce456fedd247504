// Stand-in for Unity's Canvas and CanvasGroup (namespace UnityEngine): plain state,
// nothing is drawn. CanvasGroup.interactable is honoured by Selectable.IsInteractable.
namespace UnityEngine
{
	/// <summary>Root of a UI tree. Its <c>enabled</c> (from Behaviour) is what menus switch.</summary>
	public partial class Canvas : Behaviour
	{
	}

	/// <summary>Group settings for a UI subtree: alpha (kept), interactable and blocksRaycasts.</summary>
	public partial class CanvasGroup : Behaviour
	{
		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private bool m_IgnoreParentGroups;

		/// <summary>False makes every Selectable below not interactable.</summary>
		public bool interactable
		{
			get { return m_Interactable; }
		}

		/// <summary>True stops groups further up from affecting this subtree.</summary>
		public bool ignoreParentGroups
		{
			get { return m_IgnoreParentGroups; }
		}
	}
}
