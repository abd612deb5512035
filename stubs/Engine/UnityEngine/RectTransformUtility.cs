// Stands in for the Unity engine: RectTransformUtility (screen <-> UI rectangle points; a null camera means a
// screen-space overlay canvas, where world and screen coordinates coincide).
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
		}
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			Vector3 world = screenPoint;
			if (cam != null)
			{
				Ray ray = cam.ScreenPointToRay(screenPoint);
				Vector3 normal = rect.rotation * Vector3.back;
				float denom = Vector3.Dot(ray.direction, normal);
				if (Mathf.Abs(denom) < 1e-6f) return false;
				float dist = Vector3.Dot(rect.position - ray.origin, normal) / denom;
				if (dist < 0f) return false;
				world = ray.origin + ray.direction * dist;
			}
			localPoint = rect.InverseTransformPoint(world);
			return true;
		}
	}
}
