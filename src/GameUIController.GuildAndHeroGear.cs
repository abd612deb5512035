/*
 * Applies guild events, guild command replies, account-hero updates and inventory-slot changes
 * from the server to the selected character in Config.instance, then asks _view to redraw. Each
 * Send method builds a command body and passes it to SendGenericCommand, which records the command
 * name and sends it as a Photon GenericCommand operation; the matching Response method reads the
 * reply. Donation replies compute the gain by subtracting the stored values before overwriting
 * them, so that order matters. The buff-receive pair shares m_nBuffId, set on send and read on
 * reply. UpdateInventorySlots rebuilds changed slots and refills MarbleInventorySlotList and adds
 * to GearInventorySlotList, while UpdateAccountHero records the old level so UpdateMyInfo can
 * detect a level-up.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using TapjoyUnity;
using ExitGames.Client.Photon;

/// <summary>
/// 게임 UI 제어
/// 
/// 게임 UI는 1개 구성으로 이용되며 적절한 시점과 순서에 따라 Method를 호출
/// </summary>
public partial class GameUIController
{
	// 길드 가입 초대 응답
	public void ResponseGuildInvitedEvent(ClientCommon.ServerEventBody.SEBGuildInvitedEventBody guildInvitedEventBody)
	{
		// Only an accepted invite changes local state: a new Guild object is built from the id
		// (stored as a string) and the name, and the grade is fixed at 3 rather than read from the
		// event.
		if (guildInvitedEventBody.isMember) {
			Config.instance.SelectedPlayCharacter.Guild					= new Guild (guildInvitedEventBody.guildId.ToString());
			Config.instance.SelectedPlayCharacter.Guild.Name			= guildInvitedEventBody.guildName;
			Config.instance.SelectedPlayCharacter.Guild.GuildMemberGrade= 3;

			if (0 < guildInvitedEventBody.guildBattlefieldWinnerBuffRemainingTime)
			{
				// The event gives a relative remaining time, and adding Time.realtimeSinceStartup
				// turns it into an expiry on that clock; for example, 600 seconds remaining at
				// realtime 100 stores 700. A zero or negative time leaves the buff and the buff
				// display untouched.
				Config.instance.GuildBattlefield.SetBuff(guildInvitedEventBody.guildBattlefieldWinnerBuffRemainingTime + Time.realtimeSinceStartup);
				_view.UpdateBuffs();
			}
		}
		// The view is told in both cases, so a declined invite still reaches it, with isMember
		// false.
		_view.UpdateGuildInvitedEvent(guildInvitedEventBody.isMember);
	}

	// 길드 멤버 등급 변경
	public void ResponseGuildMemberGradeChangedEvent(ClientCommon.ServerEventBody.SEBGuildMemberGradeChangedEventBody guildMemberGradeChangedEventBody) {
		// Overwrites the grade on the existing Guild object, so the character must already have a
		// Guild when this event arrives.
		Config.instance.SelectedPlayCharacter.Guild.GuildMemberGrade = guildMemberGradeChangedEventBody.guildMemberGrade;
		_view.UpdateGuildMemberGradeChanged(guildMemberGradeChangedEventBody.guildMemberGrade);
	}

	// 길드원 길드 가입
	public void ResponseHeroGuildJoinedEvent(ClientCommon.ServerEventBody.SEBHeroGuildJoinedEventBody heroGuildJoinedEventBody)
	{
		// FindHeroData is looked up once per field; the guild id is kept as a string, the same
		// form used when the player joins a guild.
		InGameController.Inst.FindHeroData(heroGuildJoinedEventBody.accountHeroId).GuildId = heroGuildJoinedEventBody.guildId.ToString ();
		InGameController.Inst.FindHeroData(heroGuildJoinedEventBody.accountHeroId).GuildName = heroGuildJoinedEventBody.guildName;
		// A hero who joins a guild is passed false to ChangePvpEnemy, which is the opposite of the
		// value passed when a hero leaves.
		InGameController.Inst.ChangePvpEnemy (heroGuildJoinedEventBody.accountHeroId, false);
		_view.UpdateHeroGuildJoinedEvent (heroGuildJoinedEventBody.accountHeroId);
	}

	// 길드원 길드 탈퇴
	public void ResponseHeroGuildExitedEvent(ClientCommon.ServerEventBody.SEBHeroGuildExitedEventBody heroGuildExitedEventBody)
	{
		// Leaving clears both guild fields to empty strings rather than null.
		InGameController.Inst.FindHeroData (heroGuildExitedEventBody.accountHeroId).GuildId = string.Empty;
		InGameController.Inst.FindHeroData (heroGuildExitedEventBody.accountHeroId).GuildName = string.Empty;
		// The hero is passed true to ChangePvpEnemy only when the player has no party or the hero
		// is not in the party member list; a party member who leaves the guild keeps the state set
		// earlier.
		if (Config.instance.SelectedPlayCharacter.MyParty == null || null == Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList.Find (delegate(PartyMember a) {
			return a.AccountHeroId == heroGuildExitedEventBody.accountHeroId;
		})) {
			InGameController.Inst.ChangePvpEnemy (heroGuildExitedEventBody.accountHeroId, true);
		}
		_view.UpdateHeroGuildExitedEvent (heroGuildExitedEventBody.accountHeroId);
	}

	// 길드 후원 정보 조회 Send
	public void SendGuildDonationInfo()
	{
		// The request carries no fields; the reply is handled by ResponseGuildDonationInfo.
		ClientCommon.CommandBody.GuildDonationInfoCommandBody commandBody = new ClientCommon.CommandBody.GuildDonationInfoCommandBody ();
		SendGenericCommand (commandBody, ClientCommon.ClientCommandName.GuildDonationInfo, true, false);
	}

	// 길드 후원 정보 조회 Receive
	public void ResponseGuildDonationInfo(ClientCommon.CommandBody.GuildDonationInfoResponseBody guildDonationInfoResponseBody)
	{
		ClientCommon.PacketData.PDAccountHeroGuildDonationCount[] guildDonationCounts = guildDonationInfoResponseBody.guildDonationCounts;
		// Each count in the reply overwrites DonationCount on the GuildDonationEntry with the same
		// entryId. Entries absent from the reply keep their previous counts.
		for (int i = 0; i < guildDonationCounts.Length; i++) {
			Config.instance.GuildDonationEntryList.Find (delegate(GuildDonationEntry gd) {
				return gd.EntryId == guildDonationCounts[i].entryId;
			}).DonationCount = guildDonationCounts[i].count;
		}

		Debug.Log ("guildUnOwnGold: " + guildDonationInfoResponseBody.guildUnOwnGold + " guildWaterOfLife: " + guildDonationInfoResponseBody.guildWaterOfLife);

		// The guild summary is overwritten after the counts and the view is refreshed last, so
		// UpdateGuildDonationInfo sees both.
		Config.instance.SelectedPlayCharacter.Guild.Level		= guildDonationInfoResponseBody.level;
		Config.instance.SelectedPlayCharacter.Guild.MasterName	= guildDonationInfoResponseBody.masterName;
		Config.instance.SelectedPlayCharacter.Guild.MemberCount	= guildDonationInfoResponseBody.memberCount;
		Config.instance.SelectedPlayCharacter.Guild.Gold		= guildDonationInfoResponseBody.guildUnOwnGold;
		Config.instance.SelectedPlayCharacter.Guild.Water		= guildDonationInfoResponseBody.guildWaterOfLife;
		_view.UpdateGuildDonationInfo ();
	}

	// 생명의 물 기부하기 Send
	public void SendGuildDonationWaterOfLife(int nCount)
	{
		ClientCommon.CommandBody.GuildDonationWaterOfLifeCommandBody commandBody = new ClientCommon.CommandBody.GuildDonationWaterOfLifeCommandBody ();
		// nCount is passed through unchanged; the server reply, not this value, decides the new
		// totals.
		commandBody.count = nCount;
		SendGenericCommand (commandBody, ClientCommon.ClientCommandName.GuildDonationWaterOfLife, true, false);
	}

	// 생명의 물 기부하기 Receive
	public void ResponseGuildDonationWaterOfLife(ClientCommon.CommandBody.GuildDonationWaterOfLifeResponseBody guildDonationWaterOfLifeResponseBody)
	{
		// The gain is computed before the stored values are overwritten below; entry 1 holds the
		// count for this donation type. For example, a stored count of 2 and a reply of 3 gives 1,
		// and guild points of 40 stored and 50 returned gives 10.
		int donationCount = guildDonationWaterOfLifeResponseBody.dailyGuildDonationCount - Config.instance.GuildDonationEntryList.Find (delegate(GuildDonationEntry gd) {
			return gd.EntryId == 1;
		}).DonationCount;
		int guildPoint = guildDonationWaterOfLifeResponseBody.guildPoint - Config.instance.SelectedPlayCharacter.Guild.GuildPoint;

		// The reply lists inventory slots that changed, and they are applied before the new totals
		// are stored.
		UpdateInventorySlots (guildDonationWaterOfLifeResponseBody.changedInventorySlots);
		Config.instance.GuildDonationEntryList.Find (delegate(GuildDonationEntry gd) {
			return gd.EntryId == 1;
		}).DonationCount = guildDonationWaterOfLifeResponseBody.dailyGuildDonationCount;
		Config.instance.SelectedPlayCharacter.Guild.GuildPoint = guildDonationWaterOfLifeResponseBody.guildPoint;
		Config.instance.SelectedPlayCharacter.Guild.Water = guildDonationWaterOfLifeResponseBody.guildWaterOfLife;
		// The localized text under key A27_TXT_217 is formatted with the count gain as argument 0
		// and the guild point gain as argument 1.
		_view.DisplayToastMessage (string.Format (Config.instance.Dic ["A27_TXT_217"], donationCount, guildPoint), 0, ToastPosition.Center);
		_view.UpdateGuildDonationWaterOfLife ();
	}

	// 미소유 골드 기부하기 Send
	public void SendGuildDonationUnOwnGold(int nCount) {
		ClientCommon.CommandBody.GuildDonationUnOwnGoldCommandBody commandBody = new ClientCommon.CommandBody.GuildDonationUnOwnGoldCommandBody ();
		commandBody.count	= nCount;
		SendGenericCommand (commandBody, ClientCommon.ClientCommandName.GuildDonationUnOwnGold, true, false);
	}

	// 미소유 골드 기부하기 Receive
	public void ResponseGuildDonationUnOwnGold(ClientCommon.CommandBody.GuildDonationUnOwnGoldResponseBody guildDonationUnOwnGoldResponseBody)
	{
		// Same delta calculation as the water donation but on entry 2, again read before the entry
		// is overwritten.
		int donationCount = guildDonationUnOwnGoldResponseBody.dailyGuildDonationCount - Config.instance.GuildDonationEntryList.Find (delegate(GuildDonationEntry gd) {
			return gd.EntryId == 2;
		}).DonationCount;
		int guildPoint = guildDonationUnOwnGoldResponseBody.guildPoint - Config.instance.SelectedPlayCharacter.Guild.GuildPoint;

		// The character's Gold is replaced by the UnOwnGold field of the reply rather than reduced
		// locally.
		Config.instance.SelectedPlayCharacter.Gold = guildDonationUnOwnGoldResponseBody.UnOwnGold;
		Config.instance.GuildDonationEntryList.Find (delegate(GuildDonationEntry gd) {
			return gd.EntryId == 2;
		}).DonationCount = guildDonationUnOwnGoldResponseBody.dailyGuildDonationCount;
		Config.instance.SelectedPlayCharacter.Guild.GuildPoint = guildDonationUnOwnGoldResponseBody.guildPoint;
		// The guild's stored gold comes from guildUnOwnGold, a different field of the reply from
		// the character gold above.
		Config.instance.SelectedPlayCharacter.Guild.Gold = guildDonationUnOwnGoldResponseBody.guildUnOwnGold;
		_view.DisplayToastMessage (string.Format (Config.instance.Dic ["A27_TXT_217"], donationCount, guildPoint), 0, ToastPosition.Center);
		_view.UpdateGuildDonationUnOwnGold ();
	}

	// 길드 귀속 버프 정보 조회 Send
	public void SendGuildOwnBuffInfo()
	{
		ClientCommon.CommandBody.GuildOwnBuffInfoCommandBody commandBody = new ClientCommon.CommandBody.GuildOwnBuffInfoCommandBody ();
		SendGenericCommand (commandBody, ClientCommon.ClientCommandName.GuildOwnBuffInfo, true, false);
	}

	// 길드 귀속 버프 정보 조회 Receive
	public void ResponseGuildOwnBuffInfo(ClientCommon.CommandBody.GuildOwnBuffInfoResponseBody guildOwnBuffInfoResponseBody)
	{
		ClientCommon.PacketData.PDGuildOwnBuff[] guildBuffs = guildOwnBuffInfoResponseBody.guildOwnBuffs;

        // Guild gold and water are refreshed first, so the view shows current resources next to
        // the buff levels.
        Config.instance.SelectedPlayCharacter.Guild.Gold	= guildOwnBuffInfoResponseBody.guildUnOwnGold;
        Config.instance.SelectedPlayCharacter.Guild.Water   = guildOwnBuffInfoResponseBody.guildWaterOfLife;

        // Each returned buff sets the Level of the GuildBuff with the same BuffId; buffs not in
        // the reply keep their old level.
        for (int i = 0; i < guildBuffs.Length; i++) {
			Config.instance.GuildBuffList.Find (delegate(GuildBuff gb) {
				return gb.BuffId == guildBuffs[i].buffId;
			}).Level = guildBuffs[i].level;
		}
		_view.UpdateGuildOwnBuffInfo ();
	}

	// 길드 귀속 버프 획득 Send
	public void SendGuildOwnBuffReceive(int nBuffId, int nLevel)
	{
		ClientCommon.CommandBody.GuildOwnBuffReceiveCommandBody commandBody = new ClientCommon.CommandBody.GuildOwnBuffReceiveCommandBody ();
		// The reply handler reads m_nBuffId to know which buff was received, so a second send
		// before the first reply arrives replaces the id the first reply will use.
		m_nBuffId = nBuffId;
		commandBody.buffId	= nBuffId;
		commandBody.level	= nLevel;
		SendGenericCommand (commandBody, ClientCommon.ClientCommandName.GuildOwnBuffReceive, true, false);
	}

	// 길드 귀속 버프 획득 Receive
	public void ResponseGuildOwnBuffReceive(ClientCommon.CommandBody.GuildOwnBuffReceiveResponseBody guildOwnBuffReceiveResponseBody)
	{
		// Guild points are reduced locally by the ConsumeGuildPoint of the requested buff instead
		// of being taken from the reply.
		Config.instance.SelectedPlayCharacter.Guild.GuildPoint -= Config.instance.GuildBuffList.Find (delegate(GuildBuff gb) {
			return gb.BuffId == m_nBuffId;
		}).ConsumeGuildPoint;

		// The level and remaining time come from the reply, while the buff id comes from the value
		// saved at send time.
		Config.instance.SelectedPlayCharacter.SetGuildBuff (m_nBuffId, guildOwnBuffReceiveResponseBody.level, guildOwnBuffReceiveResponseBody.remainingTime);
		_view.UpdateGuildOwnBuffReceive ();
	}

	// 길드 귀속 버프 강화 Send
	public void SendGuildOwnBuffLevelUp(int nBuffId)
	{
		ClientCommon.CommandBody.GuildOwnBuffLevelUpCommandBody commandBody = new ClientCommon.CommandBody.GuildOwnBuffLevelUpCommandBody ();
		commandBody.buffId	= nBuffId;
		SendGenericCommand (commandBody, ClientCommon.ClientCommandName.GuildOwnBuffLevelUp, true, false);
	}

	// 길드 귀속 버프 강화 Receive
	public void ResponseGuildOwnBuffLevelUp(ClientCommon.CommandBody.GuildOwnBuffLevelUpResponseBody guildOwnBuffLevelUpResponseBody)
	{
		// Only gold and water are stored here; the new level goes straight to the view.
		Config.instance.SelectedPlayCharacter.Guild.Gold	= guildOwnBuffLevelUpResponseBody.guildUnOwnGold;
        Config.instance.SelectedPlayCharacter.Guild.Water   = guildOwnBuffLevelUpResponseBody.guildWaterOfLife;
		_view.UpdateGuildOwnBuffLevelUp (guildOwnBuffLevelUpResponseBody.level);
	}

	// 길드 상품 목록 Send
	public void SendGuildProductList()
	{
		ClientCommon.CommandBody.GuildProductListCommandBody commandBody = new ClientCommon.CommandBody.GuildProductListCommandBody ();
		SendGenericCommand (commandBody, ClientCommon.ClientCommandName.GuildProductList, true, false);
	}

	// 길드 상품 목록 Receive
	public void ResponseGuildProductList(ClientCommon.CommandBody.GuildProductListResponseBody guildProductListResponseBody)
	{
		// Level, gold and water are stored on the guild; the per-product counts are passed to the
		// view without being kept.
		Config.instance.SelectedPlayCharacter.Guild.Level	= guildProductListResponseBody.level;
        Config.instance.SelectedPlayCharacter.Guild.Gold	= guildProductListResponseBody.guildUnOwnGold;
        Config.instance.SelectedPlayCharacter.Guild.Water   = guildProductListResponseBody.guildWaterOfLife;

        _view.UpdateGuildProductList (guildProductListResponseBody.guildProductCounts);
	}

	// 길드 상품 구매 Send
	public void SendGuildProductBuy(int nProductId)
	{
		ClientCommon.CommandBody.GuildProductBuyCommandBody commandBody = new ClientCommon.CommandBody.GuildProductBuyCommandBody ();
		commandBody.productId	= nProductId;
		SendGenericCommand (commandBody, ClientCommon.ClientCommandName.GuildProductBuy, true, false);
	}

	// 길드 상품 구매 Receive
	public void ResponseGuildProductBuy(ClientCommon.CommandBody.GuildProductBuyResponseBody guildProductBuyResponseBody)
	{
		// Purchased items arrive as changed inventory slots, which are applied before the guild
		// points and daily count are shown.
		UpdateInventorySlots (guildProductBuyResponseBody.changedInventorySlots);
		Config.instance.SelectedPlayCharacter.Guild.GuildPoint = guildProductBuyResponseBody.guildPoint;
		_view.UpdateGuildProductBuy (guildProductBuyResponseBody.dailyBuyProductCount);
	}

	// 길드 상품 구매 실패
	public void GuildProductBuyFail(int nReturnCode)
	{
		// Return codes other than the two handled here produce no reaction.
		switch (nReturnCode) {
		case 101:	// Not Found Guild Member
			GuildException ();
			break;
		case 102:	// Not Found Guild Product
			_view.DisplayToastMessage (Config.instance.Dic["A24_TXT_028"], 0, ToastPosition.Center);
			break;
		}
	}

	// 게임 Notice Event
	public void EventGameNotice(ClientCommon.ServerEventBody.SEBGameNoticeEventBody eventBody)
	{
		// Each notice yields two outputs: a chat entry with colour tags stripped and a system
		// message that keeps the raw text.
		for (int i = 0; i < eventBody.gameNotices.Length; i++) {
			string gameNotice = eventBody.gameNotices [i];
			string message = eventBody.gameNotices[i];

			// 시스템 메시지 >> 채팅창에 보여줄 메시지(칼라포함을 제거하고 셋팅)
			var tagOpen = "\\<color=#\\w+?\\>";
			var collection = System.Text.RegularExpressions.Regex.Matches(gameNotice, tagOpen );
			// The pattern removes opening colour tags such as <color=#ff0000>, where at least one
			// word character must follow the hash.
			message = System.Text.RegularExpressions.Regex.Replace(message, tagOpen, string.Empty );

			var tagClose = "\\<\\/color\\>";
			// Closing tags are removed in a second pass, so "<color=#ff0000>Boss</color> appeared"
			// becomes "Boss appeared".
			message = System.Text.RegularExpressions.Regex.Replace(message, tagClose, string.Empty );

			// ChatItemList is set to an empty array instead of being left null, so code that reads
			// chat items gets no entries.
			Chat newChat= new Chat
			{
				ChatType	= Constants.eChattingType.SYSTEM,
				Message		= RTLService.RTL.Convert(message, RTLService.RTL.NumberFormat.English),
				ChatItemList= new ClientCommon.PacketData.PDChatItem[0]
			};
			
			// RTL.Convert is applied with English number formatting to both the chat copy and the
			// system message.
			EventChat(newChat);
			_view.EventSystemMessage(RTLService.RTL.Convert(gameNotice, RTLService.RTL.NumberFormat.English));
		}
	}

	/// <summary>
	/// Only the first world buff whose heroId equals the character's ParentHeroId is applied; if
	/// none matches, WorldBuff keeps its previous value.
	/// </summary>
	public void EventWorldBuffUpdated(ClientCommon.ServerEventBody.SEBWorldBuffUpdatedEventBody eventBody)
	{
		for (int i = 0; i < eventBody.worldBuffs.Length; i++) {
			if (Config.instance.SelectedPlayCharacter.ParentHeroId == eventBody.worldBuffs [i].heroId) {
				Config.instance.SelectedPlayCharacter.WorldBuff.SetValue (eventBody.worldBuffs [i].rate);
				break;
			}
		}
	}

	/// <summary>
	/// 계정 내 히어로 정보 변경
	/// </summary>
	public void UpdateAccountHero(ClientCommon.PacketData.PDAccountHero accountHero)
	{
		// Level and tradition are captured before the update so the code below can compare old and
		// new values.
		int nLastTotalLevel = Config.instance.SelectedPlayCharacter.TotalLevel;
		int nLastTradition = Config.instance.SelectedPlayCharacter.Tradition;

		Config.instance.SelectedPlayCharacter.MyAccountHero.Update (accountHero);
		// Inventory slot count, warehouse slot count and the HP and MP update times come from the
		// current character rather than the packet; the times are formatted as "yyyy-MM-dd
		// HH:mm:ss" strings for the Update signature.
		Config.instance.SelectedPlayCharacter.Update(accountHero.accountHeroId, accountHero.heroId, accountHero.faceId, accountHero.name, 
														accountHero.level, accountHero.exp, accountHero.achievePoint, accountHero.famePoint,
														accountHero.tradition, accountHero.gold, accountHero.owndGold,
														Config.instance.SelectedPlayCharacter.InventorySlotCount,
														accountHero.hp, accountHero.mp,
														Config.instance.SelectedPlayCharacter.HpUpdateTime.ToString("yyyy-MM-dd HH:mm:ss"), 
														Config.instance.SelectedPlayCharacter.MpUpdateTime.ToString("yyyy-MM-dd HH:mm:ss"), 
														accountHero.strength, accountHero.stamina, accountHero.agility, accountHero.intelligence,
														accountHero.maxHP, accountHero.maxMP, accountHero.hpRecovery, accountHero.mpRecovery,
														accountHero.physicalOffense, accountHero.magicalOffense, accountHero.physicalDefense, accountHero.magicalDefense,
														accountHero.accuracy, accountHero.dodge, accountHero.critical, accountHero.block,
														accountHero.attackSpeed, accountHero.moveSpeed, accountHero.statStrength, accountHero.statStamina,
														accountHero.statAgility, accountHero.statIntelligence, accountHero.statPoint, accountHero.statAutoDistribution,
														accountHero.magicPowder, accountHero.fameId, accountHero.fameTitleKey, accountHero.achieveId,
														accountHero.achieveTitleKey, Config.instance.SelectedPlayCharacter.WarehouseSlotCount, accountHero.starEssense,
														accountHero.ownDia, accountHero.beadPowder, accountHero.pkPoint, accountHero.heart);

		// Menus are re-evaluated only when total level changed while tradition stayed the same.
		if (nLastTotalLevel != Config.instance.SelectedPlayCharacter.TotalLevel && nLastTradition == Config.instance.SelectedPlayCharacter.Tradition) {
			_view.UpdateMenuActivationByLevel ();
		}
		// The old level is passed so UpdateMyInfo can tell whether the level rose.
		UpdateMyInfo (nLastTotalLevel);
	}

	/// <summary>
	/// Refreshes the player's HUD and related views after hero data changes, and may request a
	/// sharing-event reward; nLastTotalLevel is the level before the change.
	/// </summary>
	protected void UpdateMyInfo(int nLastTotalLevel)
	{
		{	// Referrer Dynamic Link Reward
			// Only the first sharing event is considered, and only once the character's total
			// level reaches its TargetLevel.
			if (0 < Config.instance.SharingEventList.Count && Config.instance.SelectedPlayCharacter.TotalLevel >= Config.instance.SharingEventList[0].TargetLevel)
			{
				// Both branches require IsSharingEventRewarded to be false, so the receiver flag
				// does not affect the result.
				if ((false == Config.instance.SelectedPlayCharacter.IsSharingEventReceiver && false == Config.instance.SelectedPlayCharacter.IsSharingEventRewarded) ||
					(true == Config.instance.SelectedPlayCharacter.IsSharingEventReceiver && false == Config.instance.SelectedPlayCharacter.IsSharingEventRewarded))
				{
					// DateTime.Now is local time, and both bounds are inclusive: the request is
					// made when StartTime <= now <= EndTime.
					if (DateTime.Now.CompareTo(Config.instance.SharingEventList[0].StartTime) >= 0) 
					{
						if (DateTime.Now.CompareTo(Config.instance.SharingEventList[0].EndTime) <= 0) 
						{
							FirebaseDynamicLinkReward();
						}
					}
				}
			}
		}

		// Level-up effects need a live InGameController and a strictly higher level; an unchanged
		// or lower level skips them.
		if (null != InGameController.Inst && nLastTotalLevel < Config.instance.SelectedPlayCharacter.TotalLevel) {
			// The new level is reported to Tapjoy only when Config enables it.
			if (Config.instance.UseTapjoy()){
				Tapjoy.SetUserLevel(Config.instance.SelectedPlayCharacter.TotalLevel);
			}
			InGameController.Inst.PlayLevelupEffect (InGameController.Inst.PlayerId);
			_view.UpdateCharacterButton ();
			_view.StartHelpMessage (1);
		}
		// Level, experience, HP, FP, skills and quest views are refreshed on every call, with or
		// without a level-up.
		_view.SetLevel ();
		_view.SetExperience ();

		// Battle power display is skipped while m_bChapterComplete is set.
		if (!m_bChapterComplete) {
			_view.DisplayBattlePower ();
			_view.SetBattlePower ();
		}

		_view.SetHP ();
		_view.SetFP ();

		_view.UpdateHeroSkills ();
		_view.UpdatePlayerHUD ();
		_view.UpdateSkillPopup ();
		_view.OnUpdateMainQuest ();
		_view.UpdateAdvanceQuestButton ();
	}

	/// <summary>
	/// Sends the reward request for the first sharing event, identified by event id, server id and
	/// account hero id, to the URL stored under "authUrl".
	/// </summary>
	private void FirebaseDynamicLinkReward() 
	{   // 보상 확인
		FirebaseDynamicLinkRewardNACommand command = new FirebaseDynamicLinkRewardNACommand();
		command.EventId = Config.instance.SharingEventList[0].EventId;
		command.GameServerId = Config.instance.SelectedServerId;
		command.AccountHeroId = Config.instance.SelectedPlayCharacter.MyAccountHero.AccountHeroId;
		command.AuthUrl = Config.instance.SystemSettingList["authUrl"];
		// The handler is attached before Run so the completion callback is in place when the
		// command finishes.
		command.Finished += FirebaseDynamicLinkRewardNACommand_Finished;
		command.Run();
	}
	
	/// <summary>
	/// Checks the reward request in two stages: the command itself, then the server's response. On
	/// success nothing further happens here.
	/// </summary>
	private void FirebaseDynamicLinkRewardNACommand_Finished(object sender, EventArgs e) 
	{   // 보상 응답
		FirebaseDynamicLinkRewardNACommand command = (FirebaseDynamicLinkRewardNACommand)sender;
		// A failed command logs its trace and shows an alert, and the method returns without
		// reading the response.
		if (!command.isOK) {
			Util.LogError(command.Trace());
			_view.Alert("FirebaseDynamicLinkRewardNACommand Error", "Close", null);
			return;
		}

		// The response is cast to FirebaseDynamicLinkRewardNAResponse; its own isOK reports
		// failures that happened on the server side.
		FirebaseDynamicLinkRewardNAResponse response = (FirebaseDynamicLinkRewardNAResponse)command.response;
		if (!response.isOK) {
			Util.LogError(response.Trace());
			_view.Alert("FirebaseDynamicLinkRewardNAResponse Error", "Close", null);

			return;
		}
	}
	
	/// <summary>
	/// Copies a gear packet into a HeroGear: scalar stats are copied field by field, then socket
	/// and rune lists are filled from the packet arrays.
	/// </summary>
	private HeroGear MakeHeroGear(ClientCommon.PacketData.PDAccountHeroGearEx heroGearEx)
	{
		// AccountHeroGearId is the numeric id as a string, which is how UpdateInventorySlots
		// matches gear; SocketCount is the full socket array length, empty sockets included.
		HeroGear gear = new HeroGear
		{
			AccountHeroGearId           = heroGearEx.id.ToString(),
			GearId			            = heroGearEx.gearId,
			Grade			            = heroGearEx.grade,
			Owned                       = heroGearEx.owned,
			Identified		            = heroGearEx.identified,
			EnchantLevel	            = heroGearEx.enchantLevel,
			ElementalId                 = heroGearEx.elemental,
			ElementalLevel	            = heroGearEx.elementalLevel,
			SocketCount		            = heroGearEx.sockets.Length,
			Strength		            = heroGearEx.strength,
			Agility			            = heroGearEx.agility,
			Stamina			            = heroGearEx.stamina,
			Intelligence	            = heroGearEx.intelligence,
			MaxHp			            = heroGearEx.maxHP,
			MaxMp			            = heroGearEx.maxMP,
			PhysicalOffense             = heroGearEx.physicalOffense,
			MagicalOffense	            = heroGearEx.magicalOffense,
			PhysicalDefense             = heroGearEx.physicalDefense,
			MagicalDefense	            = heroGearEx.magicalDefense,
			Accuracy		            = heroGearEx.accuracy,
			Dodge			            = heroGearEx.dodge,
			Critical		            = heroGearEx.critical,
			Block			            = heroGearEx.block,
			AttackSpeed		            = heroGearEx.attackSpeed,
			MoveSpeed		            = heroGearEx.moveSpeed,
			
			EquipRequirementIgnored	    = heroGearEx.equipRequirementIgnored,
			PhysicalOffenseAmp          = heroGearEx.physicalOffenseAmp,
			MagicalOffenseAmp           = heroGearEx.magicalOffenseAmp,
			PhysicalDefenseAmp          = heroGearEx.physicalDefenseAmp,
			MagicalDefenseAmp           = heroGearEx.magicalDefenseAmp,
			HpAmp                       = heroGearEx.hpAmp,
			
			OptStrength                 = heroGearEx.optStrength,
			OptAgility                  = heroGearEx.optAgility,
			OptIntelligence             = heroGearEx.optIntelligence,
			OptStamina	                = heroGearEx.optStamina,
			OptMaxHp	                = heroGearEx.optMaxHP,
			OptMaxMp	                = heroGearEx.optMaxMP,
			OptPhysicalOffense          = heroGearEx.optPhysicalOffense,
			OptMagicalOffense	        = heroGearEx.optMagicalOffense,
			OptPhysicalDefense          = heroGearEx.optPhysicalDefense,
			OptMagicalDefense	        = heroGearEx.optMagicalDefense,
			OptAccuracy		            = heroGearEx.optAccuracy,
			OptDodge		            = heroGearEx.optDodge,
			OptCritical		            = heroGearEx.optCritical,
			OptBlock		            = heroGearEx.optBlock,
			OptAttackSpeed              = heroGearEx.optAttackSpeed,          
			OptMoveSpeed                = heroGearEx.optMoveSpeed,


			OptPhysicalOffenseAmp       = heroGearEx.optPhysicalOffenseAmp,
			OptMagicalOffenseAmp        = heroGearEx.optMagicalOffenseAmp,
			OptHpAmp                    = heroGearEx.optHPAmp,
			OptMpAmp                    = heroGearEx.optMPAmp,
			OptHpPerSecond              = heroGearEx.optHPPerSecond,
			OptMpPerSecond              = heroGearEx.optMPPerSecond,
			OptHpPerHit                 = heroGearEx.optHPPerHit,
			OptMpPerHit                 = heroGearEx.optMPPerHit,
			OptAddDamage                = heroGearEx.optAdditionalDamage,
			OptDamageReduction          = heroGearEx.optDamageReduction,
			OptDamageReflex             = heroGearEx.optDamageReflection,
			OptAllStat                  = heroGearEx.optAllStat,
			OptPhysicalDefenseAmp       = heroGearEx.optPhysicalDefenseAmp,
			OptMagicalDefenseAmp        = heroGearEx.optMagicalDefenseAmp,

			// 장비 각인 축복
			BlessStrength               = heroGearEx.blessingStrength,
			BlessAgility                = heroGearEx.blessingAgility,
			BlessIntelligence           = heroGearEx.blessingIntelligence,
			BlessStamina                = heroGearEx.blessingStamina,
			BlessCritical               = heroGearEx.blessingCritical,

			//아크마법서, 타락 룬 스킬 숙련도 적용
			SkillDegree					= heroGearEx.skillDegree,

			//칭호 각성 레벨
			AwakeningLevel				= heroGearEx.awakeningLevel,

			UltimateAccuracy 			= heroGearEx.ultAccuracy,
			UltimateAddDamage 			= heroGearEx.ultAddDamage,
			UltimateDamageReduction 	= heroGearEx.ultDamageReduction,
			UltimateDamageReflex 		= heroGearEx.ultDamageReflex,
			UltimateDodge 				= heroGearEx.ultDodge,
			UltimateHpAmp 				= heroGearEx.ultHpAmp,
			UltimateHpPerHit 			= heroGearEx.ultHpPerHit,

			UltimateMaxHp 				= heroGearEx.ultMaxHp,

			UltimatePhysicalOffence 	= heroGearEx.ultPhysicalOffense,
			UltimatePhysicalOffenceAmp	= heroGearEx.ultPhysicalOffenseAmp,

			UltimateMagicalOffence 		= heroGearEx.ultMagicalOffense,
			UltimateMagicalOffenceAmp 	= heroGearEx.ultMagicalOffenseAmp,

			UltimatePhysicalDefense 	= heroGearEx.ultPhysicalDefense,
			UltimatePhysicalDefenseAmp 	= heroGearEx.ultPhysicalDefenseAmp,

			UltimateMagicalDefense 		= heroGearEx.ultMagicalDefense,
			UltimateMagicalDefenseAmp 	= heroGearEx.ultMagicalDefenseAmp,

			GemAccuracy 				= heroGearEx.gemAccuracy,
			GemAddDamage 				= heroGearEx.gemAddDamage,
			GemBlock 					= heroGearEx.gemBlock,
			GemDamageReduction 			= heroGearEx.gemDamageReduction,
			GemDamageReflex 			= heroGearEx.gemDamageReflex,
			GemDodge 					= heroGearEx.gemDodge,
			GemHpPerHit 				= heroGearEx.gemHpPerHit,
			GemMaxHp 					= heroGearEx.gemMaxHp,

			AttrEnchantLevel			= heroGearEx.attrEnchantLevel
		};
		
		// 소켓
		for (int i = 0; i < heroGearEx.sockets.Length; i++)
		{
			// A socket whose itemId is zero or less is treated as empty and not added, so
			// HeroGearSocketList can be shorter than SocketCount.
			ClientCommon.PacketData.PDSocket socket = heroGearEx.sockets[i];
			if (0 < socket.itemId)
			{
				gear.HeroGearSocketList.Add (new HeroGearSocket(socket.no, socket.itemId));
			}
		}

		// 룬
		for (int i = 0; i < heroGearEx.runes.Length; i++)
		{
			
			// Every rune is added with no filtering, each tagged with the gear id as a string.
			gear.HeroGearRuneList.Add (new HeroGearRune(heroGearEx.id.ToString(), heroGearEx.runes[i].id, heroGearEx.runes[i].value));
		}

		return gear;
	}

	/// <summary>
	/// Applies changed inventory slots by slot number: type 0 removes the slot, type 1 places gear,
	/// type 2 places a countable item. gearList supplies newly created gear, and bUsePopup controls
	/// whether use-popup items are collected.
	/// </summary>
	public void UpdateInventorySlots(ClientCommon.PacketData.PDInventorySlot[] changedInventorySlots, List<HeroGear> gearList = null, bool bUsePopup = true)
	{
		HeroGear gear = null;
		// A null array returns before MarbleInventorySlotList is cleared, so the previous contents
		// remain.
		if (changedInventorySlots == null)
			return;

		// MarbleInventorySlotList is rebuilt on each call, while GearInventorySlotList is only
		// appended to here.
		MarbleInventorySlotList.Clear ();

		for (int i = 0; i < changedInventorySlots.Length; i++)
		{
			ClientCommon.PacketData.PDInventorySlot slot = changedInventorySlots[i];
			if (slot.inventoryItemType == 0)
			{
				// RemoveAll drops every slot with that number, which empties the slot.
				Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll(delegate(InventorySlot a) {
					return a.SlotNo == slot.slotNo;
				});
			}
			else if (slot.inventoryItemType == 1)
			{
				// gear is reset for each slot so a value from a previous slot is not reused.
				gear = null;
				InventorySlot inventory = Config.instance.SelectedPlayCharacter.InventoryList.Find(delegate(InventorySlot a) {
					return a.SlotNo == slot.slotNo;
				});
				
				if (inventory != null)
				{
					// The old occupant is removed first, so the list holds at most one entry for
					// this slot number once the new one is added.
					Config.instance.SelectedPlayCharacter.InventoryList.Remove(inventory);
				}

				// Gear found in gearList is new to the inventory and triggers a toast with a count
				// of 1.
				if (null != gearList) {
					gear = gearList.Find (delegate(HeroGear gl) {
						return gl.AccountHeroGearId == slot.eq_accountHeroGearId.ToString ();
					});
				}
				if (null == gear) {
					// Gear not supplied in gearList must already sit in the inventory under
					// another slot (a move). Find returns null when no slot holds that gear id,
					// and reading SlotItem then throws. Slots that do not hold a HeroGear are
					// skipped by the search.
					gear = (HeroGear)Config.instance.SelectedPlayCharacter.InventoryList.Find (delegate(InventorySlot il) {
						return il.SlotItem is HeroGear && ((HeroGear)il.SlotItem).AccountHeroGearId == slot.eq_accountHeroGearId.ToString ();
					}).SlotItem;
				} else {
					_view.DisplayToastMessage (string.Format (Config.instance.Dic ["A07_TXT_121"], gear.ItemName.ToString (), 1), 0, ToastPosition.Center);
				}
				// Gear slots always have a Count of 1.
				inventory	= new InventorySlot
				{
					SlotNo		= slot.slotNo,
					SlotItemType= slot.inventoryItemType,
					SlotItem	= gear,
					Count		= 1
				};

				Config.instance.SelectedPlayCharacter.InventoryList.Add(inventory);

				// Only gear whose required level is at or below the character's total level goes
				// into GearInventorySlotList.
				if (gear.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel) {
					GearInventorySlotList.Add (inventory);
				}
			}
			else if (slot.inventoryItemType == 2)
			{
				InventorySlot inventory = Config.instance.SelectedPlayCharacter.InventoryList.Find(delegate(InventorySlot a) {
					return a.SlotNo == slot.slotNo;
				});
				// The gain shown to the player depends on the previous occupant: same item with
				// count 3 and new count 5 gives 2, a different item or an empty slot gives the
				// full new count, 5.
				int nAdditionalCount = -1;
				if (inventory != null) {
					int itemId = inventory.SlotItemId;
					Config.instance.SelectedPlayCharacter.InventoryList.Remove (inventory);
					// itemId is read before Remove, so the comparison uses the old occupant.
					if (itemId == slot.cm_itemId) {
						nAdditionalCount = slot.cm_count - inventory.Count;
					} else {
						nAdditionalCount = slot.cm_count;
					}
				} else {
					nAdditionalCount = slot.cm_count;
				}

				// A new HeroItem is created for each change, holding only the item id and owned
				// flag from the packet.
				inventory	= new InventorySlot
				{
					SlotNo		= slot.slotNo,
					SlotItemType= slot.inventoryItemType,
					SlotItem	= new HeroItem
					{
						ItemId	= slot.cm_itemId,
						Owned	= slot.cm_owned
					},
					Count		= slot.cm_count,
				};

				Config.instance.SelectedPlayCharacter.InventoryList.Add(inventory);
				// A toast appears only for a positive gain; a lower or equal count shows nothing.
				if (0 < nAdditionalCount) {
					// The item name is looked up in Config.instance.ItemList by item id and
					// formatted into the text under key A07_TXT_121 together with the gain.
					Debug.Log (string.Format (Config.instance.Dic ["A07_TXT_121"], Config.instance.ItemList.Find (delegate(Item a) {
						return a.ItemId == slot.cm_itemId;
					}).Name.ToString (), nAdditionalCount));

					_view.DisplayToastMessage (string.Format(Config.instance.Dic["A07_TXT_121"], Config.instance.ItemList.Find(delegate(Item a)
						{ return a.ItemId == slot.cm_itemId; }).Name.ToString(), nAdditionalCount), 0, ToastPosition.Center);
				}
				HeroItem heroItem = inventory.SlotItem as HeroItem;

				// With bUsePopup true, items whose type IsItemUsePopup accepts are collected into
				// MarbleInventorySlotList.
				if (bUsePopup && IsItemUsePopup (heroItem.Item.ItemType)) {
					MarbleInventorySlotList.Add (inventory);
				}
				
				// Two specific item ids also refresh the character button.
				if (27001 == heroItem.ItemId ||
				    27002 == heroItem.ItemId) 
				{
					_view.UpdateCharacterButton();
				}
			}
			
			// The view slot is refreshed for every changed slot, including item types other than
			// 0, 1 and 2, which make no change to the list.
			_view.UpdateInventorySlot(slot.slotNo);
		}
	}

	/// <summary>
	/// Only type 1 sends a request; types 2 and 3 and any other value do nothing.
	/// </summary>
	public void AutoEnterPartyDungeon(int nType)
	{
		switch (nType) {
		case 1:	// 저주받은 부두
			{
				// The character's current BattlePower is sent with the create request.
				SendCursedDockCreate(true, Config.instance.SelectedPlayCharacter.BattlePower);
			}
			break;
		case 2:	// 앵그라소굴
            break;
		case 3:	// 얼음 요새
            break;
		}
	}

	// 토스트 메시지
	public void DisplayToastMessage(string sMessage)
	{
		// Uses centre position with 0 as the second argument, the same values as the other toasts
		// in this class.
		_view.DisplayToastMessage (sMessage, 0, ToastPosition.Center);
	}

	/// <summary>
	/// Every command goes through here: the command name is recorded in
	/// Config.instance.ListSendedCommands as a short before sending.
	/// </summary>
	public void SendGenericCommand(ClientCommon.Body body, ClientCommon.ClientCommandName Name, bool bReliable = true, bool bEncrypt = false)
	{
		Config.instance.ListSendedCommands.Add((short)Name);
		OperationRequest request = new OperationRequest(); 
		request.OperationCode = (byte)ClientCommon.OperationCode.GenericCommand;
		// The request carries three parameters: an AccountId of 0L, the command name as the
		// sub-code, and the body serialized by Body.SerializeRaw.
		request.Parameters = new Dictionary<byte, object>() { {(byte)ClientCommon.ParameterCode.AccountId, 0L}, {(byte)ClientCommon.ParameterCode.OperationSubCode, (short)Name}, {(byte)ClientCommon.ParameterCode.Body, ClientCommon.Body.SerializeRaw(body) } };
		// Sent on channel 0; bReliable and bEncrypt are passed through, and every caller in this
		// class uses reliable and unencrypted.
		PhotonEngine.Instance.SendOp (request, bReliable, 0, bEncrypt);
	}
}
