// Stands in for the Unity engine: UnityEngine.EventSystems.BaseEventData, the data passed to UI event handlers.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		readonly EventSystem m_eventSystem;

		public BaseEventData(EventSystem eventSystem) { m_eventSystem = eventSystem; }

		public GameObject selectedObject { get { return m_eventSystem != null ? m_eventSystem.currentSelectedGameObject : null; } }
	}
}
