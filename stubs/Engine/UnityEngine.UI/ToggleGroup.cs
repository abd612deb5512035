// Stands in for the Unity engine: UnityEngine.UI.ToggleGroup (at most one of its toggles on).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ToggleGroup : UIBehaviour
	{
		readonly List<Toggle> m_Toggles = new List<Toggle>();

		public bool allowSwitchOff { get; set; }

		internal void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
		internal void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }

		/// <summary>
		/// A toggle outside the group is accepted here; Unity throws an ArgumentException for it.
		/// </summary>
		internal void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle t in m_Toggles.ToArray())
				if (t != toggle && t) t.isOn = false;
		}

		public bool AnyTogglesOn() { return m_Toggles.Any(t => t && t.isOn); }

		public void SetAllTogglesOff()
		{
			bool old = allowSwitchOff;
			allowSwitchOff = true;
			foreach (Toggle t in m_Toggles.ToArray()) if (t) t.isOn = false;
			allowSwitchOff = old;
		}
	}
}
