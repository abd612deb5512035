// Stands in for the Unity engine: UnityEngine.UI.GridLayoutGroup.
namespace UnityEngine.UI
{
	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
		public int constraintCount { get; set; } = 2;
	}
}
