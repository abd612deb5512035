// Stands in for the Unity engine: Resources. The game's art is not here: each path gives a blank placeholder
// asset of the asked type (the same one for the same path; filled in by what the host registers for its path,
// EngineHost.RegisterAsset); a GameObject placeholder is a prefab-like asset
// that lives in no scene. Text assets are data, not art: none exist, so loading one gives null. A whole folder
// holds the assets that the host lists under it (EngineHost.Assets).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path) { return Load(path, typeof(GameObject)); }
		public static Object Load(string path, Type systemTypeInstance) { return Placeholder("res:" + path, path, systemTypeInstance); }
		public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { m_asset = Load(path), m_done = true }; }
		public static T[] LoadAll<T>(string path) where T : Object { return EngineHost.Assets.Where(a => a.StartsWith(path + "/")).Select(a => Load<T>(a)).ToArray(); }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true }; }

		// One placeholder per key and type: a GameObject asset, a component on one, or a blank object of that type.
		internal static Object Placeholder(string key, string path, Type type)
		{
			if (type == typeof(TextAsset)) return null;
			if (type == typeof(Object)) type = typeof(GameObject);
			key += "|" + type.FullName;
			Object o;
			if (s_assets.TryGetValue(key, out o) && o) return o;
			string name = path.Substring(Math.Max(path.LastIndexOf('/'), path.LastIndexOf(':')) + 1);
			if (type == typeof(GameObject)) o = GameObject.CreateAsset(name);
			else if (typeof(Component).IsAssignableFrom(type)) o = GameObject.CreateAsset(name).GetComponent(type);
			else { o = (Object)Activator.CreateInstance(type, true); o.name = name; }
			EngineHost.FillAsset(path, o);
			return s_assets[key] = o;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_asset;
		public Object asset { get { return m_asset; } }
	}

	public class TextAsset : Object
	{
		public string text { get { return ""; } }
	}
}
