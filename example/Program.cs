// The start: does the Unity player's part and no more. Sets the persistent data path, starts the stand-in
// servers on 127.0.0.1 with the data of stubs/Servers/data, registers the scene table (and the animations and the prefabs' authored children), loads scene 0
// ("Intro") and runs frames until the game quits or the frame limit (first argument) is reached.
// Usage: dotnet run --project example [frame limit] [hero name]
using System;
using System.IO;
using StandIn.Servers;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main(string[] args)
	{
		int nFrameLimit = args.Length > 0 ? int.Parse(args[0]) : 1500;
		using (StandInServers servers = Start(Path.Combine(AppContext.BaseDirectory, "data"), args.Length > 1 ? args[1] : "Hero"))
		{
			for (int i = 0; i < nFrameLimit && !EngineHost.QuitRequested; i++)
				RunFrame();
		}
		Directory.Delete(Application.persistentDataPath, true);
		return Player.InTown ? 0 : 1;
	}

	// A fresh install (the first start's screens come up every time), the stand-in servers with the data of
	// sDataDir, the scene table and scene 0.
	public static StandInServers Start(string sDataDir, string sHeroName)
	{
		Player.HeroName = sHeroName;
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "client-player-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Application.persistentDataPath);

		StandInServers servers = new StandInServers(sDataDir);
		EngineHost.Assets.AddRange(File.ReadAllLines(Path.Combine(sDataDir, "assets.txt")));
		NativeApiCommand.NativeLayer = servers.Native.Call;
		Scenes.Register(servers.Game.Port);
		Animations.Register();
		Prefabs.Register();
		SceneManager.LoadScene(0);
		return servers;
	}

	// One frame of the player loop, then the player's hands.
	public static void RunFrame()
	{
		EngineHost.RunFrame();
		Player.Play();
	}
}
