// Stands in for the web servers (gate, auth and game-API): an HttpListener on 127.0.0.1 that answers
// POST {url}/{api name} with that name's JSON in its data (web.json). A JSON object { "$base64": "<type>",
// "value": {...} } in the data is sent as WebCommon's base64 form of that WebCommon type ("$zip64": zipped too).
// A name's { "$turns": [a, b, ...] } answers a to its first call, b to the second, the last one to every later call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace StandIn.Servers
{
	public class WebServer : IDisposable
	{
		private readonly HttpListener m_listener = new HttpListener();
		private readonly JsonData m_joData;

		// API names called, in order, with their request JSON.
		public readonly List<KeyValuePair<string, string>> Received = new List<KeyValuePair<string, string>>();

		public WebServer(JsonData joData, int nPort)
		{
			m_joData = joData;
			Port = nPort;
			m_listener.Prefixes.Add(Url + "/");
		}

		public int Port { get; private set; }

		public string Url
		{
			get { return "http://127.0.0.1:" + Port; }
		}

		public static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int nPort = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return nPort;
		}

		public void Start()
		{
			m_listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		private void Serve()
		{
			try
			{
				while (true)
				{
					HttpListenerContext context = m_listener.GetContext();
					string sApiName = context.Request.Url.Segments[context.Request.Url.Segments.Length - 1];
					string sRequest = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
					lock (Received) Received.Add(new KeyValuePair<string, string>(sApiName, sRequest));
					JsonData joReply = ServerData.Get(m_joData, sApiName);
					if (joReply != null && joReply.IsObject && joReply.ContainsKey("$turns"))
						lock (Received) joReply = joReply["$turns"][Math.Min(Received.Count(r => r.Key == sApiName), joReply["$turns"].Count) - 1];
					byte[] reply = Encoding.UTF8.GetBytes(joReply == null ? "{\"result\":0}" : Expand(joReply).ToJson());
					context.Response.ContentType = "application/json";
					context.Response.OutputStream.Write(reply, 0, reply.Length);
					context.Response.Close();
				}
			}
			catch (HttpListenerException) { }
			catch (ObjectDisposedException) { }
		}

		private static JsonData Expand(JsonData jo)
		{
			if (jo.IsObject && (jo.ContainsKey("$base64") || jo.ContainsKey("$zip64")))
				return new JsonData(jo.ContainsKey("$zip64") ? WebData.ToBase64((string)jo["$zip64"], jo["value"].ToJson(), true)
					: WebData.ToBase64((string)jo["$base64"], jo["value"].ToJson(), false));
			if (jo.IsObject)
			{
				JsonData joOut = new JsonData();
				joOut.SetJsonType(JsonType.Object);
				foreach (string sKey in jo.Keys)
					joOut[sKey] = Expand(jo[sKey]);
				return joOut;
			}
			if (jo.IsArray)
			{
				JsonData joOut = new JsonData();
				joOut.SetJsonType(JsonType.Array);
				foreach (JsonData joItem in jo)
					joOut.Add(Expand(joItem));
				return joOut;
			}
			return jo;
		}

		public void Dispose()
		{
			m_listener.Close();
		}
	}
}
