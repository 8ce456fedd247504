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
		[SerializeField] private float m_Alpha = 1f;
		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private bool m_BlocksRaycasts = true;
		[SerializeField] private bool m_IgnoreParentGroups;

		/// <summary>Opacity of the subtree, clamped to 0..1 (kept only; nothing is drawn).</summary>
		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = Mathf.Clamp01(value); }
		}

		/// <summary>False makes every Selectable below not interactable.</summary>
		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		/// <summary>Whether the subtree receives clicks (kept only).</summary>
		public bool blocksRaycasts
		{
			get { return m_BlocksRaycasts; }
			set { m_BlocksRaycasts = value; }
		}

		/// <summary>True stops groups further up from affecting this subtree.</summary>
		public bool ignoreParentGroups
		{
			get { return m_IgnoreParentGroups; }
			set { m_IgnoreParentGroups = value; }
		}
	}
}
