// Stands in for the Unity engine: Input, Screen, QualitySettings/QualityLevel and TouchScreenKeyboard. The host has no keyboard, mouse or touch screen, so no key
// is down and no touch or mouse press is there but those the host sets (touches; mouseButtonsDown, the buttons pressed this
// frame, at mousePosition); the screen size is what SetResolution last set.
namespace UnityEngine
{
	public static class Input
	{
		public static Touch[] touches { get; set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool anyKeyDown { get { return false; } }
		public static bool GetMouseButton(int button) { return false; }
		public static int[] mouseButtonsDown { get; set; } = new int[0];
		public static bool GetMouseButtonDown(int button) { return System.Array.IndexOf(mouseButtonsDown, button) >= 0; }
		public static Vector3 mousePosition { get; set; }
		public static float GetAxis(string axisName) { return 0f; }
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum KeyCode { None = 0, Escape = 27, Keypad5 = 261 }

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static float dpi { get { return 160f; } }
		public static int sleepTimeout { get; set; }
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}
	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public static class QualitySettings
	{
		static int s_level = 3;
		public static int vSyncCount { get; set; }
		public static int GetQualityLevel() { return s_level; }
		public static void SetQualityLevel(int index) { s_level = index; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_level = index; }
	}

	public enum QualityLevel { Fastest = 0, Fast = 1, Simple = 2, Good = 3, Beautiful = 4, Fantastic = 5 }

	public static class TouchScreenKeyboard
	{
		public static bool hideInput { get; set; }
	}
}
