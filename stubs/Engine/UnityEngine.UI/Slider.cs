// Stands in for the Unity engine: UnityEngine.UI.Slider (value kept in [minValue, maxValue]; a change invokes onValueChanged).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		float m_Value, m_MinValue, m_MaxValue = 1f;
		bool m_WholeNumbers;

		public SliderEvent onValueChanged = new SliderEvent();

		public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, false); } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, false); } }
		public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value, false); } }
		public float value { get { return m_Value; } set { Set(value, true); } }
		/// <summary>
		/// Setting a value here moves no fill or handle; Unity's Slider updates those visuals to
		/// match.
		/// </summary>
		void Set(float input, bool sendCallback)
		{
			float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
			if (m_WholeNumbers) v = (float)System.Math.Round(v);
			if (v == m_Value) return;
			m_Value = v;
			if (sendCallback) onValueChanged.Invoke(v);
		}
	}
}
