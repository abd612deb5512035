using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The flight missions of the training popup (timed instances, arenas, battlefields).
// Each mission's game data has two schedules, the first open now (11:00 for two hours; the server clock is near
// 12:00). The mission notice sets the mission's admission conditions and remaining time from it, and the enter
// popup's button then takes the hero in. Loading the mission's scene is not these tests' part: the scene change is
// held back and the hero's entry is read from the client's state.
[Collection("Town")]
public class MissionTests : IDisposable
{
	readonly Town m_town;
	readonly int m_nReceived;
	readonly MountTier m_mountTier = new MountTier(0, "", "A01_TXT_083", 0, 0, 0, 0, 0, 0, 0, 0, 0, false);
	readonly MainQuest m_mainQuest = Hero.MainQuest;
	readonly Guild m_guild = Hero.Guild;

	static GameUI UI { get { return UnityEngine.Object.FindObjectOfType<GameUI>(); } }

	static Character Hero { get { return Config.instance.SelectedPlayCharacter; } }

	// The hero is past the missions' main quest (1) and has a mount.
	public MissionTests(Town town)
	{
		m_town = town;
		lock (town.Servers.Game.Received)
			m_nReceived = town.Servers.Game.Received.Count;
		Hero.MainQuest = Town.MainQuest(2, true);
		if (Hero.MountTier == null)
			Config.instance.MountTierList.Add(m_mountTier);
	}

	public void Dispose()
	{
		HoldSceneChange(false);
		if (UI.m_popTrainingCtrl != null)
			UI.OnCloseTrainingPopup();
		m_town.RunUntil(() => GameObject.Find("PanelPopupTraining") == null, 10);
		Hero.MainQuest = m_mainQuest;
		Hero.SelectedFlyDungeon = 0;
		Hero.Teleport = false;
		Hero.Guild = m_guild;
		Config.instance.MountTierList.Remove(m_mountTier);
	}

	static void HoldSceneChange(bool bHold)
	{
		typeof(GameUI).GetProperty("IsSceneChanging").GetSetMethod(true).Invoke(UI, new object[] { bHold });
	}

	// The mission notice has set all four conditions from the open schedule, and the time left until it closes at 13:00.
	void AssertAdmitted(IFlightMission mission, Func<int> remainingTime)
	{
		FlightMissionConditions all = FlightMissionConditions.Time | FlightMissionConditions.MainQuest | FlightMissionConditions.EnterCount | FlightMissionConditions.Tier;
		Func<int> left = () => 13 * 3600 - (int)Config.instance.GameConfig.GetCurrentServerTime().TimeOfDay.TotalSeconds;
		Assert.True(m_town.RunUntil(() => (mission.ConditionsOfAdmission & all) == all && Math.Abs(remainingTime() - left()) <= 2, 100),
			mission.ConditionsOfAdmission + " " + remainingTime() + " " + left());
	}

	// Opens the training popup at the page, taps the mission's card; its info reply opens the enter popup, whose button
	// is pressed.
	void PressEnter(int nPage, string sCard, string sInfo)
	{
		Town.PressHud("PanelMenuLeftTop/Grid/ButtonMenuTraining");
		Transform popup = GameObject.Find("PanelPopupTraining").transform;
		popup.GetComponent<PopupTrainingControl>().DisplayMenuPage(nPage);
		m_town.RunUntil(() => false, 3);
		FindCard(popup, sCard).Find("ImagePrev").GetComponent<Button>().onClick.Invoke();
		Assert.True(m_town.RunUntil(() => { lock (m_town.Servers.Game.Received) return m_town.Servers.Game.Received.LastIndexOf(sInfo) >= m_nReceived; }, 100), sInfo);
		FieldInfo field = typeof(PopupTrainingControl).GetField("m_trnfPopup_Enter", BindingFlags.Instance | BindingFlags.NonPublic);
		Transform enter = null;
		Assert.True(m_town.RunUntil(() => (enter = (Transform)field.GetValue(UI.m_popTrainingCtrl)) != null && enter.gameObject.activeSelf, 100));
		HoldSceneChange(true);
		enter.Find("Button").GetComponent<Button>().onClick.Invoke();
	}

	// The training popup's card of that name (a child of a "Grid0").
	static Transform FindCard(Transform root, string sName)
	{
		for (int i = 0; i < root.childCount; i++)
		{
			Transform child = root.GetChild(i);
			Transform found = child.name == sName && root.name == "Grid0" ? child : FindCard(child, sName);
			if (found != null)
				return found;
		}
		return null;
	}

	// A flight instance's entry from the town: admitted, the hero is teleported into its scene.
	[Fact]
	public void TheAnkouTombOpenNowIsEntered()
	{
		AnkouTomb mission = Config.instance.AnkouTomb;
		AssertAdmitted(mission, () => mission.RemainingTimeToNext);
		// The mission notice shows, for the first mission open now.
		Assert.True(GameObject.Find("Canvas").transform.Find("PanelBottomNotice/Layout/PanelMissionTimeNotice/Message").gameObject.activeSelf);
		PressEnter(2, "AnkouTomb", "AnkouTombInfo");
		Assert.True(Hero.Teleport);
	}

	[Fact]
	public void TheBossAnnihilationOpenNowIsEntered()
	{
		BossAnnihilation mission = Config.instance.BossAnnihilation;
		AssertAdmitted(mission, () => mission.RemainingTimeToNext);
		PressEnter(2, "BossAnnihilation", "BossAnnihilationInfo");
		Assert.True(Hero.Teleport);
	}

	[Fact]
	public void TheTradeShipOpenNowIsEntered()
	{
		TradeShip mission = Config.instance.TradeShip;
		AssertAdmitted(mission, () => mission.RemainingTimeToNext);
		PressEnter(2, "TradeShip", "TradeShipInfo");
		Assert.True(Hero.Teleport);
	}

	[Fact]
	public void TheArenaOpenNowIsEntered()
	{
		Arena mission = Config.instance.Arena;
		AssertAdmitted(mission, () => mission.RemainingTimeToNext);
		PressEnter(2, "Arena", "ArenaInfo");
		Assert.True(Hero.Teleport);
	}

	[Fact]
	public void TheTournamentTrialOpenNowIsEntered()
	{
		TournamentArenaTrial mission = Config.instance.TournamentArenaTrial;
		AssertAdmitted(mission, () => mission.RemainingTimeToNext);
		PressEnter(2, "TournamentArena", "TournamentArenaTrialInfo");
		Assert.True(Hero.Teleport);
	}

	// A battlefield's entry closes the training popup and loads the battlefield.
	[Fact]
	public void TheTeamBattlefieldOpenNowIsEntered()
	{
		TeamBattlefield mission = Config.instance.TeamBattlefield;
		AssertAdmitted(mission, () => mission.RemainingTimeToNext);
		PressEnter(7, "TeamBattleField", "TeamBattlefieldInfo");
		Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupTraining") == null, 10));
	}

	// The guild battlefield also needs a guild.
	[Fact]
	public void TheGuildBattlefieldOpenNowIsEnteredWithAGuild()
	{
		GuildBattlefield mission = Config.instance.GuildBattlefield;
		Hero.Guild = new Guild("guild-1");
		Assert.True(m_town.RunUntil(() => (mission.ConditionsOfAdmission & FlightMissionConditions.Guild) != 0, 100));
		AssertAdmitted(mission, () => mission.RemainingTimeToNext);
		PressEnter(7, "GuildBattleField", "GuildBattlefieldInfo");
		Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupTraining") == null, 10));
	}
}
