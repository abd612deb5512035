// Stands in for the Unity engine: Debug (the log goes to standard output), its logger switch and Gizmos.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static readonly Logger logger = new Logger();

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		static void Write(string kind, object message) { if (logger.logEnabled) Console.WriteLine(kind + (message ?? "Null")); }
	}

	// Editor-only scene drawing: nothing is drawn.
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public sealed class Logger
	{
		public bool logEnabled { get; set; } = true;
	}
}
