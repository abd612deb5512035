// Stands in for the Photon server side (for the game-server stand-in): one accepted client connection speaking
// PhotonWire. ReadRequest answers pings and takes the Init frame itself, and tells the client that the request it gave
// before has been handled (Done); sends are safe from any thread.
using System;
using System.Net.Sockets;

namespace ExitGames.Client.Photon
{
	public class PhotonServerPeer : IDisposable
	{
		readonly TcpClient m_client;
		readonly NetworkStream m_stream;
		bool m_handling;

		public PhotonServerPeer(TcpClient client)
		{
			m_client = client;
			m_client.NoDelay = true;
			m_stream = client.GetStream();
		}

		// The appName the client gave to Connect (set once its Init frame has been read).
		public string AppName { get; private set; }

		// Blocks until the next operation request; null when the client has gone.
		public OperationRequest ReadRequest()
		{
			try
			{
				if (m_handling) Send(PhotonWire.Done, null);
				m_handling = false;
				while (true)
				{
					byte kind;
					object message = PhotonWire.Read(m_stream, out kind);
					if (message == null) return null;
					if (kind == PhotonWire.Request) { m_handling = true; return (OperationRequest)message; }
					if (kind == PhotonWire.Init) AppName = (string)message;
					else if (kind == PhotonWire.Ping) Send(PhotonWire.Pong, message);
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		public void SendResponse(OperationResponse response) { Send(PhotonWire.Response, response); }

		public void SendEvent(EventData eventData) { Send(PhotonWire.Event, eventData); }

		void Send(byte kind, object message)
		{
			lock (m_stream) PhotonWire.Write(m_stream, kind, message);
		}

		public void Dispose()
		{
			m_client.Close();
		}
	}
}
