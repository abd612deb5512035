// Stands in for the Unity engine: UnityEngine.UI.Mask (clips its children to its graphic).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Mask : UIBehaviour
	{
	}
}
