// Stands in for the Unity engine: Application (Quit only raises a flag the host reads; the host sets persistentDataPath).
namespace UnityEngine
{
	public static class Application
	{
		internal static bool s_quit;
		public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "player");
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;
		public static void Quit() { s_quit = true; PlayerPrefs.Save(); }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
}
