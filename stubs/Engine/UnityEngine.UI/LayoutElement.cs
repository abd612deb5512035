// Stands in for the Unity engine: UnityEngine.UI.LayoutElement (size wishes a layout group reads; -1 = unset).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class LayoutElement : UIBehaviour
	{
		public float preferredWidth { get; set; } = -1f;
		public float preferredHeight { get; set; } = -1f;
	}
}
