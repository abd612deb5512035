// Stands in for the Unity engine: the HTTP transfer under WWW and UnityWebRequest (real HTTP via HttpClient;
// the player loop polls it for completion).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	internal sealed class WebTransfer
	{
		static readonly HttpClient s_client = new HttpClient();
		static readonly List<Task> s_inFlight = new List<Task>();
		readonly Task<HttpResponseMessage> m_request;
		Task<byte[]> m_body;
		public byte[] bytes;
		public string error;
		public long responseCode;
		public bool done;

		public WebTransfer(string method, string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var req = new HttpRequestMessage(new HttpMethod(method), url);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (var h in headers)
						if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
						{
							req.Content.Headers.Remove(h.Key);
							req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
				if (req.Content != null && req.Content.Headers.ContentType == null)
					req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				m_request = s_client.SendAsync(req);
				lock (s_inFlight) s_inFlight.Add(m_request.ContinueWith(t => t.IsCompleted ? (Task)t.Result.Content.ReadAsByteArrayAsync() : t).Unwrap());
			}
			catch (Exception e) { Finish(e); }
		}

		// Gives transfers in flight up to ms of real time to finish, so that a frame's fixed time step does not
		// run ahead of the network (called by the player loop once a frame).
		internal static void WaitForAll(int ms)
		{
			Task[] tasks;
			lock (s_inFlight) { s_inFlight.RemoveAll(t => t.IsCompleted); tasks = s_inFlight.ToArray(); }
			if (tasks.Length > 0) Task.WaitAll(tasks, ms);
		}

		// Checks the transfer without blocking; true once it has finished (with a body or an error).
		public bool Poll()
		{
			if (done) return true;
			if (m_body == null)
			{
				if (!m_request.IsCompleted) return false;
				if (m_request.IsFaulted || m_request.IsCanceled) { Finish(m_request.Exception); return true; }
				responseCode = (long)m_request.Result.StatusCode;
				m_body = m_request.Result.Content.ReadAsByteArrayAsync();
			}
			if (!m_body.IsCompleted) return false;
			if (m_body.IsFaulted || m_body.IsCanceled) { Finish(m_body.Exception); return true; }
			bytes = m_body.Result;
			if (responseCode >= 400) error = responseCode + " " + m_request.Result.ReasonPhrase;
			done = true;
			return true;
		}
		void Finish(Exception e)
		{
			while (e is AggregateException && e.InnerException != null) e = e.InnerException;
			error = e != null ? e.Message : "Unknown error";
			bytes = new byte[0];
			done = true;
		}
	}
}
