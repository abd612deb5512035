// Stands in for the Unity engine: UnityEngine.HorizontalWrapMode (whether a Text wraps its lines or lets them run on).
namespace UnityEngine
{
	public enum HorizontalWrapMode
	{
		Wrap = 0,
		Overflow = 1,
	}
}
