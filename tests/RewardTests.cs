using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Rewards, events and promotions, claimed from the town against the stand-ins.
[Collection("Town")]
public class RewardTests
{
	readonly Town m_town;

	public RewardTests(Town town)
	{
		m_town = town;
	}

	static GameUI UI
	{
		get { return GameObject.Find("GameUI").GetComponent<GameUI>(); }
	}

	// With both 30-day cards running (the normal one since yesterday, its day 1 received; the diamond one
	// since today), their tabs show; each tab's claim button takes today's reward and checks its day.
	[Fact]
	public void ThirtyDayRewardsAreClaimedWithTheirTabsButtons()
	{
		PopupRewardControl popup = m_town.OpenRewards(1);
		Transform bg = popup.transform.Find("PopupBackground");
		try
		{
			Assert.True(bg.Find("Toggles/Toggle1").gameObject.activeSelf);
			Assert.True(bg.Find("Toggles/Toggle7").gameObject.activeSelf);
			Transform card = bg.Find("Displays/Display1");
			Assert.False(card.Find("ImageReward/ButtonCharge").gameObject.activeSelf);
			card.Find("ImageReward/ButtonGetReward").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => Config.instance.Day30RewardEvent.Day30RewardList.Find(r => r.Day == 2).IsRewarded, 100));
			Assert.Contains("Day30RewardReceive", m_town.Servers.Game.Received);
			Assert.True(card.Find("ImageItems/Scroll View/Viewport/Content/item0/ImageCheck").gameObject.activeSelf);
			Assert.True(card.Find("ImageItems/Scroll View/Viewport/Content/item1/ImageCheck").gameObject.activeSelf);
			Assert.False(Config.instance.Day30RewardEvent.Day30RewardList.Find(r => r.Day == 3).IsRewarded);

			// The claim's result redraws the card; the diamond card's tab.
			bg.Find("Toggles/Toggle7").GetComponent<Toggle>().isOn = true;
			bg.Find("Displays/Display7/ImageReward/ButtonGetReward").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => Config.instance.Day30DiaRewardEvent.Day30DiaRewardList.Find(r => r.Day == 1).IsRewarded, 100));
			Assert.Contains("Day30DiaRewardReceive", m_town.Servers.Game.Received);
			Assert.Equal(110, Config.instance.SelectedPlayCharacter.Dia);
			Assert.Equal(20, Config.instance.SelectedPlayCharacter.OwnDia);
			Assert.True(bg.Find("Displays/Display7/ImageItems/Scroll View/Viewport/Content/item0/ImageCheck").gameObject.activeSelf);
		}
		finally
		{
			Config.instance.Day30RewardEvent.Day30RewardList.Find(r => r.Day == 2).IsRewarded = false;
			Config.instance.Day30DiaRewardEvent.Day30DiaRewardList.Find(r => r.Day == 1).IsRewarded = false;
			bg.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
		}
	}

	// The events popup's first-charge tab, the first charge done, offers its two rewards; its claim button marks
	// them received and shows them got.
	[Fact]
	public void TheFirstChargeRewardIsClaimedAndMarkedReceived()
	{
		Transform bg = OpenSpecialEvents();
		bg.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
		Transform buttons = Shown(bg).Find("Background/Frame/Buttons");
		Assert.False(buttons.Find("Button_Purchase").gameObject.activeSelf);
		buttons.Find("Button_Receive").GetComponent<Button>().onClick.Invoke();
		Assert.True(m_town.RunUntil(() => Config.instance.FirstChargeEvent.FirstChargeEventRewardReceived, 100));
		Assert.Contains("FirstChargeEventRewardReceive", m_town.Servers.Game.Received);
		Assert.True(buttons.Find("Button_Get").gameObject.activeSelf);
		Assert.False(buttons.Find("Button_Receive").gameObject.activeSelf);
		bg.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
	}

	// The events popup's dungeon-king tab offers the reward of the clear count reached (none needed), not the one
	// of five clears; its row's button claims it into the inventory. The server sent no first-charge event this time.
	[Fact]
	public void ADungeonKingRewardIsClaimedIntoTheInventory()
	{
		FirstChargeEvent firstCharge = Config.instance.FirstChargeEvent;
		Config.instance.FirstChargeEvent = null;
		try
		{
			Transform bg = OpenSpecialEvents();
			bg.Find("Toggles/Toggle2").GetComponent<Toggle>().isOn = true;
			Transform rows = Shown(bg).Find("Background/Frame/Scroll View/Viewport/Content");
			Assert.True(rows.Find("Item1/Description/Item/Buttons/Button_Fail").gameObject.activeSelf);
			rows.Find("Item0/Description/Item/Buttons/Button_Receive").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => Config.instance.SelectedPlayCharacter.InventoryList.Exists(s => s.SlotNo == 87 && s.Count == 3), 100));
			Assert.Contains("DungeonKingEventRewardReceive", m_town.Servers.Game.Received);
			Assert.True(m_town.RunUntil(() => rows.Find("Item0/Description/Item/Buttons/Button_Get").gameObject.activeSelf, 100));
			bg.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
		}
		finally
		{
			Config.instance.FirstChargeEvent = firstCharge;
		}
	}

	// The events popup's level-up package tabs 1, 5 and 6 each pay their first entry's diamonds with its row's
	// button and mark it rewarded; the entries of level 99 stay out of reach.
	[Fact]
	public void LevelUpPackageRewardsPayDiamondsAndAreMarkedRewarded()
	{
		Transform bg = OpenSpecialEvents();
		System.Func<bool>[] rewarded = { () => Config.instance.LevelUpPackageEvent.LevelUpPackageEventEntryList[0].IsRewarded,
			() => Config.instance.LevelUpPackageEvent2.LevelUpPackageEvent2EntryList[0].IsRewarded, () => Config.instance.LevelUpPackageEvent3.LevelUpPackageEvent3EntryList[0].IsRewarded };
		int[] tabs = { 1, 5, 6 };
		for (int i = 0; i < 3; i++)
		{
			bg.Find("Toggles/Toggle" + tabs[i]).GetComponent<Toggle>().isOn = true;
			Transform rows = Shown(bg).Find("Background/Frame/Scroll View/Viewport/Content");
			Assert.True(rows.Find("Item1/Description/Item/Buttons/Button_Fail").gameObject.activeSelf);
			rows.Find("Item0/Description/Item/Buttons/Button_Receive").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => rewarded[i]() && rows.Find("Item0/Description/Item/Buttons/Button_Get").gameObject.activeSelf, 100), "tab " + tabs[i]);
		}
		Assert.Equal(310, Config.instance.SelectedPlayCharacter.Dia);
		Assert.Equal(70, Config.instance.SelectedPlayCharacter.OwnDia);
		Assert.Contains("LevelUpPackageEvent3RewardReceive", m_town.Servers.Game.Received);
		bg.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
	}

	// The events popup asks for the lucky-bag event's info as it opens; on its lucky-bag tab, of the two exchanges,
	// the one that the hero's bags cover is offered, the other not; claiming the first counts it.
	[Fact]
	public void ALuckyBagRewardIsClaimedAndCounted()
	{
		Transform bg = OpenSpecialEvents();
		// A lucky bag (the event's item, which the popup's opening asked for) in the bag, whatever the tests before left.
		Character hero = Config.instance.SelectedPlayCharacter;
		InventorySlot luckyBag = new InventorySlot() { SlotNo = 29, SlotItemType = (int)InventoryItemType.Item, SlotItem = new HeroItem() { ItemId = Config.instance.LuckyBagEvent.LuckyBagItemId, Owned = true }, Count = 1 };
		InventorySlot slot29 = hero.InventoryList.Find(a => a.SlotNo == 29);
		hero.InventoryList.Remove(slot29);
		hero.InventoryList.Add(luckyBag);
		try
		{
			bg.Find("Toggles/Toggle3").GetComponent<Toggle>().isOn = true;
			Transform rows = bg.Find("NewYear_Display/Background/Frame/Scroll View/Viewport/Content");
			Assert.False(rows.Find("Item1/Description/Item/Buttons/Button_Receive").GetComponent<Button>().interactable);
			Button claim = rows.Find("Item0/Description/Item/Buttons/Button_Receive").GetComponent<Button>();
			Assert.True(claim.interactable);
			claim.onClick.Invoke();
			Assert.True(m_town.RunUntil(() => Config.instance.LuckyBagEvent.LuckyBagEventRewardEntryList[0].RewardCount == 1, 100));
			Assert.Contains("LuckyBagEventRewardReceive", m_town.Servers.Game.Received);
			bg.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
		}
		finally
		{
			hero.InventoryList.Remove(luckyBag);
			if (slot29 != null)
				hero.InventoryList.Add(slot29);
		}
	}

	// The display that the events popup shows (the three level-up package tabs' displays share one name).
	static Transform Shown(Transform bg)
	{
		return bg.Cast<Transform>().First(a => a.name.EndsWith("Display") && a.gameObject.activeSelf);
	}

	// The events popup from the HUD's button, once its product list is in and its first tab shows (the loading mark is down).
	Transform OpenSpecialEvents()
	{
		Assert.True(m_town.RunUntil(() => Object.FindObjectOfType<PopupSpecialEventControl>() == null, 100));
		Town.PressHud("PanelMenuRightTop/Grid/ButtonMenuSpecialEvent");
		Assert.True(m_town.Loaded());
		return Object.FindObjectOfType<PopupSpecialEventControl>().transform.Find("PopupBackground");
	}

	// The charge tab's four pages (continuous, daily and accumulated charge, accumulated consume) each
	// claim their first reward with its own button.
	[Fact]
	public void ChargeAndConsumeRewardsAreClaimedWithTheirButtons()
	{
		Character hero = Config.instance.SelectedPlayCharacter;
		hero.LastChargeTime = Config.instance.GameConfig.GetCurrentServerTime();
		hero.ContinuationChargeDayCount = 1;
		hero.DailyAccumulateChargeDia = hero.TotalPurchasedDia = hero.TotalConsumedDia = 10;
		Config.instance.ContinuationChargeEntryList[0].IsRewarded = Config.instance.DailyChargeEntryList[0].IsRewarded = false;
		Config.instance.AccumulateChargeEntryList[0].IsRewarded = Config.instance.AccumulateConsumeEntryList[0].IsRewarded = false;
		PopupRewardControl popup = m_town.OpenRewards(0);
		string[] commands = { "ContinuationChargeRewardReceive", "DailyChargeRewardReceive", "AccumulateChargeRewardReceive", "AccumulateConsumeRewardReceive" };
		for (int i = 0; i < 4; i++)
		{
			// The page toggles above the list are wired by InitDisplay0 to OnValueChangedTopMenu.
			Toggle page = popup.transform.Find("PopupBackground/Displays/Display0/ToggleTop/Toggle" + i).GetComponent<Toggle>();
			page.isOn = true;
			if (i > 0)
				Assert.False(page.transform.parent.Find("Toggle" + (i - 1)).GetComponent<Toggle>().isOn);
			int nSent = m_town.Servers.Game.Received.Count;
			popup.transform.Find("PopupBackground/Displays/Display0/ImageBottom" + i + "/ImageItems/Scroll View/Viewport/Content/List0/ButtonGetItem").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => m_town.Servers.Game.Received.Skip(nSent).Contains(commands[i]), 100), commands[i]);
		}
		Assert.True(m_town.RunUntil(() => Config.instance.ContinuationChargeEntryList[0].IsRewarded && Config.instance.DailyChargeEntryList[0].IsRewarded
			&& Config.instance.AccumulateChargeEntryList[0].IsRewarded && Config.instance.AccumulateConsumeEntryList[0].IsRewarded, 100));
		popup.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
	}

	// The daily access, accumulated login and continuous login rewards are claimed with their tabs' buttons:
	// after 33 minutes played the daily access roulette takes the 10- and 30-minute rewards, and on the second day in a
	// row the continuous login roulette takes both days' rewards.
	[Fact]
	public void LoginRewardsAreClaimedFromTheRewardsPopup()
	{
		PopupRewardControl popup = m_town.OpenRewards(6);
		Transform bg = popup.transform.Find("PopupBackground");
		Button access = bg.Find("Displays/Display6/ImageBackground/ButtonGetReward").GetComponent<Button>();
		Assert.True(access.interactable);
		access.onClick.Invoke();
		Assert.True(m_town.RunUntil(() => Config.instance.DailyAccessRewardList.Find(a => a.RewardNo == 3).ReceivedRewardNo == 3, 100));
		Assert.Equal(1, Config.instance.DailyAccessRewardList[0].ReceivedRewardNo);
		Assert.Equal(0, Config.instance.DailyAccessRewardList.Find(a => a.RewardNo == 2).ReceivedRewardNo);

		// The accumulated login tab's claim button.
		Toggle toggle = bg.Find("Toggles/Toggle5").GetComponent<Toggle>();
		toggle.isOn = true;
		bg.Find("Displays/Display5/ImageItem/Scroll View/Viewport/Content/CumulativeAttr0/ButtonGetItem").GetComponent<Button>().onClick.Invoke();
		Assert.True(m_town.RunUntil(() => Config.instance.AccumulateLoginRewardList[0].ReceivedLoginCount == 1, 100));
		Assert.Equal(10, Config.instance.SelectedPlayCharacter.MagicPowder);

		toggle = bg.Find("Toggles/Toggle4").GetComponent<Toggle>();
		toggle.isOn = true;
		Button login = bg.Find("Displays/Display4/ImageDisplay/ButtonGetReward").GetComponent<Button>();
		Assert.True(login.interactable);
		login.onClick.Invoke();
		Assert.True(m_town.RunUntil(() => Config.instance.ContinuationLoginRewardItemList.Find(a => a.LoginCount == 2 && a.RewardNo == 2).ReceivedRewardNo == 2, 100));
		Assert.Equal(1, Config.instance.ContinuationLoginRewardItemList[0].ReceivedRewardNo);
		Assert.Contains("ContinuationLoginGetReward", m_town.Servers.Game.Received);
		bg.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
	}

	// The rating popup sends the player's rating, keeps it per account, and a top rating leads to the store review.
	[Fact]
	public void ATopRatingIsRegisteredAndLeadsToTheStoreReview()
	{
		UI.OpenAppraisalPopup();
		Transform bg = GameObject.Find("PanelPopupAppraisal").transform.Find("PopupBackground");
		bg.Find("Panel/VerySatisfactionBtn").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		Assert.True(m_town.RunUntil(() => m_town.Servers.Game.Received.Contains("ReviewRegister"), 100));
		Assert.Equal("5", PlayerPrefs.GetString(Config.instance.SelectedPlayCharacter.CharacterAccountId.ToString()));
		bg.Find("Button2").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		Assert.True(m_town.RunUntil(() => m_town.Servers.Native.Received.Contains("OpenMarketReview") && GameObject.Find("PanelPopupAppraisal") == null, 100));
	}

	// The luxury shop's free-diamond tab lists the free-charge services, the first one picked; its button opens
	// no offer wall for service 1 (its user id unset), and with service 2 picked it opens the offer wall on the platform.
	[Fact]
	public void TheOfferWallOpensOnThePlatform()
	{
		Transform bg = m_town.OpenLuxuryShop().Find("PopupBackground");
		bg.Find("Toggles/Toggle4").GetComponent<Toggle>().isOn = true;
		Transform display = bg.Find("Displays/Display4");
		display.Find("Button").GetComponent<Button>().onClick.Invoke();
		m_town.RunUntil(() => false, 10);
		Assert.DoesNotContain("FyberOfferWall", m_town.Servers.Native.Received);
		display.Find("ToolList/Scroll View/List/Grid0/Sdk2").GetComponent<Toggle>().isOn = true;
		display.Find("Button").GetComponent<Button>().onClick.Invoke();
		Assert.True(m_town.RunUntil(() => m_town.Servers.Native.Received.Contains("FyberOfferWall"), 10));
		bg.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
	}

	// Entering the town on a server opened days ago activates the new-server event (day 1's reward comes with
	// it) and shows its button; its popup shows the seven days' rewards with today (day 2) claimable, and claiming it
	// marks the day received.
	[Fact]
	public void EnteringTheTownOfANewServerActivatesItsSevenDayEvent()
	{
		Assert.True(m_town.RunUntil(() => Config.instance.NewServerEvent.NewServerEventEndDate.Year == 2026, 100));
		Assert.Contains("NewServerEventActivate", m_town.Servers.Game.Received);
		Assert.Equal(new System.DateTime(2026, 12, 12), Config.instance.NewServerEvent.NewServerEventStartDate);
		Assert.Equal(new System.DateTime(2026, 12, 18), Config.instance.NewServerEvent.NewServerEventEndDate);
		Assert.True(GameObject.Find("Canvas").transform.Find("PanelMenuRightTop/Grid/ButtonMenuNewServerEvent").gameObject.activeSelf);

		Town.PressHud("PanelMenuRightTop/Grid/ButtonMenuNewServerEvent");
		Transform display = GameObject.Find("PanelPopupNewServerEvent").transform.Find("PopupBackground/Display2");
		Transform days = display.Find("RewardPanel");
		Assert.Equal(new[] { "1", "20", "3", "40", "5", "60", "7" }, days.Cast<Transform>().Select(a => a.Find("TextCount").GetComponent<Text>().text));
		Assert.Equal(new[] { false, true, false, false, false, false, false }, days.Cast<Transform>().Select(a => a.GetComponent<Button>().interactable));
		Assert.True(days.GetChild(0).Find("Check1").gameObject.activeSelf);

		days.GetChild(1).GetComponent<Button>().onClick.Invoke();
		Assert.True(m_town.RunUntil(() => Config.instance.NewServerEvent.NewServerEventRewardReceiveDays.Contains(2), 100));
		Assert.Contains("NewServerEventRewardReceive", m_town.Servers.Game.Received);
		Assert.False(days.GetChild(1).GetComponent<Button>().interactable);
		Assert.True(days.GetChild(1).Find("Check1").gameObject.activeSelf);
		display.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();

		// With no start date yet no day is claimable, and the popup still builds.
		System.DateTime? start = Config.instance.NewServerEvent.NewServerEventStartDate;
		Config.instance.NewServerEvent.NewServerEventStartDate = null;
		try
		{
			m_town.RunUntil(() => GameObject.Find("PanelPopupNewServerEvent") == null, 10);
			int nExceptions = EngineHost.Exceptions.Count;
			Town.PressHud("PanelMenuRightTop/Grid/ButtonMenuNewServerEvent");
			display = GameObject.Find("PanelPopupNewServerEvent").transform.Find("PopupBackground/Display2");
			Assert.Equal(nExceptions, EngineHost.Exceptions.Count);
			Assert.DoesNotContain(true, display.Find("RewardPanel").Cast<Transform>().Select(a => a.GetComponent<Button>().interactable));
			display.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
		}
		finally
		{
			Config.instance.NewServerEvent.NewServerEventStartDate = start;
		}
	}

	// A hero-level reward is claimed with its row's button on the rewards popup's hero level tab; its gold and
	// magic powder totals come from the reply.
	[Fact]
	public void AHeroLevelRewardIsClaimedWithItsGoldAndPowder()
	{
		PopupRewardControl popup = m_town.OpenRewards(3);
		Transform bg = popup.transform.Find("PopupBackground");
		bg.Find("Displays/Display3/ImageBackground/ImageItems/Scroll View/Viewport/Content/List0/ButtonGetItem").GetComponent<Button>().onClick.Invoke();
		Assert.True(m_town.RunUntil(() => Config.instance.HeroLevelRewardList[0].ReceivedRewardNo == 1, 100));
		Assert.Equal(1100, Config.instance.SelectedPlayCharacter.OwnGold);
		Assert.Equal(15, Config.instance.SelectedPlayCharacter.MagicPowder);
		bg.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
	}

	// On the new-server popup's super cashback event, the hero ranked first in the last final draw claims the
	// cashback bonus with the claim button, offered while the bonus is not yet received.
	[Fact]
	public void TheSuperCashbackBonusIsClaimedFromTheNewServerPopup()
	{
		SuperCashbackEventEntry entry = Config.instance.SuperCashbackEvent.SuperCashbackEventEntryList.Find(a => a.EntryId == 2);
		Town.PressHud("PanelMenuRightTop/Grid/ButtonNewServerEvent");
		Transform popup = GameObject.Find("PanelPopupNewServer").transform;
		try
		{
			popup.Find("PopupBackground/NewServer_Display/EventList/Contents/Toggle4").GetComponent<Toggle>().isOn = true;
			Button claim = null;
			Assert.True(m_town.RunUntil(() => (claim = popup.Find("PopupBackground/NewServer_Display/RewardList/Contents/ScrollPanel/Event4/Background/Bottom/Button").GetComponent<Button>()).interactable, 100));
			claim.onClick.Invoke();
			Assert.True(m_town.RunUntil(() => entry.IsRewarded, 100));
			Assert.Contains("SuperCashbackEventRewardReceive", m_town.Servers.Game.Received);
			Assert.Equal(150, Config.instance.SelectedPlayCharacter.Dia);
			Assert.True(m_town.RunUntil(() => !claim.interactable, 100));
		}
		finally
		{
			entry.IsRewarded = false;
			popup.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
		}
	}

	// With the four ranking events in their windows, the new-server popup lists one toggle for each of its five events
	// (level-up, boss slayer, charge, consume, cashback), and each toggle shows its own banner.
	[Fact]
	public void TheNewServerPopupListsOneToggleForEachOfItsFiveEvents()
	{
		// A reply still on its way to a popup closed before (a claim's info request) lands before this one opens.
		Assert.True(m_town.RunUntil(() => Object.FindObjectOfType<PopupNewServerControl>() == null, 100));
		m_town.RunUntil(() => false, 5);
		int nExceptions = EngineHost.Exceptions.Count;
		Town.PressHud("PanelMenuRightTop/Grid/ButtonNewServerEvent");
		Transform popup = GameObject.Find("PanelPopupNewServer").transform.Find("PopupBackground");
		try
		{
			Transform toggles = popup.Find("NewServer_Display/EventList/Contents");
			Assert.Equal(new[] { "Toggle0", "Toggle1", "Toggle2", "Toggle3", "Toggle4" }, toggles.Cast<Transform>().Select(a => a.name).Where(a => a.StartsWith("Toggle")));
			for (int i = 1; i <= 4; i++)
			{
				toggles.Find("Toggle" + i).GetComponent<Toggle>().isOn = true;
				Assert.True(popup.Find("NewServer_Display/RewardList/Banners/Banner" + i).gameObject.activeSelf);
				m_town.RunUntil(() => false, 10);
			}
			Assert.Equal(nExceptions, EngineHost.Exceptions.Count);
		}
		finally
		{
			popup.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
		}
	}

	// A level-up entry whose required level is the hero's own level is earned: its row's claim button takes it and marks
	// the entry received.
	[Fact]
	public void ALevelUpEntryAtTheHerosOwnLevelIsClaimed()
	{
		LevelUpMasterEventEntry entry = new LevelUpMasterEventEntry(1, Config.instance.SelectedPlayCharacter.TotalLevel, 10);
		Config.instance.LevelUpMasterEvent.LevelUpMasterEventEntryList.Add(entry);
		Assert.True(m_town.RunUntil(() => Object.FindObjectOfType<PopupNewServerControl>() == null, 100));
		Town.PressHud("PanelMenuRightTop/Grid/ButtonNewServerEvent");
		Transform popup = GameObject.Find("PanelPopupNewServer").transform.Find("PopupBackground");
		try
		{
			Transform button = popup.Find("NewServer_Display/RewardList/Contents/ScrollPanel/Event0/Content0/Button");
			button.Find("Agree").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => entry.IsRewarded, 100));
			Assert.Contains("LevelUpMasterEventEntryRewardReceive", m_town.Servers.Game.Received);
		}
		finally
		{
			Config.instance.LevelUpMasterEvent.LevelUpMasterEventEntryList.Remove(entry);
			popup.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
		}
	}
}
