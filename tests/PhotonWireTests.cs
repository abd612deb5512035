using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ExitGames.Client.Photon;
using Xunit;

// The Photon client stand-in: a request goes over TCP on 127.0.0.1 to a server peer, and the reply and an event
// come back to the listener from Service(), on the calling thread.
public class PhotonWireTests
{
	class Listener : IPhotonPeerListener
	{
		public readonly List<object> Got = new List<object>();
		public void DebugReturn(DebugLevel level, string message) { }
		public void OnOperationResponse(OperationResponse operationResponse) { Got.Add(operationResponse); }
		public void OnStatusChanged(StatusCode statusCode) { Got.Add(statusCode); }
		public void OnEvent(EventData eventData) { Got.Add(eventData); }
	}

	static void ServiceUntil(PhotonPeer peer, Listener listener, int count)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (listener.Got.Count < count && clock.ElapsedMilliseconds < 5000) { peer.Service(); Thread.Sleep(5); }
	}

	[Fact]
	public void RequestReachesTheServerAndItsReplyAndEventComeBack()
	{
		var server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		int port = ((IPEndPoint)server.LocalEndpoint).Port;
		OperationRequest received = null;
		string appName = null;
		var thread = new Thread(() =>
		{
			using (var serverPeer = new PhotonServerPeer(server.AcceptTcpClient()))
			{
				received = serverPeer.ReadRequest();
				appName = serverPeer.AppName;
				serverPeer.SendResponse(new OperationResponse { OperationCode = received.OperationCode, ReturnCode = 3, DebugMessage = "m", Parameters = new Dictionary<byte, object> { { 1, received.Parameters[2] }, { 2, new[] { 4, 5 } } } });
				serverPeer.SendEvent(new EventData { Code = 9, Parameters = new Dictionary<byte, object> { { 0, new string[] { "a", null } } } });
				serverPeer.ReadRequest();
			}
		});
		thread.Start();

		var listener = new Listener();
		var peer = new PhotonPeer(listener, ConnectionProtocol.Tcp);
		Assert.False(peer.OpCustom(new OperationRequest { OperationCode = 1 }, true, 0, false));
		Assert.True(peer.Connect("127.0.0.1:" + port, "Game"));
		ServiceUntil(peer, listener, 1);
		Assert.Equal(StatusCode.Connect, listener.Got[0]);
		Assert.Equal(PeerStateValue.Connected, peer.PeerState);

		var parameters = new Dictionary<byte, object> { { 0, 0L }, { 1, (short)7 }, { 2, new byte[] { 1, 2, 3 } }, { 3, true }, { 4, "x" } };
		Assert.True(peer.OpCustom(new OperationRequest { OperationCode = 5, Parameters = parameters }, true, 0, false));
		ServiceUntil(peer, listener, 3);

		Assert.Equal("Game", appName);
		Assert.Equal(5, received.OperationCode);
		Assert.Equal(0L, received.Parameters[0]);
		Assert.Equal((short)7, received.Parameters[1]);
		Assert.Equal(true, received.Parameters[3]);
		Assert.Equal("x", received.Parameters[4]);
		var response = Assert.IsType<OperationResponse>(listener.Got[1]);
		Assert.Equal(5, response.OperationCode);
		Assert.Equal(3, response.ReturnCode);
		Assert.Equal("m", response.DebugMessage);
		Assert.Equal(new byte[] { 1, 2, 3 }, response[1]);
		Assert.Equal(new[] { 4, 5 }, response[2]);
		var ev = Assert.IsType<EventData>(listener.Got[2]);
		Assert.Equal(9, ev.Code);
		Assert.Equal(new string[] { "a", null }, ev[0]);

		peer.Disconnect();
		Assert.Equal(PeerStateValue.Disconnected, peer.PeerState);
		ServiceUntil(peer, listener, 4);
		Assert.Equal(StatusCode.Disconnect, listener.Got[3]);
		Assert.True(thread.Join(5000));
		server.Stop();
	}

	[Fact]
	public void ConnectToAClosedPortReportsExceptionOnConnect()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();

		var listener = new Listener();
		var peer = new PhotonPeer(listener, ConnectionProtocol.Tcp);
		Assert.True(peer.Connect("127.0.0.1:" + port, "Game"));
		ServiceUntil(peer, listener, 1);
		Assert.Equal(StatusCode.ExceptionOnConnect, listener.Got[0]);
		Assert.Equal(PeerStateValue.Disconnected, peer.PeerState);
	}
}
