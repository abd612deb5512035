// Stands in for the Unity engine: Canvas, CanvasGroup and TextAnchor.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public float scaleFactor { get; set; } = 1f;
		public static void ForceUpdateCanvases() { }
	}
	public class CanvasGroup : Behaviour
	{
		public bool interactable { get; set; } = true;
	}
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
}
