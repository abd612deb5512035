// Stand-in servers: starts the web servers, the game server and the phone's native layer on 127.0.0.1 with
// the data files of one folder (web.json, game.json, native.json).
using System;
using System.IO;

namespace StandIn.Servers
{
	public class StandInServers : IDisposable
	{
		public WebServer Web { get; private set; }
		public GameServer Game { get; private set; }
		public NativeLayer Native { get; private set; }

		public StandInServers(string sDataDir)
		{
			ServerData.Markers["gameHost"] = "127.0.0.1";
			Game = new GameServer(ServerData.Load(Path.Combine(sDataDir, "game.json")));
			Game.Start();
			ServerData.Markers["gamePort"] = Game.Port.ToString();
			int nWebPort = WebServer.FreePort();
			ServerData.Markers["webUrl"] = "http://127.0.0.1:" + nWebPort;
			Web = new WebServer(ServerData.Load(Path.Combine(sDataDir, "web.json")), nWebPort);
			Web.Start();
			Native = new NativeLayer(ServerData.Load(Path.Combine(sDataDir, "native.json")));
		}

		public void Dispose()
		{
			Web.Dispose();
			Game.Dispose();
		}
	}
}
