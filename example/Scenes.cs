// The scene table: the scenes are not written, so each scene is its root objects and the components that
// its root carries, with the inspector fields the code reads.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	static readonly string[] s_introPanels = { "UseGradePanel", "Logo", "Agreement", "MainLoding", "MainLobby", "Login", "Server",
		"Config", "Advertising", "AccessAuthority", "CharacterCreate", "CharacterSelect", "MessageLog", "SimpleLoading", "LanguageSelectBackground",
		"LanguageSelectBackground/LanguageSelect/ImageConfirm" };

	public static void Register(int nGameServerPort)
	{
		EngineHost.SetBuildScenes("Intro", "GameUI");
		EngineHost.RegisterScene("Intro", () =>
		{
			GameObject goObject = new GameObject("Object");
			new GameObject("Resources").transform.SetParent(goObject.transform);
			new GameObject("Main Camera").AddComponent<Camera>().transform.SetParent(goObject.transform);
			Transform canvas = new GameObject("Canvas").AddComponent<Canvas>().transform;
			// The panels are closed until the code opens them.
			foreach (string sPanel in s_introPanels)
			{
				canvas.Find(sPanel).gameObject.SetActive(false);
			}
			// One banner of the loading screen, shown while the game loads.
			Transform baner = new GameObject("Baner1").AddComponent<Image>().transform;
			baner.SetParent(canvas.Find("MainLoding/BanerList"));
			new GameObject("Text").AddComponent<Text>().transform.SetParent(baner);
			baner.gameObject.SetActive(false);
			new GameObject("Canvas2").AddComponent<Canvas>();
			new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
			GameObject go = new GameObject("Intro");
			go.SetActive(false);
			go.AddComponent<AudioSource>();
			new GameObject("BGM").AddComponent<AudioSource>().transform.SetParent(go.transform);
			Intro intro = go.AddComponent<Intro>();
			intro.ServerAddress = "127.0.0.1:" + nGameServerPort;
			intro.ApplicationName = "GameServer";
			intro.mShaderVariantCollection = new ShaderVariantCollection();
			go.SetActive(true);
		});
		// The movie's skip button, wired in the scene to Intro.IntroMovie_Close.
		EngineHost.RegisterScene("IntroMovie", () =>
		{
			Button skip = new GameObject("IntroMovie").AddComponent<Button>();
			skip.onClick.AddListener(() => Object.FindObjectOfType<Intro>().IntroMovie_Close());
		});
		EngineHost.RegisterScene("GameUI", () =>
		{
			new GameObject("UI Camera").AddComponent<Camera>();
			new GameObject("UI Camera2").AddComponent<Camera>();
			Transform canvas = new GameObject("Canvas").AddComponent<Canvas>().transform;
			Transform canvas2 = new GameObject("Canvas2").AddComponent<Canvas>().transform;
			canvas.Find("PanelChat").gameObject.AddComponent<ChatControl>();
			canvas.Find("JoystickImg").gameObject.AddComponent<CJoyStick>();
			canvas.Find("PanelChapterOpen").gameObject.AddComponent<ChapterOpenControl>();
			canvas.Find("PanelMenuActivation").gameObject.SetActive(true);
			canvas.Find("PanelPopupCollection").gameObject.SetActive(true);
			canvas.Find("PanelTouch").gameObject.SetActive(true);
			canvas.Find("PanelMenuBottom/Default/ButtonMenuFly").gameObject.SetActive(true);
			canvas.Find("PanelMenuBottom/Default/ButtonMenuPetRide").gameObject.SetActive(true);
			canvas.Find("PanelCharacterInfo/ButtonPvp/Icon").gameObject.SetActive(true);
			canvas2.Find("Toast Panel").gameObject.AddComponent<ToastControl>();
			canvas2.Find("Loading").gameObject.AddComponent<LoadingControl>();
			new GameObject("GameUI").AddComponent<GameUI>();
		});
		EngineHost.RegisterScene("Town", () =>
		{
			new GameObject("Portal").tag = "Portal";
			new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			new GameObject("Town").AddComponent<Town>();
		});

		// Regions.


		// Solo instances.
		RegisterView<Dungeon>("StoryDungeon_02_01", "Stage");
		RegisterView<Dungeon>("StoryDungeon_02_02", "Stage");
		RegisterView<ExpDungeonView>("a01_pvp_01");
		RegisterView<GoldDungeonView>("GoldDungeon", null, () => new GameObject("01_Gd_3"));
		RegisterView<AbyssTowerView>("AbyssTower_Floor_01");
		RegisterView<AbyssTowerView>("AbyssTower_Floor_02");
		RegisterView<ActualTrainingView>("ActualTraining");
		RegisterView<GouthanMineView>("Madrigal");
		RegisterView<AnkouTombView>("AnkouTomb");
		RegisterView<AnkouTombView>("AnkouTomb_01");
		RegisterView<BossAnnihilationView>("BossAnnihilation");
		// The ship's obstacles, which its steps clear (TradeShipController finds them by the game data's ids).
		RegisterView<TradeShipView>("TradeShip", null, () =>
		{
			foreach (TradeShipObstacle obstacle in Config.instance.TradeShip.TradeShipObstacleList)
				new GameObject("Obstacle_" + obstacle.ObstacleId.ToString("00#")).transform.position = new Vector3(obstacle.XPosition, obstacle.YPosition, obstacle.ZPosition);
		});


		// Party dungeons, PvP and the guild dungeon.


	}

	// A field or instance scene: its main camera, the root that carries the scene's view, and what buildMore makes.
	static void RegisterView<T>(string sScene, string sRoot = null, System.Action buildMore = null) where T : Component
	{
		EngineHost.RegisterScene(sScene, () =>
		{
			new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			new GameObject(sRoot ?? typeof(T).Name).AddComponent<T>();
			if (buildMore != null)
				buildMore();
		});
	}
}
