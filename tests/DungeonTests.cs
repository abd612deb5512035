using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The solo instances, each entered by its page's enter button from the town, played as far as the
// test goes, and left the game's own way back to the town (the next test starts there).
[Collection("Town")]
public class DungeonTests
{
	readonly Town m_town;
	readonly int m_nReceived;
	readonly int m_nReceivedEvents;
	readonly int m_nExceptions = EngineHost.Exceptions.Count;

	public DungeonTests(Town town)
	{
		m_town = town;
		lock (town.Servers.Game.Received)
			m_nReceived = town.Servers.Game.Received.Count;
		lock (town.Servers.Game.ReceivedEvents)
			m_nReceivedEvents = town.Servers.Game.ReceivedEvents.Count;
	}

	// Runs frames until the condition holds, a millisecond apart so that the stand-in servers' replies come in between.
	bool Until(System.Func<bool> condition, int nFrames)
	{
		return m_town.RunUntil(() => { if (condition()) return true; System.Threading.Thread.Sleep(1); return false; }, nFrames);
	}

	static GameUI UI { get { return Object.FindObjectOfType<GameUI>(); } }

	static Character Hero { get { return Config.instance.SelectedPlayCharacter; } }

	// The player's touch on a button or toggle that shows.
	static void Touch(Transform trnf)
	{
		Assert.True(trnf.gameObject.activeInHierarchy, trnf.name + " shows");
		Selectable selectable = trnf.GetComponent<Selectable>();
		if (selectable is Toggle)
			((Toggle)selectable).OnPointerClick(null);
		else
			trnf.GetComponent<Button>().OnPointerClick(null);
	}

	static Transform Find(string sName)
	{
		GameObject go = GameObject.Find(sName);
		return go == null ? null : go.transform;
	}

	// The HUD's training button, then the popup's tab (Toggle<page>) of that page.
	static void OpenTraining(int nPage)
	{
		Town.PressHud("PanelMenuLeftTop/Grid/ButtonMenuTraining");
		Transform tabs = Find("PanelPopupTraining").Find("PopupBackground/Toggles");
		Touch(tabs.Find("Toggle" + nPage));
		// One touch switches: the first tab, on as the popup opens, is off now.
		Assert.Equal(nPage == 0, tabs.Find("Toggle0").GetComponent<Toggle>().isOn);
	}

	// What the code puts up (a popup the reply opens, say), once it shows.
	Transform Shown(string sName)
	{
		Assert.True(Until(() => Find(sName) != null, 100), sName + " shows");
		return Find(sName);
	}

	// The game server received the command (or the client event) during this test.
	bool Sent(string sCommand)
	{
		List<string> received = m_town.Servers.Game.Received;
		return Until(() => { lock (received) return received.LastIndexOf(sCommand) >= m_nReceived; }, 100);
	}

	bool SentEvent(string sEvent)
	{
		List<string> received = m_town.Servers.Game.ReceivedEvents;
		return Until(() => { lock (received) return received.LastIndexOf(sEvent) >= m_nReceivedEvents; }, 100);
	}

	// The instance's scene is up and its controller has taken the enter reply (the hero stands in it, a second).
	bool InInstance<T>(string sScene) where T : InGameController
	{
		bool bIn = Until(() => SceneManager.GetActiveScene().name == sScene && InGameController.Inst is T
			&& InGameController.Inst.FindPlayer() != null, 300);
		Until(() => false, 30);
		return bIn;
	}

	// Back in the town, entered again (the hero stands in it).
	bool BackInTown()
	{
		return Until(() => SceneManager.GetActiveScene().name == "Town" && InGameController.Inst is TownController
			&& InGameController.Inst.FindPlayer() != null && Hero.InDungeonInfo.Location == PlayerLocation.Town, 300);
	}

	// No script of the instance threw during this test.
	void Clean(params string[] names)
	{
		foreach (System.Exception e in EngineHost.Exceptions.GetRange(m_nExceptions, EngineHost.Exceptions.Count - m_nExceptions))
			foreach (string sName in names)
				Assert.False(e.StackTrace.Contains(sName), e.ToString());
	}

	// The clear result's reward cards, once the win animation lets them be picked.
	Transform RewardCards()
	{
		Transform pick = null;
		Assert.True(Until(() => (pick = Find("ButtonPick")) != null && pick.GetComponent<Button>().interactable, 600));
		return pick.parent;
	}

	const string c_sPickEntries = "\"pickEntries\":[{\"type\":2,\"itemId\":1},{\"type\":2,\"itemId\":18002},{\"type\":2,\"itemId\":21001},{\"type\":2,\"itemId\":1}],"
		+ "\"accountHero\":{\"accountHeroId\":1,\"heroId\":1,\"level\":1,\"exp\":40,\"hp\":500,\"maxHP\":500,\"position\":{\"x\":0,\"y\":0,\"z\":0},"
		+ "\"equippedGears\":[],\"abnormalStateEffects\":[],\"equippedGearExs\":[]}";

	// Picking one: the dungeon popup's story page, a continent and its first dungeon, the enter button;
	// the dungeon's boss comes and falls, the hero picks one reward card, leaves the result and goes out to the town,
	// where the dungeon popup opens again at the cleared dungeon.
	[Fact]
	public void AStoryDungeonIsEnteredClearedAndLeftWithOneRewardPicked()
	{
		Town.PressHud("PanelMenuLeftTop/Grid/ButtonMenuDungeon");
		Until(() => false, 3);
		Touch(Find("Cont2"));
		Touch(Find("Card1").Find("ImagePrev"));
		Assert.True(Sent("StoryDungeonInfo"));
		Transform popup = Shown("PopupStory");
		Assert.True(Until(() => popup.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>().text == "Old cellar", 100));
		// A play reply dated before the server's today (the counts reset) still completes the enter.
		System.DateTime serverTime = Config.instance.GameConfig.ServerTime;
		Config.instance.GameConfig.ServerTime = serverTime.AddDays(1);
		try
		{
			Touch(popup.Find("Buttons/Button1"));
			Assert.True(InInstance<DungeonController>("StoryDungeon_02_01"));
		}
		finally
		{
			Config.instance.GameConfig.ServerTime = serverTime;
		}
		Assert.True(Sent("StoryDungeonPlay"));
		Assert.Equal(PlayerLocation.Dungeon, Hero.InDungeonInfo.Location);
		Assert.Equal(1, Hero.InDungeonInfo.DungeonId);

		m_town.Servers.Game.Push("StoryDungeonBossBattleStart", "{\"monsters\":[{\"instanceId\":77,\"monsterId\":901,\"monsterCharacterId\":7,"
			+ "\"hp\":1000,\"maxHP\":1000,\"level\":5,\"moveSpeed\":3,\"attackSpeed\":1,\"attackRange\":2,\"hitRange\":1,\"scale\":1,"
			+ "\"nameKey\":\"DATA_MONSTER_901\",\"position\":{\"x\":3,\"y\":0,\"z\":3},\"spawnedPosition\":{\"x\":3,\"y\":0,\"z\":3}}]}");
		Assert.True(Until(() => DungeonController.Inst.FindMonster(77) != null, 200));
		// The first pick entry names an item this client does not know; the picked card still shows the server's pick.
		m_town.Servers.Game.Push("StoryDungeonClear", "{\"playTime\":83,\"rewardExp\":100,\"rewardOwnGold\":50,\"clearGradeId\":1," + c_sPickEntries.Replace("{\"type\":2,\"itemId\":1},{", "{\"type\":2,\"itemId\":99999},{") + "}");
		Transform result = RewardCards();
		StoryDungeonDifficulty difficulty = Config.instance.ContinentList.Find(c => c.ContinentId == 2).StoryDungeonList[0].StoryDungeonDifficultyList[0];
		Assert.Equal(1, difficulty.StoryDungeonClearGradeId);

		Touch(result.Find("Toggles/Toggle1/Toggle"));
		Assert.True(Sent("StoryDungeonClearRewardPick"));
		Assert.True(Until(() => Hero.Dia == 9, 100));
		Assert.True(Until(() => result.Find("Button").GetComponent<Button>().interactable, 100));
		Assert.Equal(18002, ((HeroItem)Hero.InventoryList.Find(s => s.SlotNo == 72).SlotItem).ItemId);
		Assert.Equal("Agility orb", result.Find("Toggles/Toggle1/Toggle/ImageItem/Text").GetComponent<Text>().text);
		Touch(result.Find("Button"));
		Until(() => false, 3);
		Touch(Find("ButtonOut"));

		Assert.True(SentEvent("StoryDungeonExit"));
		Assert.True(BackInTown());
		Assert.True(Until(() => Find("PanelPopupDungeon") != null, 30));
		Touch(Find("PanelPopupDungeon").Find("PopupBackground/ButtonClose"));
		Assert.Equal(0, Hero.SucceededStoryDungeonId);
		Clean("DungeonController", "DungeonUI", "StoryDungeon", "EnterDungeonHandler");
	}

	// Picking all: the daily page's EXP card and enter button; the dungeon is cleared, the hero takes
	// every reward card at once and goes out to the town.
	[Fact]
	public void TheExpDungeonIsClearedAndLeftWithAllRewardsPicked()
	{
		int nPlayCount = Config.instance.ExpDungeonList[0].PlayCount;
		Town.PressHud("PanelMenuLeftTop/Grid/ButtonMenuDungeon");
		Object.FindObjectOfType<PopupDungeonControl>().DisplayMenuPage(1);
		Touch(Find("CardExp").Find("ImagePrev"));
		Assert.True(Sent("ExpDungeonInfo"));
		Transform popup = Shown("PopupDaily");
		Touch(popup.Find("Buttons/Button0"));

		Assert.True(InInstance<ExpDungeonController>("a01_pvp_01"));
		Assert.True(Sent("ExpDungeonPlay"));
		Assert.Equal(nPlayCount + 1, Config.instance.ExpDungeonList[0].PlayCount);
		Assert.Equal(PlayerLocation.ExpDungeon, Hero.InDungeonInfo.Location);

		m_town.Servers.Game.Push("ExpDungeonClear", "{\"playTime\":83,\"rewardExp\":300,\"clearGradeId\":1," + c_sPickEntries + "}");
		Transform result = RewardCards();
		Touch(result.Find("ButtonPick"));
		Assert.True(Sent("ExpDungeonClearRewardPickAll"));
		Assert.True(Until(() => Hero.Dia == 7 && result.Find("Button").GetComponent<Button>().interactable, 100));
		Assert.Equal(2, Hero.InventoryList.Find(s => s.SlotNo == 70).Count);
		Assert.Equal(18002, ((HeroItem)Hero.InventoryList.Find(s => s.SlotNo == 71).SlotItem).ItemId);
		Touch(result.Find("Button"));
		Until(() => false, 3);
		Touch(Find("ButtonOut"));

		Assert.True(SentEvent("ExpDungeonExit"));
		Assert.True(BackInTown());
		Clean("ExpDungeon", "DungeonUI");
	}

	// The daily page's gold card and enter button; the hero gives the dungeon up (leave, then confirm) and
	// the server's exit brings it back to the town.
	[Fact]
	public void TheGoldDungeonIsEnteredAndAbandoned()
	{
		int nPlayCount = Config.instance.GoldDungeonList[0].PlayCount;
		Town.PressHud("PanelMenuLeftTop/Grid/ButtonMenuDungeon");
		Object.FindObjectOfType<PopupDungeonControl>().DisplayMenuPage(1);
		Touch(Find("CardGold").Find("ImagePrev"));
		Assert.True(Sent("GoldDungeonInfo"));
		Transform popup = Shown("PopupDaily");
		Touch(popup.Find("Buttons/Button0"));

		Assert.True(InInstance<GoldDungeonController>("GoldDungeon"));
		Assert.True(Sent("GoldDungeonPlay"));
		Assert.Equal(nPlayCount + 1, Config.instance.GoldDungeonList[0].PlayCount);
		Assert.Equal(PlayerLocation.GoldDungeon, Hero.InDungeonInfo.Location);

		Touch(Find("ButtonOut"));
		Until(() => false, 3);
		Touch(Find("ButtonApply"));
		Assert.True(SentEvent("GoldDungeonAbandon"));
		Assert.True(BackInTown());
		Clean("GoldDungeon", "DungeonUI");
	}

	// The training popup's Abyss Tower page (the shortcut the game uses) and its challenge button load the floor above
	// the hero's; the tower takes the challenge's reply, the test plays there, and the leave button brings the hero back.
	internal void AbyssTower(System.Action play)
	{
		UI.GotoInfiniteTop();
		Assert.True(Sent("AbyssTowerInfo"));
		Transform page = Find("PanelPopupTraining").Find("PopupBackground/Display5");
		Assert.True(Until(() => page.Find("Section0/ImageBanner/TextTopRecord/TextFloor").GetComponent<Text>().text == "2", 100));
		Touch(page.Find("ButtonChallenge"));

		Assert.True(InInstance<AbyssTowerController>("AbyssTower_Floor_0" + (Hero.AbyssTowerFloor + 1)));
		Assert.True(Sent("AbyssTowerChallenge"));
		play();

		Touch(Find("ButtonOut"));
		Assert.True(Sent("AbyssTowerExit"));
		Assert.True(BackInTown());
		Assert.Null(Find("PanelPopupTraining"));
		Clean("AbyssTower", "DungeonUI");
	}

	// The Abyss Tower is challenged, the hero stands in it, and it is left.
	[Fact]
	public void TheAbyssTowerIsChallengedAndLeft()
	{
		AbyssTower(() => Assert.Equal(PlayerLocation.AbyssTower, Hero.InDungeonInfo.Location));
	}

	// The training popup's actual training page and its enter button (time is left today); the reply sets the
	// turn and the time left, the leave button's reply takes the time used and brings the hero back.
	[Fact]
	public void ActualTrainingIsEnteredAndLeft()
	{
		UI.GoToActualTraining();
		Until(() => false, 3);
		Touch(Find("PanelPopupTraining").Find("PopupBackground/Display1/Button"));

		Assert.True(InInstance<ActualTrainingController>("ActualTraining"));
		Assert.True(Sent("ActualTrainingEnter"));
		Assert.Equal(1, Config.instance.ActualTraining.ActualTrainingTurn);
		Assert.Equal(1700, Config.instance.ActualTraining.RemainTime);

		Touch(Find("ButtonOut"));
		Assert.True(Sent("ActualTrainingExit"));
		Assert.True(BackInTown());
		Assert.Equal(1500, Config.instance.ActualTraining.RemainTime);
		Clean("ActualTraining", "DungeonUI");
	}

	// A hero past the mine's quest opens the training popup's mine page; its button loads the mine, which takes
	// the enter reply; the server adds minerals, the hero taps one and mines it; the leave button's reply brings him back.
	[Fact]
	public void GouthanMineIsEnteredMinedAndLeft()
	{
		MainQuest quest = Hero.MainQuest;
		int nCount = Config.instance.GameConfig.GouthanMineMiningCount;
		int nGold = Hero.OwnGold;
		Hero.MainQuest = Town.MainQuest(1, false);
		try
		{
			OpenTraining(3);
			Until(() => false, 3);
			Touch(Find("PanelPopupTraining").Find("PopupBackground/Display3/Button"));

			Assert.True(InInstance<GouthanMineController>("Madrigal"));
			Assert.True(Sent("GouthanMineEnter"));
			Assert.Equal(PlayerLocation.GouthanMine, Hero.InDungeonInfo.Location);

			// Two minerals come up; the hero taps the one beside him, mines it and takes its gold.
			m_town.Servers.Game.Push("GouthanMineMineralAdd", "{\"mineralInsts\":[{\"arrangeId\":1,\"instanceId\":501},{\"arrangeId\":2,\"instanceId\":502}]}");
			Transform crater = Shown("Crater_0001_501");
			Assert.True(Find("Crater_0002_502").GetChild(0).gameObject.activeSelf);
			// A hero not loaded here (out of sight) digs the same mineral; the hero's own mining still completes.
			m_town.Servers.Game.Push("GouthanMineMiningStart", "{\"accountHeroId\":999,\"mineralInstanceId\":501}");
			m_town.Tap(crater);
			Assert.True(Sent("GouthanMineMiningStart"));
			Assert.True(Sent("GouthanMineMiningComplete"));
			Assert.True(Until(() => Config.instance.GameConfig.GouthanMineMiningCount == nCount - 1, 100));
			Assert.Equal(nGold + 30, Hero.OwnGold);
			Assert.False(crater.GetChild(0).gameObject.activeSelf);
			Assert.True(Find("Crater_0002_502").GetChild(0).gameObject.activeSelf);

			Touch(Find("ButtonOut"));
			Assert.True(Sent("GouthanMineExit"));
			Assert.True(BackInTown());
			Clean("GouthanMine", "DungeonUI");
		}
		finally
		{
			Hero.MainQuest = quest;
			Config.instance.GameConfig.GouthanMineMiningCount = nCount;
			Hero.OwnGold = nGold;
		}
	}

	// A monster of a wave, where the hero stands.
	static string Monster(long lnInstanceId, int nMonsterId, string sNameKey)
	{
		return "{\"instanceId\":" + lnInstanceId + ",\"monsterId\":" + nMonsterId + ",\"monsterCharacterId\":1,\"hp\":100,\"maxHP\":100,\"level\":1,"
			+ "\"moveSpeed\":1,\"attackSpeed\":1,\"attackRange\":2,\"hitRange\":1,\"scale\":1,\"nameKey\":\"" + sNameKey + "\","
			+ "\"position\":{\"x\":3,\"y\":0,\"z\":3},\"spawnedPosition\":{\"x\":3,\"y\":0,\"z\":3}}";
	}

	// A flight mission taken from the training popup's timed page (its card, then its enter popup's button) by a hero
	// past the missions' main quest and with a mount, while the mission's first schedule is open (the mission notice
	// admits it); the scene loads and its controller sends its own enter command; what the test plays there ends with the
	// way out (by default the leave button), which goes back.
	void FlightMission<T>(IFlightMission mission, string sCard, string sInfo, string sScene, string sEnter, string sLeave,
		System.Action play = null) where T : InGameController
	{
		MainQuest quest = Hero.MainQuest;
		MountTier mountTier = new MountTier(0, "", "A01_TXT_083", 0, 0, 0, 0, 0, 0, 0, 0, 0, false);
		Hero.MainQuest = Town.MainQuest(2, true);
		if (Hero.MountTier == null)
			Config.instance.MountTierList.Add(mountTier);
		try
		{
			Assert.True(Until(() => mission.IsEnterAdmitted, 100));
			OpenTraining(2);
			Until(() => false, 3);
			Touch(Find("Grid0/" + sCard).Find("ImagePrev"));
			Assert.True(Sent(sInfo));
			// The enter popup opens at the touch; the info reply fills it (the recommended power) and wires its button.
			Transform enter = Shown("EnterPopup");
			Assert.True(Until(() => !string.IsNullOrEmpty(enter.Find("Display0/TextList/TextPower/Text1").GetComponent<Text>().text), 100));
			Touch(enter.Find("Button"));

			Assert.True(InInstance<T>(sScene));
			Assert.True(Sent(sEnter));
			Assert.Null(Find("PanelPopupTraining"));
			(play ?? (() => Touch(Find("ButtonOut"))))();
			Assert.True(Sent(sLeave));
			Assert.True(BackInTown());
		}
		finally
		{
			Hero.MainQuest = quest;
			Config.instance.MountTierList.Remove(mountTier);
		}
	}

	// The Ankou Tomb open now is entered; its first wave comes and a monster of it kills the hero; the dead panel
	// names the killer and offers the instance's choices, and its way to safety gives the tomb up, back to the town.
	[Fact]
	public void TheAnkouTombIsEnteredAndGivenUpByTheHerosDeath()
	{
		FlightMission<AnkouTombController>(Config.instance.AnkouTomb, "AnkouTomb", "AnkouTombInfo", "AnkouTomb", "AnkouTombEnter", "AnkouTombAbandon", () =>
		{
			// The tomb's start counts its own daily activity entry, not the daily quest's (13).
			DailyActiveEntry tomb = Config.instance.DailyActiveEntryList.Find(a => a.ObjectType == DailyActiveObjectType.ANKOUTOMB);
			DailyActiveEntry quest = Config.instance.DailyActiveEntryList.Find(a => a.ObjectType == 13);
			int nTomb = tomb.CurrentObjectCount, nQuest = quest.CurrentObjectCount;
			m_town.Servers.Game.Push("AnkouTombStart");
			Assert.True(Until(() => tomb.CurrentObjectCount == nTomb + 1, 100));
			Assert.Equal(nQuest, quest.CurrentObjectCount);
			m_town.Servers.Game.Push("AnkouTombWaveStart", "{\"wave\":1,\"monsters\":[" + Monster(301, 1, "DATA_MONSTER_1") + "," + Monster(302, 901, "DATA_MONSTER_901") + "]}");
			Assert.True(Until(() => AnkouTombController.Inst.FindMonster(302) != null, 200));
			m_town.Servers.Game.Push("HeroHit", "{\"accountHeroId\":1,\"hp\":0,\"maxHP\":500,\"hitResult\":{\"damage\":600},"
				+ "\"killer\":{\"$type\":\"PDMonsterKiller\",\"type\":2,\"instanceId\":302}}");
			Transform dead = Shown("PanelDeadPopup");
			Assert.Equal(0, Hero.Hp);
			Assert.Equal("Ogre", dead.Find("Title/TextMon").GetComponent<Text>().text);
			Assert.Equal("A07_BTN_097", dead.Find("ButtonSafe/Text").GetComponent<Text>().text);

			Touch(dead.Find("ButtonSafe"));
			Assert.Null(Find("PanelDeadPopup"));
		});
		Assert.Equal(500, Hero.Hp);
		Assert.True(UI.IsMovable);
		Clean("AnkouTomb", "DungeonUI");
	}

	// The Boss Annihilation open now is entered and left.
	[Fact]
	public void TheBossAnnihilationIsEnteredAndLeft()
	{
		FlightMission<BossAnnihilationController>(Config.instance.BossAnnihilation, "BossAnnihilation", "BossAnnihilationInfo", "BossAnnihilation", "BossAnnihilationEnter", "BossAnnihilationExit");
		Clean("BossAnnihilation", "DungeonUI");
	}

	// The Trade Ship open now is entered; its first step starts (the wave-start event, which the client reads as a
	// step start) and clears that step's obstacle; the ship is left by giving it up.
	[Fact]
	public void TheTradeShipIsEnteredItsStepStartsAndItIsAbandoned()
	{
		FlightMission<TradeShipController>(Config.instance.TradeShip, "TradeShip", "TradeShipInfo", "TradeShip", "TradeShipEnter", "TradeShipAbandon", () =>
		{
			Assert.NotNull(Find("Obstacle_001"));
			m_town.Servers.Game.Push("TradeShipWaveStart", "{\"$type\":\"SEBTradeShipStepStartEventBody\",\"stepId\":1}");
			Assert.True(Until(() => Find("Obstacle_001") == null, 100));
			Assert.NotNull(Find("Obstacle_002"));
			Touch(Find("ButtonOut"));
		});
		Clean("TradeShip", "DungeonUI");
	}
}
