using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Chat, whispers, friends, party, trade, mail, notices and invite links, against the stand-in servers.
[Collection("Town")]
public class SocialTests
{
	readonly Town m_town;

	public SocialTests(Town town)
	{
		m_town = town;
	}

	static GameUI GameUI { get { return Object.FindObjectOfType<GameUI>(); } }

	static T Field<T>(object obj, string sName)
	{
		return (T)obj.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(obj);
	}

	// The names on the friends popup's cards that show, page by page.
	static IEnumerable<string> FriendCards(Transform popup)
	{
		return popup.Find("Display/ScrollView/Viewport/Content").Cast<Transform>().Where(a => a.gameObject.activeSelf).SelectMany(a => a.Cast<Transform>())
			.Where(a => a.gameObject.activeSelf).Select(a => a.Find("ImageFace/ImageFrame/TextName").GetComponent<Text>().text);
	}

	// The friends popup shows the server's friends as cards; a friend added by name through the popup's add
	// button shows as a new card, so does one ticked on the recommendation popup; the first card's delete empties its slot.
	[Fact]
	public void TheFriendsPopupShowsTheServersFriendsAndAnAddedOne()
	{
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuFriends/Menu");
		Transform popup = GameObject.Find("PanelPopupFriend/PopupBackground").transform;
		try
		{
			Assert.True(m_town.RunUntil(() => FriendCards(popup).SequenceEqual(new[] { "Pal", "Bard" }), 200));

			popup.Find("Buttons/ButtonAdd").GetComponent<Button>().onClick.Invoke();
			Transform add = GameObject.Find("PanelPopupFriend/PopupAddFriend/PopupBackground").transform;
			add.Find("Display/TextUserName/InputField").GetComponent<InputField>().text = "Squire";
			add.Find("ButtonAdd").GetComponent<Button>().onClick.Invoke();

			Assert.True(m_town.RunUntil(() => FriendCards(popup).SequenceEqual(new[] { "Pal", "Bard", "Squire" }), 200));

			popup.Find("Buttons/ButtonRecommend").GetComponent<Button>().onClick.Invoke();
			Transform rows = null;
			Assert.True(m_town.RunUntil(() => (rows = popup.parent.Find("PopupRecommendFriend/PopupBackground/Display/Viewport/Content")) != null, 200));
			Assert.Equal(new[] { "Rook", "Mage" }, rows.Cast<Transform>().Select(a => a.Find("TextName").GetComponent<Text>().text));
			rows.GetChild(1).Find("Toggle").GetComponent<Toggle>().isOn = true;
			rows.parent.parent.parent.Find("ButtonAdd").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => FriendCards(popup).SequenceEqual(new[] { "Pal", "Bard", "Squire", "Mage" }), 200));

			popup.Find("Display/ScrollView/Viewport/Content").GetChild(0).GetChild(0).GetComponent<Button>().onClick.Invoke();
			Field<Transform>(popup.parent.GetComponent<PopupFriendControl>(), "m_trnfFriendMenu").Find("ButtonMenuItem1").GetComponent<Button>().onClick.Invoke();
			popup.parent.Find("PopupAlert/PopupBackground/ButtonApply").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => FriendCards(popup).SequenceEqual(new[] { "Bard", "Squire", "Mage" }), 200));
			Assert.Equal(new[] { "FriendList", "FriendAddToName", "FriendRecommendList", "FriendAddRecommend", "FriendDelete" },
				m_town.Servers.Game.Received.Where(a => a.StartsWith("Friend")));
		}
		finally
		{
			popup.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
		}
	}

	// Opening the mailbox lists the server's two mails; tapping the gift reads it (MailInfo) with its item, the take
	// button claims it (MailReceive) and its gold and item land with the hero; the popup that follows deletes it (MailDelete):
	// the reader empties, the mailbox asks for its list again and tells of the deletion.
	[Fact]
	public void AMailIsReadTakenAndDeleted()
	{
		Character hero = Config.instance.SelectedPlayCharacter;
		int nGold = hero.OwnGold;
		hero.OwnGold = 1000;
		// The town entry's own list request is answered (a frame after it is sent) before the mailbox asks again.
		Assert.True(m_town.Sent("MailList", 0));
		m_town.RunUntil(() => false, 2);
		Town.PressHud("PanelMenuRight/ImageSubMenu/ButtonMenuPost");
		Transform post = GameObject.Find("PanelPopupPost").transform;
		try
		{
			List<PostMail> mails = null;
			Transform list = post.Find("PopupBackground/Display0/ImageView/List");
			Assert.True(m_town.RunUntil(() => (mails = Field<List<PostMail>>(post.GetComponent<PopupPostControl>(), "m_lMailList")).Count == 2
				&& list.childCount == 2, 200));
			Assert.Equal(new[] { "Hello", "Gift" }, mails.Select(a => a.sTitle));

			int nFrom = m_town.Servers.Game.Received.Count;
			list.Find("Mail1/ImagePost").GetComponent<Toggle>().isOn = true;
			Assert.True(m_town.Sent("MailInfo", nFrom));
			Text sender = post.Find("PopupBackground/Display1/TextSender/Text1").GetComponent<Text>();
			Assert.True(m_town.RunUntil(() => sender.text == "Santa", 100));
			Assert.True(mails[1].bOpened);
			Assert.Equal(14001, ((HeroItem)mails[1].lMailAttachments.Single().AttachItem).ItemId);

			post.Find("PopupBackground/Button").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.Sent("MailReceive", nFrom));
			Assert.True(m_town.RunUntil(() => mails[1].bReceived, 100));
			Assert.Equal(1100, hero.OwnGold);
			Assert.Equal(14001, hero.InventoryList.Find(a => a.SlotNo == 22).SlotItemId);

			Transform ask = post.Find("Popup/PopupMessage");
			Assert.True(ask.gameObject.activeSelf);
			ask.Find("PopupBackground/Buttons/Button0").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.Sent("MailDelete", nFrom));
			Assert.True(m_town.Sent("MailList", m_town.Servers.Game.Received.LastIndexOf("MailDelete")));
			Assert.True(m_town.RunUntil(() => string.IsNullOrEmpty(sender.text), 100));
			// The deleted toast, queued after the take's toasts, shows: none of them is left for the next test's toasts to wait behind.
			string sDeleted = Config.instance.Dic["A11_TXT_013"];
			Assert.True(m_town.RunUntil(() => Town.ToastShown(sDeleted), 200));
		}
		finally
		{
			post.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
			hero.OwnGold = nGold;
			hero.InventoryList.RemoveAll(a => a.SlotNo == 22);
		}
	}

	// The HUD's chat bar opens the chat popup; a line sent from it to the world (open from total level 10) goes
	// out as the Chat event and the server's Chat event lands in the chat history.
	[Fact]
	public void AChatLineGoesOutAndTheServersLineIsKept()
	{
		int nLevel = Config.instance.SelectedPlayCharacter.Level;
		Config.instance.SelectedPlayCharacter.Level = 10;
		Town.PressHud("PanelChat/Button");
		Transform popup = GameObject.Find("Canvas/PanelPopupChat/PopupBackground").transform;
		try
		{
			popup.Find("InputChat").GetComponent<InputField>().text = "hello all";
			popup.Find("ButtonSending").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => m_town.Servers.Game.ReceivedEvents.Contains("Chat"), 100));

			m_town.Servers.Game.Push("Chat", "{\"chatType\":1,\"senderAccountHeroId\":7,\"senderNicName\":\"Pal\",\"message\":\"hi Tester\",\"chatItemList\":[]}");

			object controller = Field<object>(GameUI, "_controller");
			Assert.True(m_town.RunUntil(() => Field<List<Chat>>(controller, "m_chatList").Exists(a => a.SenderNicName == "Pal" && a.Message == "hi Tester"), 100));
		}
		finally
		{
			popup.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
			Config.instance.SelectedPlayCharacter.Level = nLevel;
		}
	}

	// On the chat popup the hero (at total level 25, whispers' least) picks the whisper target, names the player
	// on its name popup and sends a line: it goes out as WhisperChat; the server's "not connected" answer (101) is shown.
	[Fact]
	public void AWhisperToAnAbsentPlayerIsAnsweredWithAnAlert()
	{
		int nLevel = Config.instance.SelectedPlayCharacter.Level;
		Config.instance.SelectedPlayCharacter.Level = 25;
		Town.PressHud("PanelChat/Button");
		Transform popup = GameObject.Find("Canvas/PanelPopupChat/PopupBackground").transform;
		try
		{
			popup.Find("ButtonChatTarget").GetComponent<Button>().onClick.Invoke();
			popup.Find("DropDown/Items/Item4").GetComponent<Toggle>().isOn = true;
			Transform whisper = popup.parent.Find("PopupWhisper/PopupBackground");
			whisper.Find("Display/InputNameField").GetComponent<InputField>().text = "Pal";
			whisper.Find("ButtonApply").GetComponent<Button>().onClick.Invoke();
			popup.Find("InputChat").GetComponent<InputField>().text = "psst";
			popup.Find("ButtonSending").GetComponent<Button>().onClick.Invoke();

			Assert.True(m_town.RunUntil(() => GameObject.Find("ModalPanel/Panel/Question") != null
				&& GameObject.Find("ModalPanel/Panel/Question").GetComponent<Text>().text == Config.instance.Dic["A04_TXT_007"], 100));
			Assert.Contains("WhisperChat", m_town.Servers.Game.Received);
			GameObject.Find("ModalPanel/Panel/Button1").GetComponent<Button>().OnPointerClick(null);
		}
		finally
		{
			popup.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
			Config.instance.SelectedPlayCharacter.Level = nLevel;
		}
	}

	// The party popup's member cards that show.
	static List<Transform> MemberCards(PopupPartyControl popup)
	{
		Transform cards = Field<Transform>(popup, "m_trnfMemberCardBg");
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < cards.childCount; i++)
			if (cards.GetChild(i).gameObject.activeSelf)
				list.Add(cards.GetChild(i));
		return list;
	}

	const string k_sMemberEnter = "{{\"member\":{{\"accountHeroId\":{0},\"heroId\":1,\"faceId\":1,\"name\":\"{1}\",\"level\":3,\"tradition\":0,\"battlePower\":10,\"locationId\":0,\"isSamePlace\":false,\"position\":{{\"x\":0,\"y\":0,\"z\":0}}}}}}";

	// From the party popup the hero creates a party (the hero its leader) and two players join: the popup
	// shows the three members' cards; the leader changes the loot distribution, accepts and rejects the waiting list's
	// applications, banishes one member and hands the lead to the other from their cards' menu, and leaves the party.
	[Fact]
	public void TheHeroCreatesAPartyOfThreeBanishesAMemberAndLeaves()
	{
		Character hero = Config.instance.SelectedPlayCharacter;
		int nSent = m_town.Servers.Game.Received.Count;
		Town.PressHud("PanelCharacterInfo/ButtonParty");
		try
		{
			PopupPartyControl popup = Field<PopupPartyControl>(GameUI, "m_popPartyCtrl");
			Transform display = Field<Transform[]>(popup, "m_trnfDisplay")[0];
			display.Find("ButtonCreate").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => hero.MyParty != null && hero.MyParty.InstanceId == 55, 200));
			Assert.Equal(1, hero.MyParty.DistributeType);
			m_town.Servers.Game.Push("PartyMemberEnter", string.Format(k_sMemberEnter, 7, "Pal"));
			m_town.Servers.Game.Push("PartyMemberEnter", string.Format(k_sMemberEnter, 11, "Squire"));
			string[] cards = { hero.CharacterAccountId.ToString(), "7", "11" };
			Assert.True(m_town.RunUntil(() => hero.MyParty.MemberCount == 3 && MemberCards(popup).Select(a => a.name).SequenceEqual(cards), 200));

			display.Find("DropMenu").GetComponent<Button>().onClick.Invoke();
			display.Find("Template/Content/Item2").GetComponent<Toggle>().isOn = true;
			Assert.True(m_town.RunUntil(() => hero.MyParty.DistributeType == 3, 200));

			// The waiting list's two applications: the first is accepted, the second rejected, each from its own card.
			display.Find("ImageBg/ButtonStandBy").GetComponent<Button>().onClick.Invoke();
			Transform apps = null;
			System.Func<IEnumerable<string>> AppCards = () => apps.Cast<Transform>().Where(a => a.gameObject.activeSelf)
				.SelectMany(a => a.Cast<Transform>()).Where(a => a.gameObject.activeSelf).Select(a => a.name);
			Assert.True(m_town.RunUntil(() => (apps = Field<Transform>(popup, "m_trnfApplyCardBg")) != null && AppCards().SequenceEqual(new[] { "21", "22" }), 200));
			apps.GetChild(0).Find("21/Buttons/Button0").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => AppCards().SequenceEqual(new[] { "22" }), 200));
			apps.GetChild(0).Find("22/Buttons/Button1").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => !AppCards().Any(), 200));
			Field<Transform>(popup, "m_trnfApplyPopup").Find("ImageBg/ButtonClose").GetComponent<Button>().onClick.Invoke();

			MemberCards(popup)[1].GetComponent<Button>().onClick.Invoke();
			Field<Transform>(popup, "m_trnfMenuButtons").Find("Button4").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => hero.MyParty.MemberCount == 2 && MemberCards(popup).Count == 2, 200));
			Assert.Null(hero.MyParty.GetPartyMember(7));

			MemberCards(popup)[1].GetComponent<Button>().onClick.Invoke();
			Field<Transform>(popup, "m_trnfMenuButtons").Find("Button3").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => hero.MyParty.LeaderId == 11 && MemberCards(popup).Select(a => a.Find("ImageFace/ImageBg/Ico_Leader").gameObject.activeSelf)
				.SequenceEqual(new[] { false, true }), 200));
			// The cards' routine hides the third card and ends in the two frames after the last card: the exit waits for it.
			m_town.RunUntil(() => false, 2);

			display.Find("ButtonExit").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => hero.MyParty == null, 200));
			Assert.Equal(new[] { "PartyCreate", "PartySettingsChange", "PartyApplicationList", "PartyAccept", "PartyReject", "PartyBanish", "PartyChangeMaster", "PartyExit" }, m_town.Servers.Game.Received.Skip(nSent).Where(a => a.StartsWith("Party") && !a.StartsWith("PartySurrounding")));
		}
		finally
		{
			GameUI.ClosePartyPopup();
		}
	}

	// A pushed party invitation shows the invitation alert; accepting it joins the server's party of three, whose
	// members' cards the party popup shows (it asks for the party on opening).
	[Fact]
	public void AcceptingAnInvitationJoinsTheParty()
	{
		Character hero = Config.instance.SelectedPlayCharacter;
		bool bPopup = Config.instance.GameConfig.PartyInvitationPopupDisplayed;
		Config.instance.GameConfig.PartyInvitationPopupDisplayed = true;
		try
		{
			m_town.Servers.Game.Push("PartyInvite", "{\"masterName\":\"Lead\",\"partyInstanceId\":77,\"masterId\":9}");
			Assert.True(m_town.RunUntil(() => GameObject.Find("PopupAlert/PopupBackground/ButtonApply") != null, 100));
			GameObject.Find("PopupAlert/PopupBackground/ButtonApply").GetComponent<Button>().OnPointerClick(null);

			Assert.True(m_town.RunUntil(() => hero.MyParty != null && hero.MyParty.InstanceId == 77, 200));
			Assert.Contains("PartyInvitationAccept", m_town.Servers.Game.Received);
			Assert.Equal(9, hero.MyParty.LeaderId);
			Assert.Equal(3, hero.MyParty.MemberCount);
			Town.PressHud("PanelCharacterInfo/ButtonParty");
			PopupPartyControl popup = Field<PopupPartyControl>(GameUI, "m_popPartyCtrl");
			string[] cards = { "9", "7", hero.CharacterAccountId.ToString() };
			Assert.True(m_town.RunUntil(() => MemberCards(popup).Select(a => a.name).SequenceEqual(cards), 200));
		}
		finally
		{
			Config.instance.GameConfig.PartyInvitationPopupDisplayed = bPopup;
			Town.PressHud("PanelCharacterInfo/ButtonParty");
			Field<Transform[]>(Field<PopupPartyControl>(GameUI, "m_popPartyCtrl"), "m_trnfDisplay")[0].Find("ButtonExit").GetComponent<Button>().onClick.Invoke();
			m_town.RunUntil(() => hero.MyParty == null, 200);
			GameUI.ClosePartyPopup();
		}
	}

	// Applying to a party: on the nearby parties tab (its own toggle) the hero picks a party's card and applies; the accepted
	// application turns the my-party tab back on, which asks for the party (PartyMyParty) and shows its three members.
	[Fact]
	public void ApplyingToANearbyPartyShowsTheJoinedParty()
	{
		Character hero = Config.instance.SelectedPlayCharacter;
		int nSent = m_town.Servers.Game.Received.Count;
		Town.PressHud("PanelCharacterInfo/ButtonParty");
		PopupPartyControl popup = Field<PopupPartyControl>(GameUI, "m_popPartyCtrl");
		Transform toggles = popup.transform.Find("PopupBackground/Toggles");
		try
		{
			toggles.Find("Toggle1").GetComponent<Toggle>().isOn = true;
			Transform cards = Field<Transform>(popup, "m_trnfPartyCardBg");
			Assert.True(m_town.RunUntil(() => cards.childCount > 0 && cards.GetChild(0).Find("9") != null, 200));
			cards.GetChild(0).Find("9").GetComponent<Button>().onClick.Invoke();
			Field<Transform>(popup, "m_trnfPartyMenuButtons").Find("Button3").GetComponent<Button>().onClick.Invoke();

			string[] members = { "9", "7", hero.CharacterAccountId.ToString() };
			Assert.True(m_town.RunUntil(() => hero.MyParty != null && MemberCards(popup).Select(a => a.name).SequenceEqual(members), 200));
			Assert.True(toggles.Find("Toggle0").GetComponent<Toggle>().isOn && !toggles.Find("Toggle1").GetComponent<Toggle>().isOn);
			List<string> sent = m_town.Servers.Game.Received.Skip(nSent).ToList();
			Assert.True(sent.IndexOf("PartyMyParty") > sent.IndexOf("PartyApply"));
		}
		finally
		{
			if (hero.MyParty != null)
				Field<Transform[]>(popup, "m_trnfDisplay")[0].Find("ButtonExit").GetComponent<Button>().onClick.Invoke();
			m_town.RunUntil(() => hero.MyParty == null, 200);
			GameUI.ClosePartyPopup();
		}
	}

	// Two heroes come into town and the player taps Pal: the target frame shows him, a tap on its face opens its
	// menu and the menu's trade button asks him to trade (the reply shows the request, whose cancel button cancels it). A
	// pushed trade request opens the deal popup; accepting opens the deal window, whose close button cancels the trade and
	// closes it with the server's gold.
	[Fact]
	public void AnAcceptedTradeIsCancelledWithTheServersGold()
	{
		string sHero = "{\"$type\":\"SEBHeroEnterEventBody\",\"accountHero\":{\"accountHeroId\":{0},\"heroId\":1,\"faceId\":1,\"name\":\"{1}\",\"level\":5,"
			+ "\"hp\":500,\"mp\":100,\"maxHP\":500,\"maxMP\":100,\"moveSpeed\":5,\"position\":{\"x\":{2},\"y\":0,\"z\":2},\"equippedGears\":[],\"abnormalStateEffects\":[]}}";
		m_town.Servers.Game.Push("OtherHeroEnter", sHero.Replace("{0}", "7").Replace("{1}", "Pal").Replace("{2}", "3"));
		m_town.Servers.Game.Push("OtherHeroEnter", sHero.Replace("{0}", "8").Replace("{1}", "Rook").Replace("{2}", "-3"));
		try
		{
			Assert.True(m_town.RunUntil(() => InGameController.Inst.heroManager.ContainsKey(7) && InGameController.Inst.heroManager.ContainsKey(8), 100));
			m_town.Tap(InGameController.Inst.heroManager[7].transform);
			Assert.True(GameObject.Find("Canvas/PanelGame/TargetPlayer").activeSelf, "the target frame shows");
			Assert.Equal("Pal", GameObject.Find("Canvas/PanelGame/TargetPlayer/TextName").GetComponent<Text>().text);
			GameObject.Find("Canvas/PanelGame/TargetPlayer/ImageFaceBg").GetComponent<Button>().OnPointerClick(null);
			GameObject.Find("Canvas/PanelGame/TargetPlayer/ImageMenu/ImageBg/ButtonTrade").GetComponent<Button>().OnPointerClick(null);
			Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupDeal/PopupDealRequest/ButtonCancel") != null, 100));
			GameObject.Find("PanelPopupDeal/PopupDealRequest/ButtonCancel").GetComponent<Button>().OnPointerClick(null);
			Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupDeal") == null, 200));
		}
		finally
		{
			m_town.Servers.Game.Push("OtherHeroExit", "{\"$type\":\"SEBHeroExitEventBody\",\"accountHeroId\":7}");
			m_town.Servers.Game.Push("OtherHeroExit", "{\"$type\":\"SEBHeroExitEventBody\",\"accountHeroId\":8}");
			m_town.RunUntil(() => InGameController.Inst.heroDataManager.Count == 0, 100);
		}

		m_town.Servers.Game.Push("TradeBegin", "{\"name\":\"Pal\"}");
		Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupDeal/PopupDealRequested/ButtonOk") != null, 100));
		GameObject.Find("PanelPopupDeal/PopupDealRequested/ButtonOk").GetComponent<Button>().OnPointerClick(null);
		Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupDeal/PopupDealInventory") != null, 200));

		GameObject.Find("PanelPopupDeal/PopupDealInventory/ButtonClose").GetComponent<Button>().OnPointerClick(null);

		Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupDeal") == null, 200));
		Assert.Equal(new[] { "TradeBegin", "TradeCancel", "TradeAccept", "TradeCancel" }, m_town.Servers.Game.Received.Where(a => a.StartsWith("Trade")));
		Assert.Equal(4321, Config.instance.SelectedPlayCharacter.Gold);
	}

	// The invite tab of the rewards popup makes the sharing event's dynamic link through the native layer.
	[Fact]
	public void TheInviteTabMakesTheDynamicLink()
	{
		string sYn = Config.instance.SystemSettingList["SharingEventYn"];
		Config.instance.SystemSettingList["SharingEventYn"] = "Y";
		Config.instance.SharingEventList.Add(new SharingEvent(3, 1, "join me", 5, 1, System.DateTime.Now.AddDays(-1), System.DateTime.Now.AddDays(1), "share"));
		try
		{
			m_town.OpenRewards(8);
			Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupReward/PopupBackground/Displays/Display8/PopupBackground/Button") != null, 200));
			GameObject.Find("PanelPopupReward/PopupBackground/Displays/Display8/PopupBackground/Button").GetComponent<Button>().onClick.Invoke();

			Assert.True(m_town.RunUntil(() => m_town.Servers.Native.Received.Contains("FirebaseDynamicLink"), 100));
			m_town.RunUntil(() => false, 5);
			GameObject question = GameObject.Find("ModalPanel/Panel/Question");
			Assert.True(question == null || !question.activeInHierarchy || !question.GetComponent<Text>().text.StartsWith("FirebaseDynamicLink"), question == null ? "" : question.GetComponent<Text>().text);
		}
		finally
		{
			Config.instance.SystemSettingList["SharingEventYn"] = sYn;
			Config.instance.SharingEventList.Clear();
			GameObject.Find("PanelPopupReward").transform.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
		}
	}

	// The notice popup shows the notice list page from the settings in a web view; closing it tears the web view down.
	[Fact]
	public void TheNoticePopupShowsTheNoticePage()
	{
		string sUrl = Config.instance.SystemSettingList["noticeListUrl"];
		Town.PressHud("PanelMenuRight/ImageSubMenu/ButtonMenuNotice");

		Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupNotice") != null, 100));
		Assert.Contains(Object.FindObjectsOfType<UniWebView>(), a => a.url == sUrl);
		GameObject.Find("PanelPopupNotice/PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
		Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupNotice") == null && GameObject.Find(sUrl) == null, 100));
	}
}
