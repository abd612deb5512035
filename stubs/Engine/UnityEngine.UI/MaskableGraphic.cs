// Stands in for the Unity engine: UnityEngine.UI.MaskableGraphic (a Graphic a Mask can clip).
namespace UnityEngine.UI
{
	public abstract class MaskableGraphic : Graphic
	{
	}
}
