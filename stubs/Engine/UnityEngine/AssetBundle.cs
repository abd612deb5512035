// Stands in for the Unity engine: AssetBundle. Its assets are blank placeholders (see Resources), loaded at once.
// The whole bundle holds the assets that the host lists under the bundle's file name (EngineHost.Assets).
using System;
using System.Linq;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		public Object LoadAsset(string name, Type type) { return Resources.Placeholder("bundle:" + this.name + "/" + name, Bundle + ":" + name, type); }
		string Bundle { get { return name.Substring(name.LastIndexOf('/') + 1); } }
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }
		public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
		public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest { m_asset = LoadAsset(name, type), m_done = true }; }
		public bool Contains(string name) { return true; }
		public T[] LoadAllAssets<T>() where T : Object
		{
			string bundle = Bundle + ":";
			return EngineHost.Assets.Where(a => a.StartsWith(bundle)).Select(a => LoadAsset<T>(a.Substring(bundle.Length))).ToArray();
		}
		public AssetBundleRequest LoadAllAssetsAsync<T>() where T : Object { return new AssetBundleRequest { m_all = LoadAllAssets<T>(), m_done = true }; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public class AssetBundleRequest : ResourceRequest
	{
		internal Object[] m_all = new Object[0];
		public Object[] allAssets { get { return m_all; } }
	}
}
