// Stands in for the Unity engine: AssetBundle. Its assets are blank placeholders (see Resources), loaded at once.
using System;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		public Object LoadAsset(string name, Type type) { return Resources.Placeholder("bundle:" + this.name + "/", name, type); }
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }
		public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
		public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest { m_asset = LoadAsset(name, type), m_done = true }; }
		public bool Contains(string name) { return true; }
		public T[] LoadAllAssets<T>() where T : Object { return new T[0]; }
		public AssetBundleRequest LoadAllAssetsAsync<T>() where T : Object { return new AssetBundleRequest { m_done = true }; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public class AssetBundleRequest : ResourceRequest
	{
		public Object[] allAssets { get { return new Object[0]; } }
	}
}
