// Stands in for the Unity engine: UnityEngine.UI.Scrollbar (value in [0, 1]; a change invokes onValueChanged).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
		public class ScrollEvent : UnityEvent<float> { }

		float m_Value;

		public ScrollEvent onValueChanged = new ScrollEvent();
		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp01(value);
				if (v == m_Value) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
