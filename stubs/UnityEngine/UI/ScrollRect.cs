// Stand-in for Unity's UnityEngine.UI.ScrollRect: the content reference and the normalized
// scroll position as plain state (no dragging or layout).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>A scrolling view over its content.</summary>
	public partial class ScrollRect : UIBehaviour
	{
		/// <summary>Event type of ScrollRect.onValueChanged.</summary>
		[Serializable]
		public partial class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		[SerializeField] private RectTransform m_Content;
		[SerializeField] private bool m_Horizontal = true;
		[SerializeField] private bool m_Vertical = true;
		[SerializeField] private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
		[SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		/// <summary>The scrolled content.</summary>
		public RectTransform content
		{
			get { return m_Content; }
			set { m_Content = value; }
		}

		/// <summary>Whether it scrolls horizontally (kept only).</summary>
		public bool horizontal
		{
			get { return m_Horizontal; }
			set { m_Horizontal = value; }
		}

		/// <summary>Whether it scrolls vertically (kept only).</summary>
		public bool vertical
		{
			get { return m_Vertical; }
			set { m_Vertical = value; }
		}

		/// <summary>Scroll position, 0..1 per axis (1 = top for the vertical axis, Unity's start).</summary>
		public Vector2 normalizedPosition
		{
			get { return m_NormalizedPosition; }
			set { SetPosition(value); }
		}

		/// <summary>The x of normalizedPosition.</summary>
		public float horizontalNormalizedPosition
		{
			get { return m_NormalizedPosition.x; }
			set { SetPosition(new Vector2(value, m_NormalizedPosition.y)); }
		}

		/// <summary>The y of normalizedPosition.</summary>
		public float verticalNormalizedPosition
		{
			get { return m_NormalizedPosition.y; }
			set { SetPosition(new Vector2(m_NormalizedPosition.x, value)); }
		}

		/// <summary>Called with the new position whenever it changes.</summary>
		public ScrollRectEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		private void SetPosition(Vector2 pPosition)
		{
			if (pPosition.x == m_NormalizedPosition.x && pPosition.y == m_NormalizedPosition.y)
			{
				return;
			}
			m_NormalizedPosition = pPosition;
			m_OnValueChanged.Invoke(pPosition);
		}
	}
}
