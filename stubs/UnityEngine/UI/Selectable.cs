// Stand-in for Unity's UnityEngine.UI.Selectable and Button: the interactable flag (honouring
// CanvasGroups above) and Button.onClick. The host presses a button with
// `if (button.IsActive() && button.IsInteractable()) button.onClick.Invoke();`.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>Base of the widgets a user can operate.</summary>
	public partial class Selectable : UIBehaviour
	{
		[SerializeField] private bool m_Interactable = true;

		/// <summary>The widget's own interactable switch.</summary>
		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		/// <summary>
		/// True when <c>interactable</c> is set and no CanvasGroup on this object or above (up to
		/// one with ignoreParentGroups) has interactable switched off.
		/// </summary>
		public virtual bool IsInteractable()
		{
			if (!m_Interactable)
			{
				return false;
			}
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled)
				{
					if (!group.interactable)
					{
						return false;
					}
					if (group.ignoreParentGroups)
					{
						break;
					}
				}
			}
			return true;
		}
	}

	/// <summary>A push button; its handlers are in onClick.</summary>
	public partial class Button : Selectable
	{
		/// <summary>Event type of Button.onClick.</summary>
		[Serializable]
		public partial class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		/// <summary>Called when the button is pressed.</summary>
		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
		}
	}
}
