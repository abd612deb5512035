// Stands in for the Unity engine: Debug (the log goes to standard output) and its logger switch.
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

	public sealed class Logger
	{
		public bool logEnabled { get; set; } = true;
	}
}
