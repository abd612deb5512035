using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The guild, from the guild popup as the player uses it, against the stand-in game server.
[Collection("Town")]
public class GuildTests
{
	readonly Town m_town;

	public GuildTests(Town town)
	{
		m_town = town;
	}

	static GameUI UI { get { return Object.FindObjectOfType<GameUI>(); } }

	static Character Hero { get { return Config.instance.SelectedPlayCharacter; } }

	// The management page opens on its info tab, which asks for the guild's info; the player goes on once it shows.
	void GuildInfoShown()
	{
		Assert.True(m_town.RunUntil(() => Hero.Guild.MemberCount == 12, 200));
	}

	// The info tab's disband / leave button (the master's or a member's, UpdateMyGuild), then its alert's apply.
	static void PressBreak()
	{
		PopupGuildManagementControl page = Object.FindObjectOfType<PopupGuildManagementControl>();
		((Transform[])typeof(PopupGuildManagementControl).GetField("m_trnfDisplay", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page))[0].Find("ButtonBreak").GetComponent<Button>().onClick.Invoke();
		Object.FindObjectOfType<PopupGuildControl>().transform.Find("PopupAlert/PopupBackground/ButtonApply").GetComponent<Button>().onClick.Invoke();
	}

	// The guild popup opens a member's management page on its info tab, which asks for the guild's info; the
	// hero's guild takes the reply.
	[Fact]
	public void GuildInfoRefreshesTheHerosGuild()
	{
		Guild guild = Hero.Guild;
		Hero.Guild = new Guild("g1");
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGuild/Menu");
		try
		{
			Assert.True(m_town.RunUntil(() => Hero.Guild.Name == "Knights", 200));
			Assert.Contains("GuildInfo", m_town.Servers.Game.Received);
			Assert.Equal(12, Hero.Guild.MemberCount);
			Assert.Equal(500, Hero.Guild.Gold);
		}
		finally
		{
			UI.OnCloseGuildPopup();
			Hero.Guild = guild;
		}
	}

	// The guild popup's establish page sends the typed name; the hero becomes the new guild's master and pays.
	[Fact]
	public void CreatingAGuildMakesTheHeroItsMaster()
	{
		Guild guild = Hero.Guild;
		Hero.Guild = null;
		int nOwnGold = Hero.OwnGold;
		int nLevel = Hero.Level;
		Hero.Level = 10;
		Hero.OwnGold = 1000;
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGuild/Menu");
		try
		{
			PopupNonGuildManagementControl page = Object.FindObjectOfType<PopupNonGuildManagementControl>();
			Transform display = ((Transform[])typeof(PopupNonGuildManagementControl).GetField("m_trnfDisplay", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page))[0];
			display.Find("Display/ImageBg/InputField").GetComponent<InputField>().text = "Knights";
			display.Find("ButtonEstablish").GetComponent<Button>().onClick.Invoke();

			Assert.True(m_town.RunUntil(() => Hero.Guild != null, 200));
			Assert.Contains("GuildCreate", m_town.Servers.Game.Received);
			Assert.Equal("Knights", Hero.Guild.Name);
			Assert.Equal(Hero.CharacterAccountId, Hero.Guild.MasterId);
			Assert.Equal(900, Hero.OwnGold);
			GuildInfoShown();
		}
		finally
		{
			UI.OnCloseGuildPopup();
			Hero.Guild = guild;
			Hero.OwnGold = nOwnGold;
			Hero.Level = nLevel;
		}
	}

	// The guild list tab turns the shown establish tab off, asks for the guilds and the page lists the server's
	// guilds.
	[Fact]
	public void TheGuildListShowsTheServersGuilds()
	{
		Guild guild = Hero.Guild;
		Hero.Guild = null;
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGuild/Menu");
		try
		{
			PopupNonGuildManagementControl page = Object.FindObjectOfType<PopupNonGuildManagementControl>();
			List<GuildCard> cards = (List<GuildCard>)typeof(PopupNonGuildManagementControl).GetField("m_guildCardList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
			page.transform.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
			Assert.False(page.transform.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn);

			Assert.True(m_town.RunUntil(() => cards.Count == 2, 200));
			Assert.Contains("GuildRequestGuildList", m_town.Servers.Game.Received);
			Assert.Equal("Rangers", cards[1].Name);
		}
		finally
		{
			UI.OnCloseGuildPopup();
			Hero.Guild = guild;
		}
	}

	// A member who is not the master (by name, as the page tells) leaves with the info tab's leave button and
	// its alert's apply: GuildExit goes out and the hero is left without a guild, on the page for the guildless.
	[Fact]
	public void LeavingTheGuildClearsTheHerosGuild()
	{
		Guild guild = Hero.Guild;
		string sName = Hero.Name;
		Hero.Name = "Page";
		Hero.Guild = new Guild("g2") { Name = "Knights", MasterId = 7, GuildMemberGrade = 3 };
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGuild/Menu");
		try
		{
			GuildInfoShown();
			PressBreak();

			Assert.True(m_town.RunUntil(() => Hero.Guild == null, 200));
			Assert.Contains("GuildExit", m_town.Servers.Game.Received);
			Assert.NotNull(Object.FindObjectOfType<PopupNonGuildManagementControl>());
		}
		finally
		{
			UI.OnCloseGuildPopup();
			Hero.Guild = guild;
			Hero.Name = sName;
		}
	}

	// The member list tab of the guild management page turns the shown info tab off and fills the hero's guild
	// with the server's members; the master picks a member, assigns a grade from the grade menu (the member's grade
	// first, the others after) and the member takes it once the server accepts.
	[Fact]
	public void TheMasterLoadsTheMembersAndChangesAMembersGrade()
	{
		Guild guild = Hero.Guild;
		Hero.Guild = new Guild("g3") { Name = "Knights", MasterId = 1, GuildMemberGrade = 1 };
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGuild/Menu");
		try
		{
			PopupGuildManagementControl page = Object.FindObjectOfType<PopupGuildManagementControl>();
			page.transform.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
			Assert.False(page.transform.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn);

			Assert.True(m_town.RunUntil(() => Hero.Guild.GuildMemberList.Count == 2, 200));
			Assert.Contains("GuildRequestGuildMemberList", m_town.Servers.Game.Received);
			GuildMember member = Hero.Guild.GuildMemberList[1];
			Assert.Equal("Page", member.Name);

			Transform cards = (Transform)typeof(PopupGuildManagementControl).GetField("m_trnfGuildMemberContent", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
			Assert.True(m_town.RunUntil(() => cards.Find("9") != null, 100));
			m_town.RunUntil(() => false, 3);
			cards.Find("9").GetComponent<Button>().OnPointerClick(null);
			// The member menu opens on the picked card (under the list's display, beside its viewport).
			cards.parent.parent.Find("ImageMenuBg/ButtonAssign").GetComponent<Button>().onClick.Invoke();
			Transform popup = Object.FindObjectOfType<PopupGuildControl>().transform.Find("PopupMemberManagement/PopupBackground");
			Transform grades = popup.Find("Display/Position");
			Assert.Equal(new[] { "Member", "Master", "Officer" }, grades.Cast<Transform>().Select(a => a.Find("Text").GetComponent<Text>().text));
			grades.GetChild(2).GetComponent<Button>().onClick.Invoke();
			popup.Find("ButtonApply").GetComponent<Button>().onClick.Invoke();

			Assert.True(m_town.RunUntil(() => member.Grade == 2, 200));
			Assert.Contains("GuildChangeMemberGrade", m_town.Servers.Game.Received);
		}
		finally
		{
			UI.OnCloseGuildPopup();
			Hero.Guild = guild;
		}
	}

	// The history tab asks for the guild's activity log and shows a card for each entry: a grade 4 member made grade
	// 3 as well as the entry after it.
	[Fact]
	public void TheHistoryShowsAGradeChangeFromGrade4()
	{
		Guild guild = Hero.Guild;
		Hero.Guild = new Guild("g11") { Name = "Knights", MasterId = 7, GuildMemberGrade = 3 };
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGuild/Menu");
		try
		{
			PopupGuildManagementControl page = Object.FindObjectOfType<PopupGuildManagementControl>();
			page.transform.Find("Toggles/Toggle3").GetComponent<Toggle>().isOn = true;
			Transform cards = (Transform)typeof(PopupGuildManagementControl).GetField("m_trnfGuildHistoryContent", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
			Assert.True(m_town.RunUntil(() => cards.childCount == 2 && cards.GetChild(1).Find("TextDescription1").GetComponent<Text>().text == "A27_TXT_061", 200));
			Assert.Contains("GuildActiveJournal", m_town.Servers.Game.Received);
			Assert.Equal("A27_TXT_063", cards.GetChild(0).Find("TextDescription1").GetComponent<Text>().text);
		}
		finally
		{
			UI.OnCloseGuildPopup();
			Hero.Guild = guild;
		}
	}

	// The management page's shop button opens the guild shop, which asks for its products; the hero's guild takes
	// the reply's level and funds.
	[Fact]
	public void TheGuildShopLoadsTheGuildsFunds()
	{
		Guild guild = Hero.Guild;
		Hero.Guild = new Guild("g4") { Name = "Knights", MasterId = 7, GuildMemberGrade = 3 };
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGuild/Menu");
		try
		{
			GuildInfoShown();
			Object.FindObjectOfType<PopupGuildManagementControl>().transform.Find("Toggles/Button3").GetComponent<Button>().onClick.Invoke();

			Assert.True(m_town.RunUntil(() => Hero.Guild.Level == 4, 200));
			Assert.Contains("GuildProductList", m_town.Servers.Game.Received);
			Assert.Equal(700, Hero.Guild.Gold);
		}
		finally
		{
			UI.OnCloseGuildPopup();
			Hero.Guild = guild;
		}
	}

	// The master opens the applications from the member tab and the server's applicants are listed.
	[Fact]
	public void TheMasterSeesTheApplications()
	{
		Guild guild = Hero.Guild;
		Hero.Guild = new Guild("g5") { Name = "Knights", MasterName = Hero.Name, GuildMemberGrade = 1 };
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGuild/Menu");
		try
		{
			PopupGuildManagementControl page = Object.FindObjectOfType<PopupGuildManagementControl>();
			page.transform.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
			Transform display = ((Transform[])typeof(PopupGuildManagementControl).GetField("m_trnfDisplay", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page))[1];
			display.Find("ButtonApplicationList").GetComponent<Button>().onClick.Invoke();

			Assert.True(m_town.RunUntil(() => Hero.Guild.GuildAutoJoin, 200));
			Assert.Contains("GuildRequestApplyUserList", m_town.Servers.Game.Received);
			List<GuildApplication> applications = (List<GuildApplication>)typeof(PopupGuildManagementControl).GetField("m_guildApplicationList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
			Assert.Equal(11, applications[0].AccountHeroId);
		}
		finally
		{
			UI.OnCloseGuildPopup();
			Hero.Guild = guild;
		}
	}

	// The master's disband (the info tab's same button, and its alert's apply) starts the guild's disbanding
	// countdown.
	[Fact]
	public void DisbandingStartsTheCountdown()
	{
		Guild guild = Hero.Guild;
		Hero.Guild = new Guild("g6") { Name = "Knights", MasterName = Hero.Name, GuildMemberGrade = 1 };
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGuild/Menu");
		try
		{
			GuildInfoShown();
			PressBreak();

			Assert.True(m_town.RunUntil(() => Hero.Guild.IsDisbanding, 200));
			Assert.Contains("GuildDisband", m_town.Servers.Game.Received);
			Assert.True(Hero.Guild.DisbandRemainingTime >= 3600);
		}
		finally
		{
			UI.OnCloseGuildPopup();
			Hero.Guild = guild;
		}
	}

	// The management page's dungeon button opens the guild dungeon page, which asks for the dungeon list and shows
	// it with the guild's funds.
	[Fact]
	public void TheGuildDungeonPageListsTheDungeons()
	{
		Guild guild = Hero.Guild;
		Hero.Guild = new Guild("g7") { Name = "Knights", MasterName = Hero.Name, GuildMemberGrade = 1 };
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGuild/Menu");
		try
		{
			GuildInfoShown();
			Object.FindObjectOfType<PopupGuildManagementControl>().transform.Find("Toggles/Button2").GetComponent<Button>().onClick.Invoke();
			PopupGuildDungeonControl page = Object.FindObjectOfType<PopupGuildDungeonControl>();
			Transform[] displays = (Transform[])typeof(PopupGuildDungeonControl).GetField("_displays", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);

			Assert.True(m_town.RunUntil(() => displays[0] != null && !displays[0].Find("ButtonEntrance").gameObject.activeSelf, 200));
			Assert.Contains("GuildDungeonList", m_town.Servers.Game.Received);
			Assert.Equal(Hero.Guild.Gold.ToString("#,##0"), displays[0].Find("ImageGoldBg/TextValue").GetComponent<Text>().text);
		}
		finally
		{
			UI.OnCloseGuildPopup();
			Hero.Guild = guild;
		}
	}

	// Applying (the guild list tab's application button) to a listed guild, picked by its card, that takes
	// members at once makes the hero a member and opens the guild's page.
	[Fact]
	public void ApplyingToAnOpenGuildJoinsIt()
	{
		Guild guild = Hero.Guild;
		Hero.Guild = null;
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGuild/Menu");
		try
		{
			PopupNonGuildManagementControl page = Object.FindObjectOfType<PopupNonGuildManagementControl>();
			page.transform.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
			Transform display = ((Transform[])typeof(PopupNonGuildManagementControl).GetField("m_trnfDisplay", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page))[1];
			Transform cards = display.Find("Display/Viewport/Content");
			Assert.True(m_town.RunUntil(() => cards.Find("3f2504e0-4f89-11d3-9a0c-0305e82c3402") != null, 200));
			m_town.RunUntil(() => false, 3);
			cards.Find("3f2504e0-4f89-11d3-9a0c-0305e82c3402").GetComponent<Button>().OnPointerClick(null);
			display.Find("ButtonApplication").GetComponent<Button>().onClick.Invoke();

			Assert.True(m_town.RunUntil(() => Hero.Guild != null, 200));
			Assert.Contains("GuildApply", m_town.Servers.Game.Received);
			Assert.Equal(4, Hero.Guild.GuildMemberGrade);
			Assert.NotNull(Object.FindObjectOfType<PopupGuildManagementControl>());
			GuildInfoShown();
		}
		finally
		{
			UI.OnCloseGuildPopup();
			Hero.Guild = guild;
		}
	}

	// The master writes a new notice on the info page; once the server takes it the edit buttons go back to idle.
	[Fact]
	public void TheMasterRegistersANewNotice()
	{
		Guild guild = Hero.Guild;
		Hero.Guild = new Guild("g8") { Name = "Knights", MasterName = Hero.Name, GuildMemberGrade = 1 };
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGuild/Menu");
		try
		{
			PopupGuildManagementControl page = Object.FindObjectOfType<PopupGuildManagementControl>();
			Transform[] displays = (Transform[])typeof(PopupGuildManagementControl).GetField("m_trnfDisplay", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
			Assert.True(m_town.RunUntil(() => displays[0] != null && displays[0].Find("Section1/ButtonInput").gameObject.activeSelf, 200));
			displays[0].Find("Section1/ButtonInput").GetComponent<Button>().onClick.Invoke();
			displays[0].Find("Section1/TextNotice").GetComponent<InputField>().text = "Welcome";
			displays[0].Find("Section1/ButtonApply").GetComponent<Button>().onClick.Invoke();

			Assert.True(m_town.RunUntil(() => !displays[0].Find("Section1/ButtonApply").gameObject.activeSelf, 200));
			Assert.Contains("GuildMessageRegister", m_town.Servers.Game.Received);
			Assert.True(displays[0].Find("Section1/ButtonInput").gameObject.activeSelf);
		}
		finally
		{
			UI.OnCloseGuildPopup();
			Hero.Guild = guild;
		}
	}

	// The guild dungeon page's boss card shows the boss and its entrance loads the dungeon, which sends its
	// enter; the server's clear pays the guild points and the result's button leaves for the town.
	[Fact]
	public void ClearingAGuildDungeonPaysGuildPointsAndReturnsToTown()
	{
		Guild guild = Hero.Guild;
		Hero.Guild = new Guild("g8") { Name = "Knights", MasterName = Hero.Name, GuildMemberGrade = 1 };
		int nLevel = Hero.Level, nOwnGold = Hero.OwnGold, nHp = Hero.Hp;
		long lnExp = Hero.Experience;
		int nStr = Hero.StatStrength, nAgi = Hero.StatAgility, nSta = Hero.StatStamina, nInt = Hero.StatIntelligence, nStatPoint = Hero.StatPoint;
		int nSent = m_town.Servers.Game.Received.Count;
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGuild/Menu");
		try
		{
			GuildInfoShown();
			Object.FindObjectOfType<PopupGuildManagementControl>().transform.Find("Toggles/Button2").GetComponent<Button>().onClick.Invoke();
			PopupGuildDungeonControl page = Object.FindObjectOfType<PopupGuildDungeonControl>();
			Transform[] displays = (Transform[])typeof(PopupGuildDungeonControl).GetField("_displays", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
			Assert.True(m_town.RunUntil(() => displays[0] != null && GameObject.Find("GuildBossCard1") != null, 200));

			displays[0].Find("Section3/Scroll View/Viewport/Content/Grid0/GuildBossCard0/ButtonChallenge").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => displays[0].Find("ButtonEntrance").gameObject.activeSelf, 200));
			Assert.Equal(300, Hero.GuildDungeonDamage);

			displays[0].Find("ButtonEntrance").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => GuildDungeonController.Inst != null && GuildDungeonController.Inst.BossMaxHp == 8000, 600));
			Assert.Equal("GuildDungeon", SceneManager.GetActiveScene().name);
			Assert.Contains("GuildDungeonEnter", m_town.Servers.Game.Received.Skip(nSent));

			m_town.Servers.Game.Push("GuildDungeonClear", "{\"ranking\":2,\"rewardGuildPoint\":40,\"guildPoint\":140,\"exp\":" + lnExp + ",\"hp\":" + nHp
				+ ",\"level\":" + nLevel + ",\"ownGold\":" + nOwnGold + ",\"statAgility\":" + nAgi + ",\"statIntelligence\":" + nInt + ",\"statPoint\":" + nStatPoint
				+ ",\"statStamina\":" + nSta + ",\"statStrength\":" + nStr + "}");
			Assert.True(m_town.RunUntil(() => Hero.Guild.GuildPoint == 140, 100));
			Assert.True(m_town.RunUntil(() => GameObject.Find("PanelDungeon/PanelResult/DisplayGuildDungeonWin/Button") != null, 300));

			GameObject.Find("PanelDungeon/PanelResult/DisplayGuildDungeonWin/Button").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => SceneManager.GetActiveScene().name == "Town" && !UI.IsSceneChanging
				&& InGameController.Inst is TownController && GameObject.Find("Player") != null, 600));
			Assert.Contains("GuildDungeonExit", m_town.Servers.Game.Received.Skip(nSent));
		}
		finally
		{
			if (Object.FindObjectOfType<PopupGuildControl>() != null)
				UI.OnCloseGuildPopup();
			Hero.Guild = guild;
			Hero.Level = nLevel; Hero.OwnGold = nOwnGold; Hero.Hp = nHp; Hero.Experience = lnExp;
			Hero.StatStrength = nStr; Hero.StatAgility = nAgi; Hero.StatStamina = nSta; Hero.StatIntelligence = nInt; Hero.StatPoint = nStatPoint;
		}
	}

	// The management page's donation button opens the guild house; a donation of nothing is not sent, and
	// three waters of life counted on the calculator are.
	[Fact]
	public void DonatingWaterOfLifeRaisesTheGuildsPoints()
	{
		Guild guild = Hero.Guild;
		Hero.Guild = new Guild("g9") { Name = "Knights", MasterId = 7, GuildMemberGrade = 3 };
		GuildDonationEntry water = Config.instance.GuildDonationEntryList.Find(a => a.EntryId == 1);
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGuild/Menu");
		try
		{
			GuildInfoShown();
			Object.FindObjectOfType<PopupGuildManagementControl>().transform.Find("Toggles/Button0").GetComponent<Button>().onClick.Invoke();
			Transform entry = Object.FindObjectOfType<PopupGuildHouseManagementControl>().transform.Find("DisplayDonation/Entry1");
			Assert.True(m_town.RunUntil(() => water.DonationCount == 1 && Hero.Guild.Water == 40, 200));
			Assert.Contains("GuildDonationInfo", m_town.Servers.Game.Received);

			entry.Find("ButtonDonation").GetComponent<Button>().onClick.Invoke();
			m_town.RunUntil(() => false, 10);
			Assert.DoesNotContain("GuildDonationWaterOfLife", m_town.Servers.Game.Received);

			entry.Find("ButtonCount").GetComponent<Button>().onClick.Invoke();
			Transform calculator = Object.FindObjectOfType<PopupGuildControl>().transform.Find("PopupCalculator/PopupBackground/NumberList");
			calculator.Find("Button3").GetComponent<Button>().onClick.Invoke();
			calculator.Find("ButtonOk").GetComponent<Button>().onClick.Invoke();
			Assert.Equal("3", entry.Find("ButtonCount/Text").GetComponent<Text>().text);
			entry.Find("ButtonDonation").GetComponent<Button>().onClick.Invoke();

			Assert.True(m_town.RunUntil(() => water.DonationCount == 4, 200));
			Assert.Contains("GuildDonationWaterOfLife", m_town.Servers.Game.Received);
			Assert.Equal(30, Hero.Guild.GuildPoint);
			Assert.Equal(43, Hero.Guild.Water);
		}
		finally
		{
			UI.OnCloseGuildPopup();
			Hero.Guild = guild;
			water.DonationCount = 0;
		}
	}

	// The management page's buff button opens the guild buffs; the first buff is levelled up with the guild's
	// water and gold, then received for the guild's points.
	[Fact]
	public void TheGuildBuffIsLevelledUpAndReceived()
	{
		Guild guild = Hero.Guild;
		Hero.Guild = new Guild("g10") { Name = "Knights", MasterName = Hero.Name, GuildMemberGrade = 1, GuildPoint = 100 };
		GuildBuff might = Config.instance.GuildBuffList.Find(a => a.BuffId == 1);
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGuild/Menu");
		try
		{
			GuildInfoShown();
			Object.FindObjectOfType<PopupGuildManagementControl>().transform.Find("Toggles/Button1").GetComponent<Button>().onClick.Invoke();
			Transform buffs = Object.FindObjectOfType<PopupGuildHouseManagementControl>().transform.Find("DisplayBuff");
			Assert.True(m_town.RunUntil(() => might.Level == 1 && Hero.Guild.Water == 40, 200));

			buffs.Find("ButtonLevelUp").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => might.Level == 2, 200));
			Assert.Contains("GuildOwnBuffLevelUp", m_town.Servers.Game.Received);
			Assert.Equal(20, Hero.Guild.Water);

			buffs.Find("ButtonReceive").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => Hero.Guild.GuildPoint == 70, 200));
			Assert.Contains("GuildOwnBuffReceive", m_town.Servers.Game.Received);
			Assert.Equal(1.2f, Hero.GuildBuffList.Find(a => a.AttrId == 1).Value);
		}
		finally
		{
			UI.OnCloseGuildPopup();
			Hero.Guild = guild;
			might.Level = 0;
			Hero.GuildBuffList.RemoveAll(a => a.AttrId == 1);
			Hero.GuildBuffList.Insert(0, new BaseBuff(1, 0));
		}
	}
}
