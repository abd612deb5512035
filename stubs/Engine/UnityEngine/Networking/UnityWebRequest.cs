// Stands in for the Unity engine: Networking.UnityWebRequest and DownloadHandlerAssetBundle (real HTTP; asset
// bundles come from the cache when that version was fetched before, and are blank placeholders).
using System;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		WebTransfer m_transfer;
		uint m_bundleVersion;
		bool m_bundle, m_sent;
		public string url { get; private set; }
		public string method { get; private set; }
		public DownloadHandler downloadHandler { get; set; }

		UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
		/// <summary>
		/// The crc argument is ignored in this stub, unlike Unity, which checks a nonzero crc
		/// against the downloaded bundle's checksum.
		/// </summary>
		public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc)
		{
			var r = new UnityWebRequest(uri, "GET") { m_bundle = true, m_bundleVersion = version };
			r.downloadHandler = new DownloadHandlerAssetBundle(r);
			return r;
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (!m_sent && !(m_bundle && Caching.IsVersionCached(url, (int)m_bundleVersion))) m_transfer = new WebTransfer(method, url, null, null);
			m_sent = true;
			return new UnityWebRequestAsyncOperation(this);
		}
		public AsyncOperation Send() { return SendWebRequest(); }

		public bool isDone
		{
			get
			{
				if (!m_sent) return false;
				if (m_transfer == null) return true;
				bool d = m_transfer.Poll();
				if (d && m_bundle && m_transfer.error == null) Caching.Add(url, (int)m_bundleVersion);
				return d;
			}
		}
		public string error { get { return isDone && m_transfer != null ? m_transfer.error : null; } }
		/// <summary>
		/// Progress is 0 until the transfer ends and 1 after it in this stub, unlike Unity, which
		/// reports the fraction received so far.
		/// </summary>
		public float downloadProgress { get { return isDone ? 1f : 0f; } }
		public long responseCode { get { return isDone && m_transfer != null ? m_transfer.responseCode : 0; } }
		internal byte[] data { get { return isDone && m_transfer != null ? m_transfer.bytes : new byte[0]; } }
		/// <summary>
		/// Dispose does nothing in this stub, unlike Unity, where it releases the request's
		/// resources.
		/// </summary>
		public void Dispose() { }
	}

	public sealed class UnityWebRequestAsyncOperation : AsyncOperation
	{
		readonly UnityWebRequest webRequest;
		internal UnityWebRequestAsyncOperation(UnityWebRequest r) { webRequest = r; }
		public override bool isDone { get { return webRequest.isDone; } }
	}

	public class DownloadHandler
	{
		internal UnityWebRequest m_request;
		public byte[] data { get { return m_request != null ? m_request.data : new byte[0]; } }
	}

	public sealed class DownloadHandlerAssetBundle : DownloadHandler
	{
		internal DownloadHandlerAssetBundle(UnityWebRequest r) { m_request = r; }
		public AssetBundle assetBundle { get { return m_request.isDone && m_request.error == null ? new AssetBundle { name = m_request.url } : null; } }
		public static AssetBundle GetContent(UnityWebRequest www) { var h = www.downloadHandler as DownloadHandlerAssetBundle; return h != null ? h.assetBundle : null; }
	}
}
