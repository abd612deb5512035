using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Quests, tasks and guidance, started from the town's popups and HUD as the player does.
[Collection("Town")]
public class QuestTests
{
	readonly Town m_town;

	public QuestTests(Town town)
	{
		m_town = town;
	}

	static GameUI GameUI { get { return Object.FindObjectOfType<GameUI>(); } }

	// The player's touch on a button of an open popup.
	static void Press(string sPopup, string sPath)
	{
		GameObject.Find(sPopup).transform.Find(sPath).GetComponent<Button>().OnPointerClick(null);
	}

	bool Sent(string sCommand)
	{
		lock (m_town.Servers.Game.Received)
			return m_town.Servers.Game.Received.Contains(sCommand);
	}

	// On the rewards popup (the HUD's rewards button), its activities tab (which its toggle opens, the prefab wiring it
	// to OnValueChangedLeftMenu), with the daily quest's entry done (10 points), the first tier's row claims its reward with its
	// button; the second (20) has none.
	[Fact]
	public void TheFirstDailyActivityRewardIsClaimedOnTheRewardsPopup()
	{
		Character hero = Config.instance.SelectedPlayCharacter;
		DailyActiveReward reward = Config.instance.DailyActiveRewardList[0];
		DailyActiveEntry quest = Config.instance.DailyActiveEntryList.Find(a => a.ObjectType == 13);
		DailyActiveEntry tomb = Config.instance.DailyActiveEntryList.Find(a => a.ObjectType == DailyActiveObjectType.ANKOUTOMB);
		int nQuest = quest.CurrentObjectCount, nTomb = tomb.CurrentObjectCount;
		quest.CurrentObjectCount = quest.ObjectCount;
		tomb.CurrentObjectCount = 0;
		Transform bg = m_town.OpenRewards(2).transform.Find("PopupBackground");
		Transform rows = null;
		m_town.RunUntil(() => (rows = bg.Find("Displays/Display2/ImageRight/ImageAttr/Scroll View/Viewport/Content/ActivitiesReward1")) != null, 100);
		rows = rows.parent;
		bool bSecond = rows.Find("ActivitiesReward1/ButtonGetReward").gameObject.activeSelf;
		rows.Find("ActivitiesReward0/ButtonGetReward").GetComponent<Button>().OnPointerClick(null);
		m_town.RunUntil(() => reward.ReceivedRewardNo != 0, 100);
		bool bDone = rows.Find("ActivitiesReward0/ImageComplete").gameObject.activeSelf;
		Press("PanelPopupReward", "PopupBackground/ButtonClose");
		quest.CurrentObjectCount = nQuest;
		tomb.CurrentObjectCount = nTomb;

		Assert.True(Sent("DailyActiveGetReward"));
		Assert.Equal(reward.RewardNo, reward.ReceivedRewardNo);
		Assert.True(bDone);
		Assert.False(bSecond);
		Assert.Equal(1100, hero.OwnGold);
		Assert.Equal(5, hero.VIPPoint);
	}

	// A hero at the advancement level takes the first advance quest, paying its gold, on the advance-quest popup
	// (the HUD's advance quest button).
	[Fact]
	public void AHeroAtTheAdvancementLevelTakesAnAdvanceQuest()
	{
		Character hero = Config.instance.SelectedPlayCharacter;
		HeroAdvanceQuest quest = Config.instance.HeroAdvanceQuestList[0];
		int nLevel = hero.Level;
		hero.Level = Config.instance.GameConfig.HeroAdvanceActivationLevel;
		hero.OwnGold = 1000;
		Town.PressHud("PanelMenuRightTop/Grid/ButtonMenuAdvanceQuest");
		m_town.RunUntil(() => GameObject.Find("Quest" + quest.AdvanceQuestId) != null, 10);
		Press("PanelPopupAdvanceQuest", "Popup/QuestList/Viewport/Content/Quest" + quest.AdvanceQuestId + "/ButtonStart");
		m_town.RunUntil(() => quest.Status == 1, 100);
		Press("PanelPopupAdvanceQuest", "PopupBackground/ButtonClose");
		hero.Level = nLevel;

		Assert.True(Sent("AccountHeroAdvanceQuestReceive"));
		Assert.Equal(1, quest.Status);
		Assert.Equal(900, hero.OwnGold);
	}

	// Opening the assignments asks for yesterday's tasks; the reply marks the daily-quest task rewarded
	// and leaves yesterday's daily quest at the round after the three done.
	[Fact]
	public void TheAssignmentPopupLoadsYesterdaysTasks()
	{
		TaskEntry task = Config.instance.TaskEntryList.Find(a => a.EntryId == (int)TaskEntryId.DailyQuest);
		Town.PressHud("PanelMenuRightTop/Grid/ButtonMenuAssignment");
		m_town.RunUntil(() => task.ReceivedEntryId == 1, 100);
		Press("PanelPopupAssignment", "PopupBackground/ButtonClose");

		Assert.True(Sent("LastTaskInfo"));
		Assert.Equal(1, task.ReceivedEntryId);
		Assert.Equal(4, Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate.CurrentRound.No);

		// With yesterday's three rounds all the rounds there are and no daily quest of yesterday held, the reply leaves
		// one with no current round.
		DailyQuest lastDate = Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate;
		int nRoundCount = Config.instance.GameConfig.DailyQuestRoundCount;
		try
		{
			Config.instance.GameConfig.DailyQuestRoundCount = 3;
			Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate = null;
			Town.PressHud("PanelMenuRightTop/Grid/ButtonMenuAssignment");
			Assert.True(m_town.RunUntil(() => Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate != null, 100));
			Assert.Null(Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate.CurrentRound);
		}
		finally
		{
			Press("PanelPopupAssignment", "PopupBackground/ButtonClose");
			Config.instance.GameConfig.DailyQuestRoundCount = nRoundCount;
			Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate = lastDate;
		}
	}

	// With the menus of yesterday's Ankou tomb and suppression quest open (a main quest past their 999), the
	// assignments' past tab (its Toggle1) lists both; the tomb's row, ticked, is claimed for gold and the suppression
	// quest's for diamonds, each by its button and the message's confirm; the claimed rows go.
	[Fact]
	public void YesterdaysTasksAreClaimedForGoldAndForDiamonds()
	{
		Character hero = Config.instance.SelectedPlayCharacter;
		MainQuest quest = hero.MainQuest;
		int nDia = hero.Dia, nOwnGold = hero.OwnGold;
		long nExp = hero.Experience;
		hero.SetDia(100);
		List<TaskEntry> tasks = Config.instance.TaskEntryList.FindAll(a => a.EntryId == 3 || a.EntryId == 5);
		tasks.ForEach(a => a.OpenDate = Config.instance.GameConfig.GetCurrentServerTime().Date.AddDays(-1));
		Town.PressHud("PanelMenuRightTop/Grid/ButtonMenuAssignment");
		Transform popup = GameObject.Find("PanelPopupAssignment").transform;
		try
		{
			m_town.RunUntil(() => false, 10);
			hero.MainQuest = Town.MainQuest(1000, false);
			popup.Find("PopupBackground/Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
			// The tab asks for yesterday's tasks again; its rows come with the reply.
			m_town.RunUntil(() => false, 20);
			Transform rows = popup.Find("PopupBackground/Display1/Display0/Scroll View/List");
			Assert.Equal(2, rows.childCount);
			rows.Find("3").GetComponent<Toggle>().isOn = true;
			Press("PanelPopupAssignment", "PopupBackground/Display1/Buttons/Button0");
			Press("PanelPopupAssignment", "SmallPopup/PopupMessage/PopupBackground/Buttons/Button0");
			Assert.True(m_town.RunUntil(() => tasks[0].ReceivedEntryId == 1, 100));
			Assert.Equal("5", rows.GetChild(0).name);
			rows.Find("5").GetComponent<Toggle>().isOn = true;
			Press("PanelPopupAssignment", "PopupBackground/Display1/Buttons/Button1");
			Press("PanelPopupAssignment", "SmallPopup/PopupMessage/PopupBackground/Buttons/Button0");
			Assert.True(m_town.RunUntil(() => tasks[1].ReceivedEntryId == 1, 100));
			Assert.Equal(90, hero.Dia);
			Assert.Equal(0, rows.childCount);
		}
		finally
		{
			hero.MainQuest = quest;
			tasks.ForEach(a => { a.OpenDate = null; a.ReceivedEntryId = 0; });
			Press("PanelPopupAssignment", "PopupBackground/ButtonClose");
			hero.SetDia(nDia);
			hero.OwnGold = nOwnGold;
			hero.Experience = nExp;
		}
		Assert.True(Sent("LastTaskRewardGoldAccomplished"));
		Assert.True(Sent("LastTaskRewardDiaAccomplished"));
	}

	// An NPC's name plate, which the NPC makes under the HUD as it starts.
	static Transform Plate(int nNpcId)
	{
		return GameObject.Find("npcHUD_" + nNpcId.ToString("0000")).transform;
	}

	// A talk quest (ready to hand in while its objective is not done): the name plate of a town NPC that is
	// not its giver shows his name and its tap opens nothing; beside the giver the action button turns to talk (Talk2), whose
	// press opens the hand-in (closed again), and walking away turns it back; the HUD's quest panel (the start wiring it to
	// DoQuest1) walks the hero from (2, 3) to its giver at (10, 11), whose hand-in opens by itself with that NPC's name; its
	// reward button (wired to OnGetQuestReward) hands the quest in, and the reply's next quest of the chapter brings its talk
	// (OpenTutorial, no tutorial for it), whose two lines (the NPC's, then the hero's) go by Next; the last Next closes the
	// talk and gives the hero his movement back.
	[Fact]
	public void TheAutoQuestsHandInLeadsToTheNextQuestsTalk()
	{
		Character hero = Config.instance.SelectedPlayCharacter;
		MainQuest quest = hero.MainQuest;
		Chapter chapter = Config.instance.ChapterList.Find(a => a.ChapterId == 1);
		int nCompleted = chapter.CompletedCount;
		Transform player = GameObject.Find("Player").transform;
		Vector3 start = player.position;
		player.position = new Vector3(2, 0, 3);
		hero.MainQuest = Town.MainQuest(1, false, 7);
		try
		{
			Transform guard = Plate(1), talk = GameObject.Find("Canvas").transform.Find("PanelMenuRightBottom1/ButtonAction/Talk2");
			Assert.Equal("Guard", guard.Find("TextName").GetComponent<Text>().text);
			guard.GetComponent<Button>().OnPointerClick(null);
			Assert.Null(GameObject.Find("PanelPopupQuestReward"));
			Assert.False(talk.gameObject.activeSelf);
			player.position = new Vector3(9, 0, 10);
			Assert.True(m_town.RunUntil(() => talk.gameObject.activeSelf, 5));
			talk.GetComponent<Button>().OnPointerClick(null);
			Press("PanelPopupQuestReward", "PopupBackground/ButtonClose");
			player.position = new Vector3(2, 0, 3);
			Assert.True(m_town.RunUntil(() => !talk.gameObject.activeSelf, 5));
			Town.PressHud("PanelQuest/ImageQuest1");
			Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupQuestReward") != null, 300));
			Assert.Equal(3f, Vector3.Distance(player.position, new Vector3(10, 0, 11)), 3);
			Assert.Equal("Acrobat", GameObject.Find("PanelPopupQuestReward").transform.Find("PopupBackground/ImageQuestResult/TextNpcScript").GetComponent<Text>().text);
			Press("PanelPopupQuestReward", "PopupBackground/ButtonGetReward");
			Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupNpcTalk") != null, 100));
			Assert.True(Sent("CompleteMainQuest"));
			Assert.Equal(2, hero.MainQuestId);
			Assert.Equal(nCompleted + 1, chapter.CompletedCount);
			Assert.Null(GameObject.Find("PanelPopupQuestReward"));

			Transform bg = GameObject.Find("PanelPopupNpcTalk").transform.Find("PopupBackground");
			Button next = bg.Find("ButtonNext").GetComponent<Button>();
			Assert.False(GameUI.IsMovable);
			foreach (string[] line in new[] { new[] { "DATA_MAINQUEST_1", "Acrobat" }, new[] { "DATA_ADVANCEQUEST_1", hero.Name } })
			{
				Assert.True(m_town.RunUntil(() => next.interactable, 60));
				Assert.Equal(Config.instance.Dic[line[0]], bg.Find("TextContents/Viewport/Text").GetComponent<Text>().text);
				Assert.Equal(line[1], bg.Find("ImageTitle/Text").GetComponent<Text>().text);
				next.OnPointerClick(null);
			}
			Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupNpcTalk") == null, 10));
			Assert.True(GameUI.IsMovable);
		}
		finally
		{
			hero.MainQuest = quest;
			player.position = start;
		}
	}

	// The mount tutorial, by the same chain: the hand-in (a tap on the giver's name plate) whose reply names the quest
	// after the flying menu's opens that menu's notice, then the tutorial (OpenTutorial); it opens the character popup on the
	// flight tab, the player taps on, the tutorial enchants the mount and, once the reply has been applied to the popup,
	// closes it and ends with the next quest's talk.
	[Fact]
	public void TheMountTutorialFollowsTheHandInBeforeIt()
	{
		Character hero = Config.instance.SelectedPlayCharacter;
		MainQuest quest = hero.MainQuest;
		int nMountLevel = hero.MountLevel;
		MountTier mountTier = new MountTier(hero.MountTierId, "", "A01_TXT_083", 100, 21001, 0, 10, 20, 100, 21001, 0, 10, false);
		for (int nLevel = 1; nLevel <= 3; nLevel++)
			mountTier.MountTierLevelList.Add(new MountTierLevel(hero.MountTierId, nLevel, 10, 10, 10, 10, 10, 10, 100, 1, 1, 1));
		// The hero's tier, with its enchant material, ahead of the data's.
		Config.instance.MountTierList.Insert(0, mountTier);
		// The flying menu opens with quest 1 here, so the reply's next quest (2) is the mount tutorial's.
		List<MenuActivation> menus = Config.instance.MenuActivationList;
		int nFly = menus.FindIndex(a => a.ActivationNo == MenuActivation.kFlyingActivationNo);
		MenuActivation fly = menus[nFly];
		menus[nFly] = new MenuActivation(fly.ActivationNo, 1, fly.IconId, fly.MenuType, "", fly.DescriptionKey, fly.DisplayType, "", fly.TitleKey);
		hero.MainQuest = Town.MainQuest(1, false, 7);
		int nExceptions = EngineHost.Exceptions.Count;
		try
		{
			Plate(7).GetComponent<Button>().OnPointerClick(null);
			Press("PanelPopupQuestReward", "PopupBackground/ButtonGetReward");
			Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupTutorial") != null, 600));
			GameObject.Find("PanelPopupTutorial/ButtonNext").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.Sent("EnchantMount", 0));
			Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupCharacter") == null && GameObject.Find("PanelPopupTutorial") == null, 100));
			Assert.Equal(2, hero.MountLevel);
			Assert.DoesNotContain(EngineHost.Exceptions.GetRange(nExceptions, EngineHost.Exceptions.Count - nExceptions), e => e.StackTrace.Contains("UpdateEnchantMount"));
			Assert.NotNull(GameObject.Find("PanelPopupNpcTalk"));
		}
		finally
		{
			GameUI.ClearPopup();
			menus[nFly] = fly;
			hero.MainQuest = quest;
			hero.MountLevel = nMountLevel;
			Config.instance.MountTierList.Remove(mountTier);
			GameUI.UpdateMenuActivationByQuest(false);
		}
	}

	// On the quest popup's daily page, a round not yet done has its star grade raised for gold and is completed
	// for diamonds; the reply's next round, the last, its monsters beaten, is completed; the hero takes the reward.
	[Fact]
	public void TheLastDailyRoundCompletesFromTheQuestPopup()
	{
		Character hero = Config.instance.SelectedPlayCharacter;
		int nDia = hero.Dia;
		hero.DailyQuest = new DailyQuest(1, false, 0, 0) { CurrentRound = new DailyQuestRound(9, 0, 5, 0, 0, 0, 1, false) };
		Town.PressHud("PanelMenuRightTop/Grid/ButtonMenuQuests/Menu");
		try
		{
			Press("PanelPopupQuest", "PopupBackground/DisplayDaily/ButtonStarGradeUp");
			Assert.True(m_town.RunUntil(() => hero.DailyQuest.CurrentRound.IsStarGradeUp, 100));
			Assert.Equal(800, hero.OwnGold);
			Assert.False(GameObject.Find("PanelPopupQuest").transform.Find("PopupBackground/DisplayDaily/ButtonStarGradeUp").gameObject.activeSelf);
			Press("PanelPopupQuest", "PopupBackground/DisplayDaily/ButtonPayComplete");
			Assert.True(m_town.RunUntil(() => hero.DailyQuest.CurrentRound.No == 10, 100));
			Assert.Equal(80, hero.Dia);
			Assert.Equal(2, hero.GetInventorySlot(66).Count);
			Press("PanelPopupQuest", "PopupBackground/DisplayDaily/ButtonComplete");
			m_town.RunUntil(() => hero.DailyQuest.Completed, 100);
		}
		finally
		{
			Press("PanelPopupQuest", "PopupBackground/ButtonClose");
			hero.SetDia(nDia);
			hero.InventoryList.RemoveAll(a => a.SlotNo == 65 || a.SlotNo == 66);
		}

		Assert.True(Sent("DailyQuestRoundComplete"));
		Assert.True(hero.DailyQuest.Completed);
		Assert.Null(hero.DailyQuest.CurrentRound);
		Assert.Equal(50, hero.Experience);
		Assert.Equal(1, Config.instance.DailyActiveEntryList.Find(a => a.ObjectType == 13).CurrentObjectCount);
	}

	// The last suppression round, its monsters beaten, is completed on the quest popup's suppression page (its
	// Toggle2 tapped; the daily tab, on as the popup opens, goes off).
	[Fact]
	public void TheLastSuppressionRoundCompletesFromTheQuestPopup()
	{
		Character hero = Config.instance.SelectedPlayCharacter;
		hero.SuppressionQuest = new SuppressionQuest(1, false) { CurrentRound = new SuppressionQuestRound(10, 0, 5, 5, 0) };
		Town.PressHud("PanelMenuRightTop/Grid/ButtonMenuQuests/Menu");
		Transform toggles = GameObject.Find("PanelPopupQuest/PopupBackground/Toggles").transform;
		Assert.True(toggles.Find("Toggle1").GetComponent<Toggle>().isOn);
		toggles.Find("Toggle2").GetComponent<Toggle>().OnPointerClick(null);
		Assert.False(toggles.Find("Toggle1").GetComponent<Toggle>().isOn);
		Press("PanelPopupQuest", "PopupBackground/DisplaySuppression/ButtonComplete");
		m_town.RunUntil(() => hero.SuppressionQuest.Completed, 100);
		Press("PanelPopupQuest", "PopupBackground/ButtonClose");

		Assert.True(Sent("SuppressionQuestRoundComplete"));
		Assert.True(hero.SuppressionQuest.Completed);
		Assert.Null(hero.SuppressionQuest.CurrentRound);
		Assert.Equal(50, hero.OwnDia);
	}

	// A reward that levels the hero up (the daily quests' total reward, whose reply carries level 3) unlocks the
	// skill of that level: its notice opens the bottom menu and flies its icon to the character button, shown at the end;
	// the player closes the bottom menu by a tap on its backdrop, and the joystick and the town buttons show again.
	[Fact]
	public void ALevelUpByRewardAnnouncesTheSkillItUnlocks()
	{
		Character hero = Config.instance.SelectedPlayCharacter;
		DailyQuest dailyQuest = hero.DailyQuest;
		int nLevel = hero.Level, nDia = hero.Dia;
		Transform canvas = GameObject.Find("Canvas").transform;
		Transform alert = canvas.Find("PanelMenuActivation/MenuActivationAlert");
		Toggle bottomMenu = canvas.Find("PanelMenuBottom/Toggle").GetComponent<Toggle>();
		hero.DailyQuest = new DailyQuest(1, false, 0, 0);
		try
		{
			Town.PressHud("PanelMenuRightTop/Grid/ButtonMenuQuests/Menu");
			Press("PanelPopupQuest", "PopupBackground/DisplayDaily/ButtonTotalComplete");
			Assert.True(m_town.RunUntil(() => hero.Level == 3, 100));
			Press("PanelPopupQuest", "PopupBackground/ButtonClose");
			Assert.True(Sent("DailyQuestTotalComplete"));
			Assert.Equal("3", canvas.Find("PanelCharacterInfo/TextLevel").GetComponent<Text>().text);
			Assert.True(hero.AccountHeroSkillList.Find(a => a.HeroSkillId == 2).IsOpened);

			Assert.True(m_town.RunUntil(() => alert.gameObject.activeSelf, 10));
			Assert.Equal("Whirl", alert.Find("Alert/TitleText").GetComponent<Text>().text);
			Assert.Equal(Config.instance.Dic["A02_TXT_064"], alert.Find("Alert/Text").GetComponent<Text>().text);
			Assert.True(bottomMenu.isOn);
			Assert.True(m_town.RunUntil(() => !alert.gameObject.activeSelf, 300));
			Assert.True(canvas.Find("PanelMenuBottom/Grid/ButtonMenuCharacter").gameObject.activeSelf);
			// The tap closes the grid at once, before the notice's end clears the popups (which would close it too).
			Town.PressHud("PanelMenuBottom/Background");
			Assert.False(bottomMenu.isOn);
			Assert.True(m_town.RunUntil(() => canvas.Find("PanelMenuBottom/Default").gameObject.activeSelf, 60));
			Assert.True(canvas.Find("JoystickImg").gameObject.activeSelf);
		}
		finally
		{
			bottomMenu.isOn = false;
			m_town.RunUntil(() => !alert.gameObject.activeSelf, 300);
			// The notice clears the popups half a second after it hides: that ends here, not in a later test.
			m_town.RunUntil(() => false, 20);
			hero.Level = hero.MyAccountHero.Level = nLevel;
			hero.DailyQuest = dailyQuest;
			hero.SetDia(nDia);
		}
	}

	// Past the main quests that unlock flying (menu 32) and pet riding (35), the menu refresh shows the bottom
	// menu's fly and pet-ride buttons, which stay hidden while they are locked.
	[Fact]
	public void PassingTheirQuestShowsTheFlyAndPetRideButtons()
	{
		Character hero = Config.instance.SelectedPlayCharacter;
		MainQuest mainQuest = hero.MainQuest;
		Transform menu = GameObject.Find("Canvas").transform.Find("PanelMenuBottom/Default");
		GameUI.UpdateMenuActivationByQuest(false);
		Assert.False(menu.Find("ButtonMenuFly").gameObject.activeSelf);
		hero.MainQuest = Town.MainQuest(1001, true);
		try
		{
			GameUI.UpdateMenuActivationByQuest();
			Assert.True(menu.Find("ButtonMenuFly").gameObject.activeSelf);
			Assert.True(menu.Find("ButtonMenuPetRide").gameObject.activeSelf);
		}
		finally
		{
			hero.MainQuest = mainQuest;
			GameUI.UpdateMenuActivationByQuest(false);
		}
	}
}
