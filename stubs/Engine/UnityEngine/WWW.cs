// Stands in for the Unity engine: WWW (real HTTP; a coroutine yielding it waits until it is done).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly WebTransfer m_transfer;
		readonly int m_version = -1;
		public string url { get; private set; }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			m_transfer = new WebTransfer(postData == null ? "GET" : "POST", url, postData, headers);
		}
		WWW(string url, int version)
		{
			this.url = url;
			m_version = version;
			if (!Caching.IsVersionCached(url, version)) m_transfer = new WebTransfer("GET", url, null, null);
		}
		// Loads an asset bundle: from the cache when this version was fetched before, else over HTTP.
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, version); }

		public bool isDone
		{
			get
			{
				if (m_transfer == null) return true;
				bool d = m_transfer.Poll();
				if (d && m_version >= 0 && m_transfer.error == null) Caching.Add(url, m_version);
				return d;
			}
		}
		public override bool keepWaiting { get { return !isDone; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone && m_transfer != null ? m_transfer.error : null; } }
		public byte[] bytes { get { return isDone && m_transfer != null ? m_transfer.bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return Texture2D.FromBytes(bytes); } }
		public AssetBundle assetBundle { get { return isDone && error == null ? new AssetBundle { name = url } : null; } }
		public void Dispose() { }
	}
}
