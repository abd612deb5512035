// Stands in for the Unity engine: PlayerPrefs, kept in a file under Application.persistentDataPath (written by
// Save and on Application.Quit).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;
		static string s_path;

		static Dictionary<string, string> Values
		{
			get
			{
				// Unity keeps prefs in a platform store, such as the registry on Windows or a
				// plist on macOS, rather than in a text file like this one.
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (s_values != null && s_path == path) return s_values;
				s_path = path;
				s_values = new Dictionary<string, string>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) s_values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return s_values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void SetInt(string key, int value) { Values[key] = "i" + value; }
		public static void SetString(string key, string value) { Values[key] = "s" + value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v; int i;
			return Values.TryGetValue(key, out v) && v[0] == 'i' && int.TryParse(v.Substring(1), out i) ? i : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) && v[0] == 's' ? v.Substring(1) : defaultValue;
		}
		public static void Save()
		{
			var lines = new List<string>();
			foreach (var kv in Values) lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
			Directory.CreateDirectory(Path.GetDirectoryName(s_path));
			File.WriteAllLines(s_path, lines);
		}
	}
}
