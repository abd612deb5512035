// Stands in for the Unity engine: UnityEngine.EventSystems.PointerEventData (a touch or mouse press).
namespace UnityEngine.EventSystems
{
	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Camera pressEventCamera { get; set; }
	}
}
