// The scene table: the scenes are not written, so each scene is its root objects and the components that
// its root carries, with the inspector fields the code reads.
using UnityEngine;

public static class Scenes
{
	public static void Register(int nGameServerPort)
	{
		EngineHost.SetBuildScenes("Intro", "GameUI");
		EngineHost.RegisterScene("Intro", () =>
		{
			GameObject go = new GameObject("Intro");
			go.SetActive(false);
			Intro intro = go.AddComponent<Intro>();
			intro.ServerAddress = "127.0.0.1:" + nGameServerPort;
			intro.ApplicationName = "GameServer";
			go.SetActive(true);
		});
		EngineHost.RegisterScene("GameUI", () => new GameObject("GameUI").AddComponent<GameUI>());
		EngineHost.RegisterScene("Town", () => new GameObject("Town").AddComponent<Town>());
	}
}
