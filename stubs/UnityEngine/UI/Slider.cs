// Stand-in for Unity's UnityEngine.UI.Slider and Scrollbar: values clamped as in Unity, with
// onValueChanged fired when the value changes (also when set from code, as in Unity).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>A value between minValue and maxValue (default 0..1).</summary>
	public partial class Slider : Selectable
	{
		/// <summary>Event type of Slider.onValueChanged.</summary>
		[Serializable]
		public partial class SliderEvent : UnityEvent<float>
		{
		}

		[SerializeField] private float m_MinValue;
		[SerializeField] private float m_MaxValue = 1f;
		[SerializeField] private bool m_WholeNumbers;
		[SerializeField] private float m_Value;
		[SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

		/// <summary>Lower bound; changing it re-clamps the value.</summary>
		public float minValue
		{
			get { return m_MinValue; }
			set
			{
				if (m_MinValue != value)
				{
					m_MinValue = value;
					Set(m_Value);
				}
			}
		}

		/// <summary>Upper bound; changing it re-clamps the value.</summary>
		public float maxValue
		{
			get { return m_MaxValue; }
			set
			{
				if (m_MaxValue != value)
				{
					m_MaxValue = value;
					Set(m_Value);
				}
			}
		}

		/// <summary>Whether the value is rounded to whole numbers.</summary>
		public bool wholeNumbers
		{
			get { return m_WholeNumbers; }
			set
			{
				if (m_WholeNumbers != value)
				{
					m_WholeNumbers = value;
					Set(m_Value);
				}
			}
		}

		/// <summary>The value, clamped to minValue..maxValue (and rounded with wholeNumbers).</summary>
		public float value
		{
			get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
			set { Set(value); }
		}

		/// <summary>Called with the new value whenever it changes.</summary>
		public SliderEvent onValueChanged
		{
			get { return m_OnValueChanged; }
		}

		private void Set(float pInput)
		{
			float newValue = Mathf.Clamp(pInput, m_MinValue, m_MaxValue);
			if (m_WholeNumbers)
			{
				newValue = Mathf.Round(newValue);
			}
			if (m_Value == newValue)
			{
				return;
			}
			m_Value = newValue;
			m_OnValueChanged.Invoke(newValue);
		}
	}

	/// <summary>A scroll position 0..1 and a handle size 0..1.</summary>
	public partial class Scrollbar : Selectable
	{
		/// <summary>Event type of Scrollbar.onValueChanged.</summary>
		[Serializable]
		public partial class ScrollEvent : UnityEvent<float>
		{
		}

		[SerializeField] private float m_Value;
		[SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

		/// <summary>The position, clamped to 0..1; a change fires onValueChanged.</summary>
		public float value
		{
			get { return m_Value; }
			set
			{
				float newValue = Mathf.Clamp01(value);
				if (m_Value == newValue)
				{
					return;
				}
				m_Value = newValue;
				m_OnValueChanged.Invoke(newValue);
			}
		}

		/// <summary>Called with the new value whenever it changes.</summary>
		public ScrollEvent onValueChanged
		{
			get { return m_OnValueChanged; }
		}
	}
}
