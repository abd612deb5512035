// Stands in for the Unity engine: UnityEngine.EventSystems.EventSystem (the selected object and drag threshold).
// Scenes are not written, so EventSystem.current makes one when the scene has none.
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		static EventSystem s_current;

		public static EventSystem current
		{
			get
			{
				if (s_current && s_current.isActiveAndEnabled) return s_current;
				s_current = FindObjectOfType<EventSystem>() ?? new GameObject("EventSystem").AddComponent<EventSystem>();
				return s_current;
			}
		}

		public int pixelDragThreshold = 10;
		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
	}
}
