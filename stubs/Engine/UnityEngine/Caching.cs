// Stands in for the Unity engine: Caching (which asset bundle versions were downloaded; kept in a file
// under Application.persistentDataPath).
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Caching
	{
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "BundleCache.txt"); } }
		public static bool ready { get { return true; } }
		public static int expirationDelay { get; set; }
		public static long maximumAvailableDiskSpace { get; set; }
		public static bool IsVersionCached(string url, int version)
		{
			return File.Exists(FilePath) && File.ReadAllLines(FilePath).Contains(url + "\t" + version);
		}
		public static bool MarkAsUsed(string url, int version) { return IsVersionCached(url, version); }
		internal static void Add(string url, int version)
		{
			if (IsVersionCached(url, version)) return;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.AppendAllText(FilePath, url + "\t" + version + "\n");
		}
	}
}
