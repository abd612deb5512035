using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The party dungeons, from the dungeon popup's party pages as the player uses them, against the stand-in game server.
[Collection("Town")]
public class PartyDungeonTests
{
	readonly Town m_town;
	readonly int m_nSent;

	public PartyDungeonTests(Town town)
	{
		m_town = town;
		m_nSent = town.Servers.Game.Received.Count;
	}

	static GameUI UI { get { return Object.FindObjectOfType<GameUI>(); } }

	static Character Hero { get { return Config.instance.SelectedPlayCharacter; } }

	// The command went to the server during this test.
	bool Sent(string sCommand)
	{
		return m_town.Sent(sCommand, m_nSent);
	}

	static Button ButtonAt(Transform root, string sPath)
	{
		return root.Find(sPath).GetComponent<Button>();
	}

	// A main quest past the party dungeons' required one.
	static MainQuest QuestPast(int nMainQuestId)
	{
		return Town.MainQuest(nMainQuestId + 1, false);
	}

	// The dungeon popup's party page with the given dungeon's card chosen, once the server's party list shows.
	Transform OpenPartyPage(string sDungeon, long lnListedParty)
	{
		Town.PressHud("PanelMenuLeftTop/Grid/ButtonMenuDungeon");
		Transform popup = Object.FindObjectOfType<PopupDungeonControl>().transform;
		popup.Find("PopupBackground/Toggles/Toggle2").GetComponent<Toggle>().isOn = true;
		Assert.False(popup.Find("PopupBackground/Toggles/Toggle0").GetComponent<Toggle>().isOn);
		Transform page = popup.Find("PopupBackground/Display2");
		page.Find("Dungeon/Scroll View/List/" + sDungeon).GetComponent<Toggle>().isOn = true;
		Assert.True(m_town.RunUntil(() => GameObject.Find("Party" + lnListedParty) != null, 200));
		return page;
	}

	// The page's recruit button opens the create popup, whose button creates the party; the leader's start button
	// then loads the dungeon's scene.
	void CreateAndStartParty(Transform page, long lnInstanceId)
	{
		ButtonAt(page, "Party/Buttons/Button1").onClick.Invoke();
		ButtonAt(page.parent.parent, "Popup/PopupParty/PopupBackground/Button").onClick.Invoke();
		Assert.True(m_town.RunUntil(() => Hero.IsDungeonParty, 200));
		Assert.Equal(lnInstanceId, Hero.InDungeonInfo.PartyInstanceId);
		ButtonAt(page, "Party/Buttons/Button0").onClick.Invoke();
	}

	// The dungeon panel's out button asks first; its apply button abandons the dungeon.
	static void Abandon()
	{
		ButtonAt(GameObject.Find("PanelDungeon").transform, "PanelBackground/ImageTimeBg/ButtonOut").onClick.Invoke();
		ButtonAt(GameObject.Find("PanelDungeon").transform, "PopupAlert/PopupBackground/ButtonApply").onClick.Invoke();
	}

	// The hero stands in the town again: its scene is the active one and the hero's object is in it.

	// The sky dungeon page lists the parties, the hero creates one and starts it; the dungeon's scene sends
	// its start, the reply sets the hero's FP, and abandoning from the dungeon panel brings the hero back to town.
	[Fact]
	public void ASkyDungeonPartyIsCreatedStartedAndAbandoned()
	{
		int nMountTier = Hero.MountTierId;
		int nFp = Hero.Fp;
		MainQuest quest = Hero.MainQuest;
		Hero.MountTierId = 1;
		Hero.MainQuest = QuestPast(0);
		try
		{
			Town.PressHud("PanelMenuLeftTop/Grid/ButtonMenuDungeon");
			Transform popup = Object.FindObjectOfType<PopupDungeonControl>().transform;
			popup.Find("PopupBackground/Toggles/Toggle3").GetComponent<Toggle>().isOn = true;
			Transform page = popup.Find("PopupBackground/Display3");
			Assert.True(m_town.RunUntil(() => page.Find("Party/ImageBg/Scroll View0/List").childCount == 2, 200));
			Assert.True(Sent("SkyDungeonList"));

			ButtonAt(page, "Party/Buttons/Button1").onClick.Invoke();
			ButtonAt(popup, "Popup/PopupParty/PopupBackground/Button").onClick.Invoke();
			Assert.True(m_town.RunUntil(() => Hero.IsDungeonParty, 200));
			Assert.Equal(73, Hero.InDungeonInfo.PartyInstanceId);

			ButtonAt(page, "Party/Buttons/Button0").onClick.Invoke();
			Assert.True(m_town.RunUntil(() => Hero.Fp == 90, 600));
			Assert.Equal("SkyDungeon", SceneManager.GetActiveScene().name);
			Assert.True(Sent("SkyDungeonStart"));

			Abandon();
			Assert.True(m_town.BackInTown());
			Assert.True(Sent("SkyDungeonAbandon"));
		}
		finally
		{
			Hero.MountTierId = nMountTier;
			Hero.Fp = nFp;
			Hero.MainQuest = quest;
			Hero.InDungeonInfo.PartyInstanceId = 0;
		}
	}

	// The Cursed Dock card lists the parties; the hero's new party starts the dock, whose scene sends its start;
	// at the play start the escort moves (the leader reports its moves) and abandoning brings the hero back to town.
	[Fact]
	public void TheCursedDockStartsItsEscortAndAbandoningReturnsToTown()
	{
		MainQuest quest = Hero.MainQuest;
		int nMountTier = Hero.MountTierId;
		Hero.MainQuest = QuestPast(Config.instance.CursedDock.RequiredMainQuestId);
		Hero.MountTierId = 1;
		try
		{
			Transform page = OpenPartyPage("CursedDock", 61);
			CreateAndStartParty(page, 74);
			Assert.True(m_town.RunUntil(() => CursedDockController.Inst != null && Sent("CursedDockStart"), 600));
			Assert.Equal("CursedDock", SceneManager.GetActiveScene().name);

			int nSeen = m_town.Servers.Game.ReceivedEvents.Count;
			m_town.Servers.Game.Push("CursedDockPlayStart");
			Assert.True(m_town.RunUntil(() => m_town.Servers.Game.ReceivedEvents.Skip(nSeen).Contains("CursedDockNpcMove"), 100));

			Abandon();
			Assert.True(m_town.BackInTown());
			Assert.True(Sent("CursedDockAbandon"));
		}
		finally
		{
			Hero.MainQuest = quest;
			Hero.MountTierId = nMountTier;
			Hero.InDungeonInfo.PartyInstanceId = 0;
		}
	}

	// The Fallen City card lists the parties; the hero's new party starts the city, whose scene sends its start
	// and takes the monsters of the reply (a repeated start event inside keeps them); at the play start they appear
	// and the barriers drop; abandoning returns to town.
	[Fact]
	public void TheFallenCityStartsWithTheRepliedMonstersAndAbandoningReturnsToTown()
	{
		MainQuest quest = Hero.MainQuest;
		int nMountTier = Hero.MountTierId;
		Hero.MainQuest = QuestPast(Config.instance.FallenCity.RequiredMainQuestId);
		Hero.MountTierId = 1;
		try
		{
			Transform page = OpenPartyPage("FallenCity", 63);
			CreateAndStartParty(page, 75);
			Assert.True(m_town.RunUntil(() => FallenCityController.Inst != null && Config.instance.FallenCity.MonsterList.Count == 2, 600));
			Assert.Equal("FallenCity", SceneManager.GetActiveScene().name);
			Assert.True(Sent("FallenCityStart"));

			// The server's start again while the hero is inside (e.g. after a reconnect) keeps the city's monsters.
			m_town.Servers.Game.Push("FallenCityStart", "{\"monsters\":[]}");
			m_town.RunUntil(() => false, 5);
			Assert.Equal(2, Config.instance.FallenCity.MonsterList.Count);

			m_town.Servers.Game.Push("FallenCityPlayStart");
			Assert.True(m_town.RunUntil(() => GameObject.Find("Noway_00") == null, 100));
			Assert.Equal(2, FallenCityController.Inst.MonstersCount());

			Abandon();
			Assert.True(m_town.BackInTown());
			Assert.True(Sent("FallenCityAbandon"));
		}
		finally
		{
			Hero.MainQuest = quest;
			Hero.MountTierId = nMountTier;
			Hero.InDungeonInfo.PartyInstanceId = 0;
		}
	}

	// The Secret Chamber card lists the parties; the hero's new party starts the first floor, whose room sends
	// its start and its portal exit; at the play start its portals open, and walking into one enters the floor it leads
	// to, whose room sends its portal exit and shows its monster; abandoning there returns to town.
	[Fact]
	public void TheSecretChambersPortalLeadsToTheNextRoomAndAbandoningReturnsToTown()
	{
		MainQuest quest = Hero.MainQuest;
		int nMountTier = Hero.MountTierId;
		int nFloor = Hero.SecretChamberFloor;
		Hero.MainQuest = QuestPast(Config.instance.SecretChamber.RequiredMainQuestId);
		Hero.MountTierId = 1;
		try
		{
			Transform page = OpenPartyPage("SecretChamber", 65);
			CreateAndStartParty(page, 76);
			Assert.True(m_town.RunUntil(() => SecretChamberController.Inst != null && Sent("SecretChamberStart"), 600));
			Assert.Equal("SecretChamber1", SceneManager.GetActiveScene().name);

			// The room's portal exit shows its portals closed (the second leads back down), the play start opens them all.
			Assert.True(m_town.RunUntil(() => GameObject.Find("tr_portal_01:01").transform.position.x == 100, 100));
			m_town.Servers.Game.Push("SecretChamberPlayStart");
			Assert.True(m_town.RunUntil(() => GameObject.Find("tr_portal_01:01").transform.position.x == 6
				&& GameObject.Find("tr_portal_01_Red:01").transform.position.x == 100, 100));

			InGameController.Inst.FindPlayer().transform.position = GameObject.Find("tr_portal_01:01").transform.position;
			Assert.True(m_town.RunUntil(() => SceneManager.GetActiveScene().name == "SecretChamber2" && SecretChamberController.Inst is SecretIceController
				&& SecretChamberController.Inst.MonstersCount() == 1, 600));
			Assert.True(Sent("SecretChamberPortalEnter"));
			Assert.True(Sent("SecretChamberPortalExit"));
			Assert.Equal(1, Hero.SecretChamberFloor);
			// The hero's object, made from the portal exit's reply, starts in the next frame.
			m_town.RunUntil(() => false, 2);

			Abandon();
			Assert.True(m_town.BackInTown());
			Assert.True(Sent("SecretChamberAbandon"));
		}
		finally
		{
			Hero.MainQuest = quest;
			Hero.MountTierId = nMountTier;
			Hero.InDungeonInfo.PartyInstanceId = 0;
			Hero.SecretChamberFloor = nFloor;
		}
	}

	// The party page's join button joins the first listed party with room (the first is full) and the member
	// readies up; made leader by the server, the hero banishes one member from its card and hands the lead to the other,
	// then leaves, which loads the town again.
	[Fact]
	public void AJoinedPartyIsReadiedLedBanishedFromHandedOnAndLeft()
	{
		MainQuest quest = Hero.MainQuest;
		int nMountTier = Hero.MountTierId;
		Hero.MainQuest = QuestPast(Config.instance.CursedDock.RequiredMainQuestId);
		Hero.MountTierId = 1;
		try
		{
			Transform page = OpenPartyPage("CursedDock", 61);
			ButtonAt(page, "Party/Buttons/Button0").onClick.Invoke();
			Assert.True(m_town.RunUntil(() => Hero.IsDungeonParty, 200));
			Assert.Equal(62, Hero.InDungeonInfo.PartyInstanceId);
			DungeonParty party = Config.instance.CursedDock.CursedDockDungeonParty.Find(p => p.InstanceId == 62);
			Assert.Equal(new[] { 7, 9, 1 }, party.MemberList.Select(m => m.accountHeroId));

			ButtonAt(page, "Party/Buttons/Button0").onClick.Invoke();
			Assert.True(m_town.RunUntil(() => Hero.partyDungeonReady, 200));
			Assert.True(page.Find("Party/ImageBg/Scroll View1/List/1/Ready").gameObject.activeSelf);

			m_town.Servers.Game.Push("PartyDungeonMasterChanged", "{\"masterId\":1}");
			Assert.True(m_town.RunUntil(() => party.MasterId == 1 && GameObject.Find("BANISH") != null, 100));
			page.Find("Party/ImageBg/Scroll View1/List/9").GetComponent<Toggle>().isOn = true;
			ButtonAt(page, "Party/Popup/Buttons/BANISH").onClick.Invoke();
			Assert.True(m_town.RunUntil(() => party.MemberList.Count == 2, 100));
			Assert.True(Sent("PartyDungeonBanishMember"));

			page.Find("Party/ImageBg/Scroll View1/List/7").GetComponent<Toggle>().isOn = true;
			ButtonAt(page, "Party/Popup/Buttons/APPOINT_MASTER").onClick.Invoke();
			Assert.True(m_town.RunUntil(() => party.MemberList[0].accountHeroId == 7, 100));
			Assert.True(Sent("PartyDungeonChangeMaster"));

			TownController town = TownController.Inst;
			ButtonAt(page, "Party/Buttons/Button1").onClick.Invoke();
			Assert.True(m_town.RunUntil(() => TownController.Inst != town, 200));
			Assert.True(m_town.BackInTown());
			Assert.True(Sent("CursedDockExit"));
		}
		finally
		{
			Hero.MainQuest = quest;
			Hero.MountTierId = nMountTier;
			Hero.InDungeonInfo.PartyInstanceId = 0;
			Hero.SetPartyDungeonReady(false);
		}
	}
}
