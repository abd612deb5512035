// Stands in for the Unity engine: UnityEngine.UI.Toggle. Setting isOn to a new value invokes onValueChanged; in a
// ToggleGroup turning one on turns the others off, and the last one on stays on unless the group allows switch-off.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }

		bool m_IsOn;
		ToggleGroup m_Group;

		public ToggleEvent onValueChanged = new ToggleEvent();

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null) m_Group.UnregisterToggle(this);
				m_Group = value;
				if (m_Group != null)
				{
					m_Group.RegisterToggle(this);
					if (m_IsOn) m_Group.NotifyToggleOn(this);
				}
			}
		}

		public bool isOn { get { return m_IsOn; } set { Set(value, true); } }
		// A copy of a prefab's toggle joins the copy of its group.
		internal override void ResetCopy() { base.ResetCopy(); if (m_Group != null) m_Group.RegisterToggle(this); }

		internal void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value) return;
			m_IsOn = value;
			if (m_Group != null && IsActive())
			{
				if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this);
				}
			}
			if (sendCallback) onValueChanged.Invoke(m_IsOn);
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			Select();
			isOn = !isOn;
		}
	}
}
