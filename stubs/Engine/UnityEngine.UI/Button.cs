// Stands in for the Unity engine: UnityEngine.UI.Button. A click (OnPointerClick, or onClick.Invoke() directly)
// invokes the onClick listeners; the click also selects the button in the EventSystem, as a touch does.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			Select();
			m_OnClick.Invoke();
		}
	}
}
