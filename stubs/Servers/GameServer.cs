// Stands in for the game server (a Photon application): listens on 127.0.0.1 and answers each command from
// its data (game.json): "commands": { name: { "returnCode", "body", "events": [ { "name", "body" } ] } },
// or { "$turns": [a, b, ...] } of such entries (a answers the command's first call, b the second, the last one every later call),
// "clientEvents": { name: { "events": [...] } }. A command with no entry gets ReturnCode 0 and an empty body
// of its response class. Bodies are ClientCommon's classes, filled from the JSON and sent as Body bytes: a Guid is
// read from its string; a field declared with a base packet class takes the derived class that "$type" names
// ({"$type": "PDHeroAttacker", ...}). A body is of the class "<command>ResponseBody" / "SEB<event>EventBody", or of the
// one its "$type" names where the client's handler reads another ({"$type": "SEBTradeShipStepStartEventBody", ...}).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ClientCommon;
using ExitGames.Client.Photon;
using LitJson;

namespace StandIn.Servers
{
	public class GameServer : IDisposable
	{
		private readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
		private readonly JsonData m_joData;
		private readonly Dictionary<string, Type> m_bodyTypes;
		private readonly List<PhotonServerPeer> m_peers = new List<PhotonServerPeer>();

		static GameServer()
		{
			JsonMapper.RegisterImporter<string, Guid>(s => new Guid(s));
		}

		public GameServer(JsonData joData)
		{
			m_joData = joData;
			m_bodyTypes = typeof(Body).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Body)) && !t.IsAbstract)
				.GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
		}

		public int Port
		{
			get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; }
		}

		// Names of the commands and of the client events received, in order.
		public readonly List<string> Received = new List<string>();
		public readonly List<string> ReceivedEvents = new List<string>();

		public void Start()
		{
			m_listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		private void Accept()
		{
			try
			{
				while (true)
				{
					PhotonServerPeer peer = new PhotonServerPeer(m_listener.AcceptTcpClient());
					lock (m_peers) m_peers.Add(peer);
					new Thread(() => Serve(peer)) { IsBackground = true }.Start();
				}
			}
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
		}

		private void Serve(PhotonServerPeer peer)
		{
			OperationRequest request;
			while ((request = peer.ReadRequest()) != null)
			{
				if (request.OperationCode == (byte)OperationCode.GenericCommand)
				{
					string sName = ((ClientCommandName)(short)request.Parameters[(byte)ParameterCode.OperationSubCode]).ToString();
					lock (Received) Received.Add(sName);
					JsonData joEntry = Entry("commands", sName);
					if (joEntry != null && joEntry.ContainsKey("$turns"))
						lock (Received) joEntry = joEntry["$turns"][Math.Min(Received.Count(r => r == sName), joEntry["$turns"].Count) - 1];
					Dictionary<byte, object> parameters = new Dictionary<byte, object>();
					parameters[(byte)ParameterCode.OperationSubCode] = request.Parameters[(byte)ParameterCode.OperationSubCode];
					byte[] body = MakeBody(sName + "ResponseBody", joEntry == null ? null : ServerData.Get(joEntry, "body"));
					if (body != null)
						parameters[(byte)ParameterCode.Body] = body;
					JsonData joReturnCode = joEntry == null ? null : ServerData.Get(joEntry, "returnCode");
					peer.SendResponse(new OperationResponse
					{
						OperationCode = request.OperationCode,
						ReturnCode = joReturnCode == null ? (short)0 : (short)(int)joReturnCode,
						Parameters = parameters
					});
					SendEvents(peer, joEntry);
				}
				else if (request.OperationCode == (byte)OperationCode.ClientEvent)
				{
					string sName = ((ClientEventName)(short)request.Parameters[(byte)ParameterCode.EventSubCode]).ToString();
					lock (ReceivedEvents) ReceivedEvents.Add(sName);
					SendEvents(peer, Entry("clientEvents", sName));
				}
			}
			lock (m_peers) m_peers.Remove(peer);
			peer.Dispose();
		}

		// Pushes an event (its body's fields as JSON, or none) to every connected client, as the server does on its own.
		public void Push(string sName, string sBodyJson = "null")
		{
			JsonData joEntry = JsonMapper.ToObject("{\"events\":[{\"name\":\"" + sName + "\",\"body\":" + sBodyJson + "}]}");
			lock (m_peers)
				foreach (PhotonServerPeer peer in m_peers)
					SendEvents(peer, joEntry);
		}

		private JsonData Entry(string sSection, string sName)
		{
			JsonData joSection = ServerData.Get(m_joData, sSection);
			return joSection == null ? null : ServerData.Get(joSection, sName);
		}

		private void SendEvents(PhotonServerPeer peer, JsonData joEntry)
		{
			JsonData joEvents = joEntry == null ? null : ServerData.Get(joEntry, "events");
			if (joEvents == null)
				return;
			foreach (JsonData joEvent in joEvents)
			{
				string sName = (string)joEvent["name"];
				Dictionary<byte, object> parameters = new Dictionary<byte, object>();
				parameters[(byte)ParameterCode.EventSubCode] = (short)(EventSubCode)Enum.Parse(typeof(EventSubCode), sName);
				byte[] body = MakeBody("SEB" + sName + "EventBody", ServerData.Get(joEvent, "body"));
				if (body != null)
					parameters[(byte)ParameterCode.EventBody] = body;
				peer.SendEvent(new EventData { Code = 0, Parameters = parameters });
			}
		}

		private byte[] MakeBody(string sTypeName, JsonData joBody)
		{
			Type type;
			JsonData joType = joBody == null ? null : ServerData.Get(joBody, "$type");
			if (!m_bodyTypes.TryGetValue(joType == null ? sTypeName : (string)joType, out type))
				return null;
			Body body = joBody == null ? (Body)Activator.CreateInstance(type) : (Body)ServerData.Derived(joBody, JsonMapper.ToObject(joBody.ToJson(), type));
			return Body.SerializeRaw(body);
		}

		public void Dispose()
		{
			m_listener.Stop();
			lock (m_peers)
				foreach (PhotonServerPeer peer in m_peers)
					peer.Dispose();
		}
	}
}
