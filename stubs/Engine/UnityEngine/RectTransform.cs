// Stands in for the Unity engine: RectTransform, the transform every object carries here (see GameObject);
// anchoredPosition is the local x/y.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f), sizeDelta = new Vector2(100f, 100f);

		/// <summary>
		/// Equals localPosition here; Unity measures it from the anchors instead.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
			set { Vector2 d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
			set { Vector2 d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
		}
		public Rect rect
		{
			get
			{
				RectTransform p = parent as RectTransform;
				Vector2 size = sizeDelta + (p != null ? Vector2.Scale(anchorMax - anchorMin, p.rect.size) : Vector2.zero);
				return new Rect(-Vector2.Scale(pivot, size), size);
			}
		}
	}
}
