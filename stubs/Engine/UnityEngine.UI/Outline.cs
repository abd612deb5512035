// Stands in for the Unity engine: UnityEngine.UI.Outline (a Shadow drawn on four sides).
namespace UnityEngine.UI
{
	public class Outline : Shadow
	{
	}
}
