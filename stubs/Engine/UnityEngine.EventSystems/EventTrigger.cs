// Stands in for the Unity engine: UnityEngine.EventSystems.EventTrigger; each handler call invokes the entries of its type.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Only these six pointer and drag events reach the entries in this stub, unlike Unity's
	/// EventTrigger, which also forwards begin and end drag, drop, scroll, select, submit, cancel
	/// and move.
	/// </summary>
	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IDragHandler
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		List<Entry> m_Delegates;

		public List<Entry> triggers
		{
			get { if (m_Delegates == null) m_Delegates = new List<Entry>(); return m_Delegates; }
			set { m_Delegates = value; }
		}

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry entry in triggers.ToArray())
				if (entry.eventID == id && entry.callback != null) entry.callback.Invoke(eventData);
		}

		public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
		public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
		public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
	}
}
