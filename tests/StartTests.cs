using System;
using System.IO;
using StandIn.Servers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Jobs 1-7: from the app's start through the Intro screens (permission, language, terms, guest login, server
// pick, game-server login, a new hero) to the town, as the start (example/) runs it, against the stand-ins.
public class StartTests
{
	[Fact]
	public void ANewPlayerReachesTheTownWithAGuestAccountAndANewHero()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "client-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Application.persistentDataPath);
		using (StandInServers servers = new StandInServers(Path.Combine(AppContext.BaseDirectory, "testdata")))
		{
			NativeApiCommand.NativeLayer = servers.Native.Call;
			Player.HeroName = "Tester";
			Scenes.Register(servers.Game.Port);
			SceneManager.LoadScene(0);
			for (int i = 0; i < 1500 && !Player.InTown; i++)
			{
				EngineHost.RunFrame();
				Player.Play();
			}

			Assert.True(Player.InTown);
			Assert.Contains(servers.Web.Received, r => r.Key == "CreateGuestUser");
			Assert.Contains(servers.Web.Received, r => r.Key == "CreateAccountHero" && r.Value.Contains("\"name\":\"Tester\""));
			Assert.Equal(new[] { "Login", "ChangeHero", "MyAccountHeroInfo", "HeroLogin" }, servers.Game.Received.GetRange(0, 4));
		}
	}
}
