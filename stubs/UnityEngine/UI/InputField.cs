// Stand-in for Unity's UnityEngine.UI.InputField: the text (limited to characterLimit), mirrored
// into its textComponent label and placeholder visibility as Unity does, with onValueChanged on
// each change. The host types with `field.text = "..."; field.onEndEdit.Invoke(field.text);`.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>A single text entry box.</summary>
	public partial class InputField : Selectable
	{
		/// <summary>Event type of InputField.onEndEdit.</summary>
		[Serializable]
		public partial class SubmitEvent : UnityEvent<string>
		{
		}

		/// <summary>Event type of InputField.onValueChanged.</summary>
		[Serializable]
		public partial class OnChangeEvent : UnityEvent<string>
		{
		}

		[SerializeField] private Text m_TextComponent;
		[SerializeField] private Graphic m_Placeholder;
		[SerializeField] private int m_CharacterLimit;
		[SerializeField] private string m_Text = string.Empty;
		[SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
		[SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

		/// <summary>
		/// The entered text (null stores ""), cut to characterLimit when that is positive. A change
		/// updates textComponent.text and the placeholder and fires onValueChanged.
		/// </summary>
		public string text
		{
			get { return m_Text; }
			set
			{
				string newText = value ?? string.Empty;
				if (m_CharacterLimit > 0 && newText.Length > m_CharacterLimit)
				{
					newText = newText.Substring(0, m_CharacterLimit);
				}
				if (m_Text == newText)
				{
					return;
				}
				m_Text = newText;
				UpdateLabel();
				m_OnValueChanged.Invoke(m_Text);
			}
		}

		/// <summary>Maximum number of characters; 0 means no limit. Applies to later text sets.</summary>
		public int characterLimit
		{
			get { return m_CharacterLimit; }
			set { m_CharacterLimit = Math.Max(0, value); }
		}

		/// <summary>The label that shows the text (Unity writes the text into it).</summary>
		public Text textComponent
		{
			get { return m_TextComponent; }
			set
			{
				m_TextComponent = value;
				UpdateLabel();
			}
		}

		/// <summary>Shown (enabled) only while the text is empty.</summary>
		public Graphic placeholder
		{
			get { return m_Placeholder; }
			set
			{
				m_Placeholder = value;
				UpdateLabel();
			}
		}

		/// <summary>Called with the text when editing ends.</summary>
		public SubmitEvent onEndEdit
		{
			get { return m_OnEndEdit; }
		}

		private void UpdateLabel()
		{
			if (m_TextComponent != null)
			{
				m_TextComponent.text = m_Text;
			}
			if (m_Placeholder != null)
			{
				m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
			}
		}
	}
}
