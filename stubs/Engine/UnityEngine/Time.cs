// Stands in for the Unity engine: Time. It advances by a fixed step a frame (EngineHost.FrameStep), so runs repeat.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float unscaledTime { get { return realtimeSinceStartup; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get { return EngineHost.FrameStep; } }

		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			deltaTime = step * timeScale;
			time += deltaTime;
			realtimeSinceStartup += step;
		}
		internal static void Reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f; frameCount = 0; timeScale = 1f; }
	}
}
