// Stands in for the Unity engine: UnityEngine.UI.LayoutGroup (settings of a layout).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
		public TextAnchor childAlignment { get; set; }
	}
}
