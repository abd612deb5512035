// Stands in for the Unity engine: UnityEngine.UI.ScrollRect (scroll position in [0, 1]; a change invokes onValueChanged).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		/// <summary>
		/// Kept as is; content is never read, unlike Unity, which derives this from content bounds.
		/// </summary>
		Vector2 m_Position = new Vector2(0f, 1f);

		public RectTransform content;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();

		public Vector2 normalizedPosition
		{
			get { return m_Position; }
			set
			{
				var v = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
				if (v == m_Position) return;
				m_Position = v;
				onValueChanged.Invoke(v);
			}
		}
		public float verticalNormalizedPosition { get { return m_Position.y; } set { normalizedPosition = new Vector2(m_Position.x, value); } }
	}
}
