// Stands in for the Unity engine: Camera (Camera.main is the enabled camera tagged MainCamera). Nothing is
// rendered; the perspective projection between world and screen points is computed for real.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }

		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float fieldOfView { get; set; } = 60f;
		public float orthographicSize { get; set; } = 5f;
		public float farClipPlane { get; set; } = 1000f;
		public int cullingMask { get; set; } = -1;

		float PixelWidth { get { return Screen.width * rect.width; } }
		float PixelHeight { get { return Screen.height * rect.height; } }
		float Focal { get { return PixelHeight * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		// Screen x/y in pixels from the bottom-left of the viewport; z is the depth in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = v.z != 0f ? Focal / v.z : 0f;
			return new Vector3(Screen.width * rect.x + PixelWidth * 0.5f + v.x * f, Screen.height * rect.y + PixelHeight * 0.5f + v.y * f, v.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			var d = new Vector3(position.x - Screen.width * rect.x - PixelWidth * 0.5f, position.y - Screen.height * rect.y - PixelHeight * 0.5f, Focal);
			return new Ray(transform.position, transform.rotation * d);
		}
	}
}
