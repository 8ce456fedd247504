// Stand-in for Unity's UnityEngine.UI.Toggle and ToggleGroup: isOn with onValueChanged and the
// radio-button rules of a group. The host clicks a toggle with `toggle.isOn = !toggle.isOn;`
// (in a group without allowSwitchOff the toggle that is on stays on, as in Unity).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>A check box or radio button.</summary>
	public partial class Toggle : Selectable
	{
		/// <summary>Event type of Toggle.onValueChanged.</summary>
		[Serializable]
		public partial class ToggleEvent : UnityEvent<bool>
		{
		}

		[SerializeField] private bool m_IsOn;
		[SerializeField] private ToggleGroup m_Group;
		[SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

		/// <summary>Called with the new state whenever isOn changes.</summary>
		public ToggleEvent onValueChanged
		{
			get { return m_OnValueChanged; }
		}

		/// <summary>
		/// The state. Setting a different value fires onValueChanged; turning one on in a group
		/// turns the group's others off, and the last one on in a group without allowSwitchOff
		/// cannot be turned off.
		/// </summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set { Set(value); }
		}

		/// <summary>The group this toggle belongs to (null: independent).</summary>
		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null)
				{
					m_Group.UnregisterToggle(this);
				}
				m_Group = value;
				if (m_Group != null && IsActive())
				{
					m_Group.RegisterToggle(this);
					if (m_IsOn)
					{
						m_Group.NotifyToggleOn(this);
					}
				}
			}
		}

		internal override void OnEngineEnable()
		{
			base.OnEngineEnable();
			if (m_Group != null)
			{
				m_Group.RegisterToggle(this);
				if (m_IsOn)
				{
					m_Group.NotifyToggleOn(this);
				}
			}
		}

		internal override void OnEngineDisable()
		{
			base.OnEngineDisable();
			if (m_Group != null)
			{
				m_Group.UnregisterToggle(this);
			}
		}

		private void Set(bool pValue)
		{
			if (m_IsOn == pValue)
			{
				return;
			}
			m_IsOn = pValue;
			if (m_Group != null && IsActive())
			{
				m_Group.RegisterToggle(this);
				if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this);
				}
			}
			// As in Unity the callback runs even when the group kept the toggle on.
			m_OnValueChanged.Invoke(m_IsOn);
		}
	}

	/// <summary>Keeps at most one of its live toggles on.</summary>
	public partial class ToggleGroup : UIBehaviour
	{
		[SerializeField] private bool m_AllowSwitchOff;

		[NonSerialized] private List<Toggle> mToggles = new List<Toggle>();

		/// <summary>Whether all toggles of the group may be off.</summary>
		public bool allowSwitchOff
		{
			get { return m_AllowSwitchOff; }
		}

		/// <summary>Adds pToggle to the group's live toggles (once).</summary>
		public void RegisterToggle(Toggle pToggle)
		{
			if (!Toggles().Contains(pToggle))
			{
				Toggles().Add(pToggle);
			}
		}

		/// <summary>Removes pToggle from the group's live toggles.</summary>
		public void UnregisterToggle(Toggle pToggle)
		{
			Toggles().Remove(pToggle);
		}

		/// <summary>Turns every other registered toggle off (each fires its onValueChanged).</summary>
		public void NotifyToggleOn(Toggle pToggle)
		{
			foreach (Toggle toggle in Toggles().ToArray())
			{
				if (toggle != pToggle && toggle != null)
				{
					toggle.isOn = false;
				}
			}
		}

		/// <summary>True when a registered toggle is on.</summary>
		public bool AnyTogglesOn()
		{
			return Toggles().Any(t => t != null && t.isOn);
		}

		private List<Toggle> Toggles()
		{
			if (mToggles == null)
			{
				mToggles = new List<Toggle>();
			}
			return mToggles;
		}
	}
}
