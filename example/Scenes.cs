// The scene table: the scenes are not written, so each scene is its root objects and the components that
// its root carries, with the inspector fields the code reads.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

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
			// The new-hero screen's class models (Intro.Setting_Resouces) are showcases, not heroes in a world: no PlayerControl,
			// no CPlayerObject (SwitchEquipment lights their gear itself).
			for (int i = 1; i <= 3; i++)
				EngineHost.Lacks(goObject.transform.Find("Resources/Characters/Player0" + i).gameObject, typeof(PlayerControl), typeof(CPlayerObject));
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
			canvas.Find("PanelMenuActivation/MenuActivationAlert").gameObject.SetActive(false);
			canvas.Find("PanelSkill").gameObject.SetActive(false);
			canvas.Find("PanelPotion").gameObject.SetActive(false);
			// The bottom menu's grid, its image and its backdrop are closed until its toggle opens them (OnValueChangedBottomMenu).
			foreach (string sPath in new[] { "Background", "Image", "Grid" })
				canvas.Find("PanelMenuBottom/" + sPath).gameObject.SetActive(false);
			canvas.Find("PanelDeadPopup").gameObject.SetActive(false);
			// The action button's talk face shows only beside an NPC whose quest is ready (PlayerControl.OnTriggerEnter).
			canvas.Find("PanelMenuRightBottom1/ButtonAction/Talk2").gameObject.SetActive(false);
			canvas.Find("PanelTouch").gameObject.SetActive(true);
			canvas.Find("PanelMenuBottom/Default/ButtonMenuFly").gameObject.SetActive(true);
			canvas.Find("PanelMenuBottom/Default/ButtonMenuPetRide").gameObject.SetActive(true);
			canvas.Find("PanelCharacterInfo/ButtonPvp/Icon").gameObject.SetActive(true);
			// The new-gear offer is closed until OpenGearPopup shows it (it offers nothing while the offer shows).
			canvas2.Find("PanelGame/ImageEqmpt").gameObject.SetActive(false);
			// So is the target player's frame until a tap on a hero opens it (OpenTargetPlayerInfo).
			canvas.Find("PanelGame/TargetPlayer").gameObject.SetActive(false);
			canvas2.Find("Toast Panel").gameObject.AddComponent<ToastControl>();
			canvas2.Find("Loading").gameObject.AddComponent<LoadingControl>();
			GameUI gameUI = new GameObject("GameUI").AddComponent<GameUI>();
			// The scene inspector's calls on the HUD's buttons and toggles (a toggle's path names "Toggle"), at the code's paths,
			// with the argument the call passes: the quests' daily tab 1 (as GoToDailyQuest), the character's tab 0, the
			// achievements' and collection's own defaults, the dead panel's way to safety false (no tip kept, as the countdown's
			// GoToTown()), the PvP mode buttons their mode's id and the skill panel's buttons their skill's index in the hero's
			// list (UpdateSkillPopup shows skill i on ButtonSkill<i>).
			object[,] calls = {
				{ "PanelMenuBottom/Toggle", "OnValueChangedBottomMenu", null },
				{ "PanelMenuBottom/Grid/ButtonMenuFriends/Menu", "OpenFriendsPopup", null },
				{ "PanelMenuBottom/Grid/ButtonMenuGuild/Menu", "OpenGuildPopup", null },
				{ "PanelMenuBottom/Grid/ButtonMenuRanking/Menu", "OpenRankingPopup", null },
				{ "PanelMenuBottom/Grid/ButtonMenuIllust/Menu", "OpenIllustedPopup", null },
				{ "PanelMenuBottom/Grid/ButtonMenuEssense/Menu", "OpenExchangeEssencePopup", null },
				{ "PanelMenuBottom/Grid/ButtonMenuPets/Menu", "OpenPetPopup", null },
				{ "PanelMenuBottom/Grid/ButtonMenuGameSetting/Menu", "OpenConfigPopup", null },
				{ "PanelMenuBottom/Grid/ButtonMenuRefinery/Menu", "OpenRefineryPopup", null },
				{ "PanelMenuBottom/Grid/ButtonMenuUltimateRefinery/Menu", "OpenUltimateRefineryPopup", null },
				{ "PanelMenuBottom/Grid/ButtonMenuCostume/Menu", "OpenCostumePopup", null },
				{ "PanelMenuBottom/Default/ButtonMenuInventory", "OpenInventoryPopup", null },
				{ "PanelMenuBottom/Default/ButtonMenuMarket", "OpenMarketPopup", null },
				{ "PanelMenuBottom/Default/ButtonMenuFly", "OnClickFlyingButton", null },
				{ "PanelMenuBottom/Default/ButtonMenuPetRide", "TogglePetRideButton", null },
				{ "PanelMenuLeftTop/Grid/ButtonMenuTraining", "OpenTrainingPopup", null },
				{ "PanelMenuLeftTop/Grid/ButtonMenuDungeon", "OpenDungeonPopup", null },
				{ "PanelMenuLeftTop/Grid/ButtonMenuServiceRelocation", "OpenServiceRelocationPopup", null },
				{ "PanelMenuRightTop/Toggle", "OnValueChangedRightTopMenu", null },
				{ "PanelMenuRightTop/Grid/ButtonMenuRewards", "OpenRewardsPopup", null },
				{ "PanelMenuRightTop/Grid/ButtonMenuGrowth", "OpenGrowthPopup", null },
				{ "PanelMenuRightTop/Grid/ButtonMenuAssignment", "OpenAssignmentPopup", null },
				{ "PanelMenuRightTop/Grid/ButtonMenuSpecialEvent", "OpenSpecialEventPopup", null },
				{ "PanelMenuRightTop/Grid/ButtonMenuExchange", "OpenExchangePopup", null },
				{ "PanelMenuRightTop/Grid/ButtonMenuSelect", "OpenSelectionPopup", null },
				{ "PanelMenuRight/ImageSubMenu/ButtonMenuNotice", "OpenNoticePopup", null },
				{ "PanelMenuRight/ImageSubMenu/ButtonMenuPost", "OpenPostPopup", null },
				{ "PanelMenuRightBottom1/Toggle", "OnValueChangedRightButtom1Menu", null },
				{ "PanelMenuRightBottom1/Grid/ButtonMenuWarehouse", "OpenWarehousePopup", null },
				{ "PanelMenuRightBottom1/Grid/ButtonMenuExchange", "OpenExchangePopup", null },
				{ "PanelCharacterInfo/ButtonParty", "OpenPartyPopup", null },
				{ "PanelCharacterInfo/ButtonPvp", "OpenPvpModePopup", null },
				{ "PanelMinimap/Image/LoadingUserToggle", "OnValueChangedUserLoadingToggle", null },
				{ "PanelQuest/Toggle", "OnValueChangedQuest", null },
				{ "PanelQuest/ImageQuest1", "DoQuest1", null },
				{ "PanelChat/Button", "OpenChatPopup", null },
				{ "PanelMenuRight/ToggleAuto", "OnValueChangedAutoPlay", null },
				{ "PanelMenuRightTop/Grid/ButtonNewServerEvent", "OpenNewServerPopup", null },
				{ "PanelWarning/Warnings/ButtonWarning1", "OpenWarningPopup", null },
				{ "PanelWarning/Warnings/ButtonWarning2", "OpenWarningPopup", null },
				{ "PanelWarning/Warnings/ButtonWarning3", "OpenWarningPopup", null },
				{ "PanelWarning/Warnings/ButtonWarning5", "OpenWarningPopup", null },
				{ "PanelWarning/Warnings/ButtonWarning6", "OpenWarningPopup", null },
				{ "PanelGame/TargetPlayer/ImageFaceBg", "OpenTargetPlayerMenu", null },
				{ "PanelGame/TargetPlayer/ImageMenu/ImageBg/ButtonCharInfo", "OpenPlayerCharacterInfo", null },
				{ "PanelGame/TargetPlayer/ImageMenu/ImageBg/ButtonWhisper", "OpenPlayerWhisper", null },
				{ "PanelGame/TargetPlayer/ImageMenu/ImageBg/ButtonInvite", "OpenPlayerInviteParty", null },
				{ "PanelGame/TargetPlayer/ImageMenu/ImageBg/ButtonTrade", "OpenPlayerTrading", null },
				{ "PanelMenuRightTop/Grid/ButtonMenuQuests/Menu", "OpenQuestPopup", 1 },
				{ "PanelMenuBottom/Grid/ButtonMenuCharacter/Menu", "OpenCharacterPopup", 0 },
				{ "PanelMenuBottom/Grid/ButtonMenuAchieve/Menu", "OpenAchievePopup", 0 },
				{ "PanelMenuBottom/Grid/ButtonMenuCollection/Menu", "OpenCollectionPopup", 2 },
				{ "PanelDeadPopup/ButtonSafe", "GoToTown", false },
				{ "PanelMinimap/Image", "OpenMapPopup", false },
				{ "PanelPvpMode/PvpModeList/PvpMode0/PvpButton0", "ChangePvpMode", 0 },
				{ "PanelPvpMode/PvpModeList/PvpMode1/PvpButton1", "ChangePvpMode", 1 },
				{ "PanelPvpMode/PvpModeList/PvpMode2/PvpButton2", "ChangePvpMode", 2 },
				{ "PanelPvpMode/PvpModeList/PvpMode3/PvpButton3", "ChangePvpMode", 3 },
				{ "PanelPvpMode/PvpModeList/PvpMode4/PvpButton4", "ChangePvpMode", 4 },
				{ "PanelSkill/Background/ButtonSkill0", "ChangeSkill", 0 },
				{ "PanelSkill/Background/ButtonSkill1", "ChangeSkill", 1 },
				{ "PanelSkill/Background/ButtonSkill2", "ChangeSkill", 2 },
				{ "PanelSkill/Background/ButtonSkill3", "ChangeSkill", 3 },
				{ "PanelSkill/Background/ButtonSkill4", "ChangeSkill", 4 },
				{ "PanelSkill/Background/ButtonSkill5", "ChangeSkill", 5 },
				{ "PanelSkill/Background/ButtonSkill6", "ChangeSkill", 6 },
				{ "PanelSkill/Background/ButtonSkill7", "ChangeSkill", 7 },
				{ "PanelSkill/Background/ButtonSkill8", "ChangeSkill", 8 },
				{ "PanelSkill/Background/ButtonSkill9", "ChangeSkill", 9 } };
			for (int i = 0; i < calls.GetLength(0); i++)
			{
				Transform trnf = canvas.Find((string)calls[i, 0]);
				EngineHost.Wire(((string)calls[i, 0]).Contains("Toggle") ? (UnityEngine.Events.UnityEventBase)trnf.GetComponent<Toggle>().onValueChanged : trnf.GetComponent<Button>().onClick, gameUI, (string)calls[i, 1], calls[i, 2]);
			}
			// The bottom grid's backdrop, shown only while the grid is open: a tap on it turns the grid's toggle off (its isOn),
			// whose listener closes the grid.
			EngineHost.Wire(canvas.Find("PanelMenuBottom/Background").GetComponent<Button>().onClick, canvas.Find("PanelMenuBottom/Toggle").GetComponent<Toggle>(), "set_isOn", false);
			// The potion button's press, drag and release, and a skill slot's press, drag and release, come by its EventTrigger: a
			// slot's press and drag pass its slot (ButtonSkill<slot>, as UpdateHeroSkills finds it); the drag opens the skill
			// panel for it, as the skill tutorial's copy of slot 1 does (OpenSkillTutorial); the potion's drag opens the potion
			// list with index 1 (a potion's tap sets the manual potion; 0 would only close it).
			System.Action<string, EventTriggerType, string, object> trigger = (sPath, type, sMethod, arg) =>
			{
				EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
				EngineHost.Wire(entry.callback, gameUI, sMethod, arg);
				canvas.Find(sPath).GetComponent<EventTrigger>().triggers.Add(entry);
			};
			trigger("PanelMenuRight/ButtonPotion", EventTriggerType.PointerDown, "OnPotionPointerDown", null);
			trigger("PanelMenuRight/ButtonPotion", EventTriggerType.Drag, "OpenPotionPopup", 1);
			trigger("PanelMenuRight/ButtonPotion", EventTriggerType.PointerUp, "OnPotionPointerUp", null);
			for (int i = 0; i < 4; i++)
			{
				trigger("PanelMenuRightBottom2/ButtonSkill" + i, EventTriggerType.PointerDown, "OnSkillPointerDown", i);
				trigger("PanelMenuRightBottom2/ButtonSkill" + i, EventTriggerType.Drag, "OpenSkillPopup", i);
				trigger("PanelMenuRightBottom2/ButtonSkill" + i, EventTriggerType.PointerUp, "OnSkillPointerUp", null);
			}
		});
		EngineHost.RegisterScene("Town", () =>
		{
			BuildPortals(0);
			new GameObject("PvpWinnerPlatform");
			new GameObject("PvpWinnerPlatform_Guild");
			new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			new GameObject("Town").AddComponent<Town>();
		});

		// Regions: continents 1 to 10 (the continents that PlayerControl.MoveToPortal routes between).
		for (int i = 1; i <= 10; i++)
		{
			int nContinentId = i;
			RegisterView<Region>("Region_" + nContinentId.ToString("00"), null, () => BuildPortals(nContinentId));
		}

		// Solo instances.
		RegisterView<Dungeon>("StoryDungeon_02_01", "Stage");
		RegisterView<Dungeon>("StoryDungeon_02_02", "Stage");
		RegisterView<ExpDungeonView>("a01_pvp_01");
		RegisterView<GoldDungeonView>("GoldDungeon", null, () => new GameObject("01_Gd_3"));
		RegisterView<AbyssTowerView>("AbyssTower_Floor_01");
		RegisterView<AbyssTowerView>("AbyssTower_Floor_02");
		RegisterView<ActualTrainingView>("ActualTraining");
		RegisterView<GouthanMineView>("Madrigal");
		// The mine's craters (prefabs that the controller places by the game data): a box on the MapObject layer, which a tap's
		// ray hits.
		EngineHost.RegisterAsset<Transform>("MapObject/Crater_", t =>
		{
			t.gameObject.layer = LayerMask.NameToLayer("MapObject");
			t.gameObject.AddComponent<BoxCollider>();
		});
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
		RegisterView<CursedDockView>("CursedDock", null, () => new GameObject("CursedDockNpc").AddComponent<CCursedDockNpcControl>());
		RegisterView<FallenCityView>("FallenCity", null, () =>
		{
			foreach (string sName in new[] { "tr_FX_heneycomb_01_wide", "Noway_00", "Noway_01", "Noway_02", "Noway_03", "Noway_05" })
				new GameObject(sName);
		});
		// The secret chamber's floors (its rooms), with the portals of the floor's data where they stand (PlayerControl
		// reads the number after ':'); the green and red ones are their open and closed looks, which the code moves in place.
		System.Func<int, System.Action> portals = nFloor => () =>
		{
			SecretChamberFloor floor = Config.instance.SecretChamber.SecretChamberFloorList.Find(f => f.Floor == nFloor);
			for (int i = 0; floor != null && i < floor.SecretChamberFloorPortalList.Count; i++)
			{
				SecretChamberFloorPortal portal = floor.SecretChamberFloorPortalList[i];
				foreach (string sName in new[] { "tr_portal_01:0", "tr_portal_01_Green:0", "tr_portal_01_Red:0" })
					BuildPortal(sName + i, new Vector3(portal.XPosition, portal.YPosition, portal.ZPosition));
			}
		};
		RegisterView<SecretDarknessView>("SecretChamber1", null, portals(1));
		RegisterView<SecretIceView>("SecretChamber2", null, portals(2));
		RegisterView<SecretLavaView>("SecretChamber3", null, portals(3));
		RegisterView<SecretLightView>("SecretChamber4", null, portals(4));
		RegisterView<SecretPoisonView>("SecretChamber5", null, portals(5));
		RegisterView<SecretHiddenView>("SecretChamber6", null, portals(6));
		RegisterView<SkyDungeonView>("SkyDungeon");
		RegisterView<ArenaView>("Arena");
		RegisterView<TournamentArenaTrialView>("TournamentArenaTrial");
		RegisterView<TournamentArenaFinalView>("TournamentArenaFinal");
		RegisterView<FieldOfHonorView>("FieldOfHonor");
		RegisterView<TeamBattlefieldView>("TeamBattlefield");
		RegisterView<GuildBattlefieldView>("GuildBattlefield");
		RegisterView<GuildDungeonView>("GuildDungeon");
	}

	// A field or instance scene: its main camera, the root that carries the scene's view
	// and the objects that the code finds there (built by objects).
	static void RegisterView<T>(string sScene, string sRoot = null, System.Action objects = null) where T : Component
	{
		EngineHost.RegisterScene(sScene, () =>
		{
			new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			if (objects != null)
				objects();
			new GameObject(sRoot ?? typeof(T).Name).AddComponent<T>();
		});
	}

	// A continent's portals from the game data: trigger colliders tagged "Portal", named "Portal:<id>", where the portal stands.
	static void BuildPortals(int nContinentId)
	{
		foreach (Portal portal in Config.instance.ContinentList.Find(c => c.ContinentId == nContinentId).PortalList)
			BuildPortal("Portal:" + portal.PotalId, new Vector3(portal.StartXPosition, portal.StartYPosition, portal.StartZPosition));
	}

	// A portal: a trigger collider tagged "Portal" where it stands.
	static void BuildPortal(string sName, Vector3 position)
	{
		GameObject go = new GameObject(sName) { tag = "Portal" };
		go.transform.position = position;
		go.AddComponent<BoxCollider>().isTrigger = true;
	}
}
