// Stands in for the Photon client library (ExitGames.Client.Photon): PhotonPeer, the client's connection to the game
// server. TCP to "host:port"; a reader thread queues what arrives and Service() dispatches it to the listener on the
// calling thread, after sending the queued requests. Frames are PhotonWire's. A frame waits until a connect in flight
// has its result and the server has handled each request sent (its Done frame; WaitForReplies), so what they bring
// back is there, however slow the machine.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
	public class PhotonPeer
	{
		const long PingIntervalMs = 1000, ReplyTimeoutMs = 10000;
		static readonly object s_signal = new object();
		static int s_awaiting;

		readonly IPhotonPeerListener m_listener;
		readonly Queue<object> m_incoming = new Queue<object>();
		readonly Queue<OperationRequest> m_outgoing = new Queue<OperationRequest>();
		readonly Stopwatch m_clock = Stopwatch.StartNew();
		TcpClient m_client;
		NetworkStream m_stream;
		long m_lastPing = -PingIntervalMs;
		int m_awaiting;

		public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
		{
			m_listener = listener;
		}

		public PeerStateValue PeerState { get; private set; }
		public string ServerAddress { get; private set; }
		public int RoundTripTime { get; private set; }
		public int QueuedIncomingCommands { get { lock (m_incoming) return m_incoming.Count; } }
		public int QueuedOutgoingCommands { get { lock (m_outgoing) return m_outgoing.Count; } }

		// Starts connecting to serverAddress ("host:port"); the result comes to OnStatusChanged from Service().
		public bool Connect(string serverAddress, string applicationName)
		{
			if (PeerState != PeerStateValue.Disconnected) return false;
			int colon = serverAddress == null ? -1 : serverAddress.LastIndexOf(':');
			int port;
			if (colon <= 0 || !int.TryParse(serverAddress.Substring(colon + 1), out port))
			{
				m_listener.DebugReturn(DebugLevel.ERROR, "Connect: address must be host:port, got '" + serverAddress + "'");
				return false;
			}
			string host = serverAddress.Substring(0, colon);
			ServerAddress = serverAddress;
			PeerState = PeerStateValue.Connecting;
			var client = new TcpClient { NoDelay = true };
			m_client = client;
			Await();
			var thread = new Thread(() => Run(client, host, port, applicationName)) { IsBackground = true, Name = "PhotonPeer " + serverAddress };
			thread.Start();
			return true;
		}

		void Run(TcpClient client, string host, int port, string applicationName)
		{
			NetworkStream stream;
			try
			{
				client.Connect(host, port);
				stream = client.GetStream();
				lock (stream) PhotonWire.Write(stream, PhotonWire.Init, applicationName);
			}
			catch (Exception e)
			{
				Enqueue(new Status(StatusCode.ExceptionOnConnect, e.Message), client);
				Answered(client);
				return;
			}
			m_stream = stream;
			Enqueue(new Status(StatusCode.Connect, null), client);
			Answered(client);
			try
			{
				while (true)
				{
					byte kind;
					object message = PhotonWire.Read(stream, out kind);
					if (message == null) break;
					if (kind == PhotonWire.Pong) RoundTripTime = (int)(m_clock.ElapsedMilliseconds - (long)message);
					else if (kind == PhotonWire.Response || kind == PhotonWire.Event) Enqueue(message, client);
					else if (kind == PhotonWire.Done) Answered(client);
				}
				Enqueue(new Status(StatusCode.DisconnectByServer, null), client);
			}
			catch (Exception e)
			{
				Enqueue(new Status(StatusCode.Exception, e.Message), client);
			}
		}

		void Enqueue(object item, TcpClient from)
		{
			lock (m_incoming) if (from == m_client) m_incoming.Enqueue(item);
		}

		void Await()
		{
			lock (s_signal) { m_awaiting++; s_awaiting++; }
		}

		void Answered(TcpClient from)
		{
			lock (m_incoming) lock (s_signal)
			{
				if (from == m_client && m_awaiting > 0) { m_awaiting--; s_awaiting = Math.Max(0, s_awaiting - 1); }
				Monitor.PulseAll(s_signal);
			}
		}

		// Waits while a connect or a request sent has not been answered; a server silent for ReplyTimeoutMs is given up.
		internal static void WaitForReplies()
		{
			lock (s_signal)
				while (s_awaiting > 0)
					if (!Monitor.Wait(s_signal, (int)ReplyTimeoutMs)) s_awaiting = 0;
		}

		// Queues an operation for the next Service(); false when not connected.
		public bool OpCustom(OperationRequest operationRequest, bool sendReliable, byte channelId, bool encrypt)
		{
			if (PeerState != PeerStateValue.Connected || operationRequest == null) return false;
			lock (m_outgoing) m_outgoing.Enqueue(operationRequest);
			return true;
		}

		public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable, byte channelId, bool encrypt)
		{
			return OpCustom(new OperationRequest { OperationCode = customOpCode, Parameters = customOpParameters }, sendReliable, channelId, encrypt);
		}

		public bool SendOperation(OperationRequest operationRequest, bool sendReliable, byte channelId, bool encrypt)
		{
			return OpCustom(operationRequest, sendReliable, channelId, encrypt);
		}

		// Sends what is queued, then dispatches everything that has arrived.
		public void Service()
		{
			SendOutgoingCommands();
			while (DispatchIncomingCommands()) { }
		}

		public bool SendOutgoingCommands()
		{
			NetworkStream stream = m_stream;
			if (PeerState != PeerStateValue.Connected || stream == null) return false;
			try
			{
				lock (stream)
				{
					if (m_clock.ElapsedMilliseconds - m_lastPing >= PingIntervalMs)
					{
						m_lastPing = m_clock.ElapsedMilliseconds;
						PhotonWire.Write(stream, PhotonWire.Ping, m_lastPing);
					}
					while (true)
					{
						OperationRequest request;
						lock (m_outgoing) { if (m_outgoing.Count == 0) break; request = m_outgoing.Dequeue(); }
						Await();
						PhotonWire.Write(stream, PhotonWire.Request, request);
					}
				}
			}
			catch (Exception e)
			{
				Enqueue(new Status(StatusCode.Exception, e.Message), m_client);
			}
			return false;
		}

		public bool DispatchIncomingCommands()
		{
			object item;
			lock (m_incoming) { if (m_incoming.Count == 0) return false; item = m_incoming.Dequeue(); }
			if (item is OperationResponse) m_listener.OnOperationResponse((OperationResponse)item);
			else if (item is EventData) m_listener.OnEvent((EventData)item);
			else
			{
				var status = (Status)item;
				if (status.Code == StatusCode.Connect) PeerState = PeerStateValue.Connected;
				else Close();
				if (status.Message != null) m_listener.DebugReturn(DebugLevel.ERROR, status.Code + ": " + status.Message);
				m_listener.OnStatusChanged(status.Code);
			}
			return true;
		}

		// Closes the connection; OnStatusChanged(Disconnect) follows at the next Service().
		public void Disconnect()
		{
			if (PeerState == PeerStateValue.Disconnected) return;
			Close();
			lock (m_incoming) { m_incoming.Clear(); m_incoming.Enqueue(new Status(StatusCode.Disconnect, null)); }
		}

		void Close()
		{
			PeerState = PeerStateValue.Disconnected;
			TcpClient client;
			lock (m_incoming) lock (s_signal) { client = m_client; m_client = null; s_awaiting = Math.Max(0, s_awaiting - m_awaiting); m_awaiting = 0; Monitor.PulseAll(s_signal); }
			lock (m_outgoing) m_outgoing.Clear();
			m_stream = null;
			if (client != null) client.Close();
		}

		sealed class Status
		{
			public readonly StatusCode Code;
			public readonly string Message;
			public Status(StatusCode code, string message) { Code = code; Message = message; }
		}
	}
}
