/*
 * Runs the client side of item-use, mount, system-message and party flows for GameUIController.
 * Each Send method builds a command body and passes it to SendGenericCommand, and its matching
 * Response method applies the server's reply to Config.instance.SelectedPlayCharacter and then
 * refreshes _view. Some sends keep their arguments in fields (m_nSlotNo, m_nCnt,
 * partyAutoAcceptApply, partyDistributeType, m_lPartyInstanceId) so the later response can read
 * them. Event methods apply server-pushed changes to the party members, leader, settings and
 * invitations. They keep MyParty, map markers and PvP enemy flags in step. MyParty is null outside
 * a party, and handlers that read it without a check rely on the character already being in one.
 */
using UnityEngine;
using System;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using ClientCommon;

public partial class GameUIController {

	/// <summary>
	/// The slot and count go into fields that every item-use send shares. The Response handler
	/// reads m_nSlotNo, and for some kinds m_nCnt, when the reply arrives, so another item-use send
	/// before that reply replaces the values it will use.
	/// </summary>
	public void SendUseFPPotion(int nSlotNo, int nCnt)
	{
		m_nCnt = nCnt;
		m_nSlotNo = nSlotNo;
		UseFPPotionCommandBody body = new UseFPPotionCommandBody();
		body.slotNo = nSlotNo;
		body.count = nCnt;
		SendGenericCommand(body, ClientCommandName.UseFPPotion, true);
	}
	
	public void ResponseUseFPPotion(UseFPPotionResponseBody response)
	{		
			
		// The gain is the server's FP minus the local FP, so it must be taken before the next line
		// overwrites the local value. For example, local 40 and server 55 gives a toast showing
		// 15.
		int addedFP = response.fp - Config.instance.SelectedPlayCharacter.Fp;
		Config.instance.SelectedPlayCharacter.Fp = response.fp;
		Config.instance.SelectedPlayCharacter.MyAccountHero.UpdateHeroFP(response.fp);			
		// Once FP is at or above MaxFp, the auto-recovery countdown is set to zero.
		if(Config.instance.SelectedPlayCharacter.Fp >= Config.instance.SelectedPlayCharacter.MaxFp)
		{
			Config.instance.SelectedPlayCharacter.FpAutoRecoveryRemainintTime = 0;
		}
		UpdateInventory ();
		
		// The dictionary entry is a format string that receives the FP gain as its only argument.
		_view.DisplayToastMessage(string.Format(Config.instance.Dic["A03_TXT_420"], addedFP), 0);
		_view.UpdateUseFPPotion(m_nSlotNo);
	}
	
	/// <summary>
	/// Follows the same pattern as SendUseFPPotion, using the same shared slot and count fields.
	/// </summary>
	public void SendUseStarEssensePocket(int nSlotNo, int nCnt)
	{
		m_nCnt = nCnt;
		m_nSlotNo = nSlotNo;
		UseStarEssensePocketCommandBody body = new UseStarEssensePocketCommandBody();
		body.slotNo = nSlotNo;
		body.count = nCnt;
		SendGenericCommand(body, ClientCommandName.UseStarEssensePocket, true);
	}
	
	public void ResponseUseStarEssensePocket(UseStarEssensePocketResponseBody response)
	{		
			
		// The difference is taken as a long before the overwrite. For example, 1000 locally and
		// 1250 from the server reports 250.
		long changedValue = response.starEssense - Config.instance.SelectedPlayCharacter.StarEssense;
		Config.instance.SelectedPlayCharacter.StarEssense = response.starEssense;
		UpdateInventory ();
		
		_view.UpdateUseStarEssensePocket(m_nSlotNo);
		_view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_113"], changedValue), 0);
	}
	
	public void SendUseHighRankAchieveSeal(int nSlotNo, int nCnt)
	{
		m_nCnt = nCnt;
		m_nSlotNo = nSlotNo;
		UseHighRankAchieveSealCommandBody body = new UseHighRankAchieveSealCommandBody();
		body.slotNo = nSlotNo;
		body.count = nCnt;
		SendGenericCommand(body, ClientCommandName.UseHighRankAchieveSeal, true);
	}
	
	public void ResponseUseHighRankAchieveSeal(UseHighRankAchieveSealResponseBody response)
	{		
			
		// AchievePoint delta is taken before the overwrite, and it can be zero or negative if the
		// server value is not higher.
		int changedValue = response.achievePoint - Config.instance.SelectedPlayCharacter.AchievePoint;
		Config.instance.SelectedPlayCharacter.AchievePoint = response.achievePoint;
		UpdateInventory ();
		
		_view.UpdateUseHighRankAchieveSeal(m_nSlotNo);
		_view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_071"], changedValue), 0);
		// After achieve points change, the view is asked to check for achievements that can now be
		// acquired.
		_view.NoticeAcquirableAchieve();
	}
	
	public void SendUseHighRankFameSeal(int nSlotNo, int nCnt)
	{
		m_nCnt = nCnt;
		m_nSlotNo = nSlotNo;
		UseHighRankFameSealCommandBody body = new UseHighRankFameSealCommandBody();
		body.slotNo = nSlotNo;
		body.count = nCnt;
		SendGenericCommand(body, ClientCommandName.UseHighRankFameSeal, true);
	}
	
	public void ResponseUseHighRankFameSeal(UseHighRankFameSealResponseBody response)
	{		
			
		// FamePoint delta is taken before the overwrite, the same way as the other counters in
		// this file.
		int changedValue = response.famePoint - Config.instance.SelectedPlayCharacter.FamePoint;
		Config.instance.SelectedPlayCharacter.FamePoint = response.famePoint;
		UpdateInventory ();
		
		_view.UpdateUseHighRankFameSeal(m_nSlotNo);
		_view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_072"], changedValue), 0);
		// After fame points change, the training notice is refreshed.
		_view.UpdateTrainingNotice();
	}
	
	public void SendUseBeadPocket(int nSlotNo, int nCnt)
	{
		m_nCnt = nCnt;
		m_nSlotNo = nSlotNo;
		UseBeadPocketCommandBody body = new UseBeadPocketCommandBody();
		body.slotNo = nSlotNo;
		body.count = nCnt;
		SendGenericCommand(body, ClientCommandName.UseBeadPocket, true);
	}
	
	public void ResponseUseBeadPocket(UseBeadPocketResponseBody response)
	{		
			
		// BeadPowder delta is computed as a long before the local value is replaced.
		long changedValue = response.beadPowder - Config.instance.SelectedPlayCharacter.BeadPowder;
		Config.instance.SelectedPlayCharacter.BeadPowder = response.beadPowder;
		UpdateInventory ();
		
		// Passes response.date, the type constant 38 and m_nCnt from the most recent item-use
		// send. The returned count becomes the second format argument of the toast.
		int remainCount = Config.instance.AddItemTypeUseCount(response.date, 38, m_nCnt);
		
		_view.UpdateUseBeadPocket(m_nSlotNo);
		_view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_124"], changedValue, remainCount), 0);
	}
	
	public void SendUseAtonePotion(int nSlotNo, int nCnt)
	{
		m_nCnt = nCnt;
		m_nSlotNo = nSlotNo;
		UseAtonePotionCommandBody body = new UseAtonePotionCommandBody();
		body.slotNo = nSlotNo;
		body.count = nCnt;
		SendGenericCommand(body, ClientCommandName.UseAtonePotion, true);
	}
	
	public void ResponseUseAtonePotion(UseAtonePotionResponseBody response)
	{		
			
		int changedValue = response.pkPoint - Config.instance.SelectedPlayCharacter.PkPoint;
		Config.instance.SelectedPlayCharacter.PkPoint = response.pkPoint;
		UpdateInventory ();
		
		// Same as the bead pocket path, but with type constant 39. The returned count fills the
		// toast's second placeholder.
		int remainCount = Config.instance.AddItemTypeUseCount(response.date, 39, m_nCnt);
		
		_view.UpdateUseAtonePotion(m_nSlotNo);
		_view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_125"], changedValue, remainCount), 0);
	}
	
	/// <summary>
	/// Sends an empty command body. ResponseEnchantMount gets the changed inventory slots and the
	/// new mount values from the server.
	/// </summary>
	public void SendEnchantMount()
	{
		EnchantMountCommandBody body = new EnchantMountCommandBody();
		SendGenericCommand(body, ClientCommandName.EnchantMount, true);
	}
	
	public void SendEvolveMount()
	{
		EvolveMountCommandBody body = new EvolveMountCommandBody();
		SendGenericCommand(body, ClientCommandName.EvolveMount, true);
	}
	
	public void ResponseEnchantMount(EnchantMountResponseBody response)
	{
		// Changed inventory slots are applied before the mount values.
		UpdateInventorySlots(response.changedInventorySlots, null, true);

		// Level-up is detected by comparing the stored level with the response before overwriting
		// it. A reply that only adds exp at the same level reports false.
		bool isLevelUp = Config.instance.SelectedPlayCharacter.MountLevel != response.level;
		Config.instance.SelectedPlayCharacter.MountLevel = response.level;
		Config.instance.SelectedPlayCharacter.MountLevelExp = response.levelExp;
				
		_view.UpdateEnchantMount(isLevelUp, response.isJackpot);
	}
	
	public void ResponseEvolveMount(EvolveMountResponseBody response)
	{
		UpdateInventorySlots(response.changedInventorySlots, null, true);

		// Tier-up is detected by a change of tier id. Level and level exp are also overwritten
		// from the response.
		bool isTierup = Config.instance.SelectedPlayCharacter.MountTierId != response.tier;
		Config.instance.SelectedPlayCharacter.MountTierId = response.tier;
		Config.instance.SelectedPlayCharacter.MountTierExp = response.tierExp;
		Config.instance.SelectedPlayCharacter.MountLevel = response.level;
		Config.instance.SelectedPlayCharacter.MountLevelExp = response.levelExp;
				
		_view.UpdateEvolveMount(isTierup, response.isJackpot);
	}	
	
	public void EventSystemMessage(SEBSystemMessageEventBody eventBody)
	{
		// A message whose id is not found in SystemMessageList is dropped without showing
		// anything.
		SystemMessage systemMessage = Config.instance.SystemMessageList.Find(a=>a.MessageId == eventBody.systemMessageId);
		if(systemMessage == null)
		{
			return;
		}
		
		// The array is sized to the value count. Type 1 values go through RTLService with numbers
		// kept, and type 2 values are dictionary keys. Any other type leaves a null entry, which
		// string.Format renders as empty.
		string[] formatArgs = new string[eventBody.systemMessageValues.Length];
		
		for(int i = 0 ; i < eventBody.systemMessageValues.Length ; i++ )
		{
			if(eventBody.systemMessageValues[i].type == 1)
			{
				formatArgs[i] = RTLService.RTL.Convert(eventBody.systemMessageValues[i].value, RTLService.RTL.NumberFormat.Keep, false);
			}
			else if(eventBody.systemMessageValues[i].type == 2)
			{
				formatArgs[i] = Config.instance.Dic[eventBody.systemMessageValues[i].value];
			}
		}
		
		// The string[] is passed as the format argument array. Description placeholders beyond its
		// length cause string.Format to throw a FormatException.
		string result = string.Format(systemMessage.Description, formatArgs);

		Chat chat = new Chat();
		// Chat type 6 is used for system messages in both EventSystemMessage overloads.
		chat.ChatType = 6;
		chat.SenderAccountHeroId = eventBody.accountHeroId;
		chat.Message = result;
		// An item is attached only when present and not of type 3. Otherwise an empty array is
		// set, so ChatItemList is never left null here.
		if(eventBody.chatItem != null && eventBody.chatItem.type != 3)
		{	
			chat.ChatItemList = new ClientCommon.PacketData.PDChatItem[1];
			chat.ChatItemList[0] = eventBody.chatItem;		
			
			// For a blessed type 1 item, the message is rebuilt. It keeps the text up to and
			// including the first "[", then adds the A03_TXT_049 entry and a space, then continues
			// from the first occurrence of the card name. The card name is the dictionary text of
			// the first type 2 value. If there is no "[", IndexOf returns -1, so the kept prefix
			// is empty.
			if(eventBody.chatItem.type == 1 &&
				eventBody.chatItem.isBlessed == true)
			{
				string cardName = string.Empty;
				for(int i = 0 ; i < eventBody.systemMessageValues.Length ; i++ )
				{
					if(eventBody.systemMessageValues[i].type == 2)
					{
						cardName = Config.instance.Dic[eventBody.systemMessageValues[i].value];
						break;
					}
				}
				chat.Message = string.Format("{0}{1} {2}", 
					chat.Message.Substring(0,chat.Message.IndexOf("[") + 1), 
					Config.instance.Dic["A03_TXT_049"], 
					chat.Message.Substring(chat.Message.IndexOf(cardName)));
					
				// result is updated so the view popup shows the same rewritten text as the chat
				// entry.
				result = chat.Message;
			}
		}
		else
		{
			chat.ChatItemList = new ClientCommon.PacketData.PDChatItem[0];
		}
		// The chat entry goes to EventChat before the view displays the message.
		EventChat(chat);
	
		_view.EventSystemMessage(result);
	}
	
	/// <summary>
	/// This overload is for messages built on the client: it uses one format argument and sets no
	/// sender id and no items.
	/// </summary>
	public void EventSystemMessage(string sDescription, string sArgs)
	{
		string result = string.Format(sDescription, sArgs);
		
		Chat chat = new Chat();
		chat.ChatType = 6;
		chat.Message = result;
		chat.ChatItemList = new ClientCommon.PacketData.PDChatItem[0];
		EventChat(chat);
	
		_view.EventSystemMessage(result);
	}
	
	public void SendPartyCreate()
	{
		PartyCreateCommandBody body = new PartyCreateCommandBody();
		SendGenericCommand(body, ClientCommandName.PartyCreate, true);
	}
	
	public void ResponsePartyCreate(PartyCreateResponseBody partyCreateResponseBody)
	{
		// Creates the party locally. It uses the server's instance id, sets the leader to
		// CharacterAccountId, and adds one member built from the local character's fields.
		Config.instance.SelectedPlayCharacter.MyParty = new Party(partyCreateResponseBody.instanceId);
		Config.instance.SelectedPlayCharacter.MyParty.AutoAccept = partyCreateResponseBody.autoAccept;
		Config.instance.SelectedPlayCharacter.MyParty.DistributeType = partyCreateResponseBody.distributionType;
		Config.instance.SelectedPlayCharacter.MyParty.LeaderId = Config.instance.SelectedPlayCharacter.CharacterAccountId;
		PartyMember member = new PartyMember();
		member.AccountHeroId = Config.instance.SelectedPlayCharacter.MyAccountHero.AccountHeroId;
		member.BattlePower = Config.instance.SelectedPlayCharacter.BattlePower;
		member.CharacterId = Config.instance.SelectedPlayCharacter.CharacterId;
		member.FaceId = Config.instance.SelectedPlayCharacter.FaceId;
		member.IsSamePlace = true;
		member.Level = Config.instance.SelectedPlayCharacter.Level;
		member.LocationId = Config.instance.SelectedPlayCharacter.LocationId;
		member.Name = Config.instance.SelectedPlayCharacter.Name;
		// The position comes from the player object's transform, so FindPlayer must return an
		// object at this point.
		member.position = InGameController.Inst.FindPlayer().transform.position;
		member.Tradition = Config.instance.SelectedPlayCharacter.Tradition;
		Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList.Add(member);
		// PartyLocation records where the party was joined. EventPartyMemberBanished compares it
		// with the current location to choose its toast.
		Config.instance.SelectedPlayCharacter.PartyLocation = InGameController.Inst.Location;
		_view.DisplayToastMessage(Config.instance.Dic["A17_TXT_076"], 0);
		_view.UpdatePartyCreate();
	}
	
	public void SendPartyExit()
	{
		PartyExitCommandBody body = new PartyExitCommandBody();
		SendGenericCommand(body, ClientCommandName.PartyExit, true);
	}
	
	public void ResponsePartyExit()
	{
		// In PvP mode 3, each member that is not in the guild list is marked as a PvP enemy again.
		// If the guild list is null, every member is marked. This reverses the
		// ChangePvpEnemy(false) calls made when members join.
		if(Config.instance.SelectedPlayCharacter.PvpModeId == 3)
		{
			//길드원이 아닌인원은 적으로 
			for(int i = 0 ; i < Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList.Count ; i++ )
			{
				int accountid = Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList[i].AccountHeroId;
				if(Config.instance.SelectedPlayCharacter.Guild.GuildMemberList == null || 
					Config.instance.SelectedPlayCharacter.Guild.GuildMemberList.Find(a=>a.AccountHeroId == accountid) == null)
				{
					InGameController.Inst.ChangePvpEnemy(accountid, true);
				}
			}
		}
		_view.AllRemovePartyMemberOnMap();
		// The toast text depends on whether the local hero was the leader.
		if (Config.instance.SelectedPlayCharacter.MyParty.LeaderId == 
		    Config.instance.SelectedPlayCharacter.MyAccountHero.AccountHeroId)
		{
			_view.DisplayToastMessage(Config.instance.Dic["A17_TXT_071"], 0);
		}
		else
		{
			_view.DisplayToastMessage(Config.instance.Dic["A17_TXT_073"], 0);
		}
		// MyParty is cleared before UpdatePartyExit runs, so the view sees no party. PartyLocation
		// is reset afterwards.
		Config.instance.SelectedPlayCharacter.MyParty = null;					
		_view.UpdatePartyExit();
		Config.instance.SelectedPlayCharacter.PartyLocation = PlayerLocation.None;
	}
	
	public void SendMyParty()
	{
		PartyMyPartyCommandBody body = new PartyMyPartyCommandBody();
		SendGenericCommand(body, ClientCommandName.PartyMyParty, true);
	}
	
	public void ResponseMyParty(PartyMyPartyResponseBody myPartyResponseBody)
	{
		// Requires MyParty to exist. Settings and leader are replaced, and the member list is
		// cleared and rebuilt in the order the server sent.
		Config.instance.SelectedPlayCharacter.MyParty.AutoAccept = myPartyResponseBody.autoAccept;
		Config.instance.SelectedPlayCharacter.MyParty.DistributeType = myPartyResponseBody.distributionType;
		Config.instance.SelectedPlayCharacter.MyParty.LeaderId = myPartyResponseBody.masterId;
		PartyMember[] members = new PartyMember[myPartyResponseBody.members.Length];
		Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList.Clear();
		for ( int i = 0; i < members.Length; i++)
		{
			PartyMember member = new PartyMember(myPartyResponseBody.members[i]);
			members[i] = member;
			Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList.Add(member);
		}
		_view.UpdateMyParty();
	}
	
	public void SendPartySettingsChange(bool bAutoAccept, int nDistributeType)
	{
		PartySettingsChangeCommandBody body = new PartySettingsChangeCommandBody();
		body.autoAccept = bAutoAccept;
		body.distributionType = nDistributeType;
		
		// The requested settings are kept as pending values. ResponsePartySettingsChange applies
		// these fields rather than reading its response body, so the local party changes only
		// after the server acknowledges.
		partyAutoAcceptApply = bAutoAccept;
		partyDistributeType = nDistributeType;
		Debug.Log((bAutoAccept + " :: " + nDistributeType));
		
		SendGenericCommand(body, ClientCommandName.PartySettingsChange, true);
	}
	public void ResponsePartySettingsChange(PartySettingsChangeResponseBody partySettingsChangeResponseBody)
	{
		Config.instance.SelectedPlayCharacter.MyParty.AutoAccept = partyAutoAcceptApply;
		Config.instance.SelectedPlayCharacter.MyParty.DistributeType = partyDistributeType;
		_view.UpdatePartySettingsChange();
	}

	public void SendPartyBanish(int nMemberId)
	{
		PartyBanishCommandBody body = new PartyBanishCommandBody();
		body.targetMemberId = nMemberId;
		SendGenericCommand(body, ClientCommandName.PartyBanish, true);
	}
	/// <summary>
	/// The banish and change-master responses change no party state here. They only refresh the
	/// view.
	/// </summary>
	public void ResponsePartyBanish()
	{
		_view.UpdatePartyBanish();
	}

	public void SendPartyChangeMaster(int nMemberId)
	{
		PartyChangeMasterCommandBody body = new PartyChangeMasterCommandBody();
		body.targetMemberId = nMemberId;
		SendGenericCommand(body, ClientCommandName.PartyChangeMaster, true);
	}
	public void ResponsePartyChangeMaster()
	{
		_view.UpdatePartyChangeMaster();
	}

	public void SendPartyApply(long lInstanceId)
	{
		PartyApplyCommandBody body = new PartyApplyCommandBody();
		body.instanceId = lInstanceId;
		SendGenericCommand(body, ClientCommandName.PartyApply, true);
	}
	
	public void ResponsePartyApply(PartyApplyResponseBody partyApplyResponseBody)
	{
		// On acceptance, this builds the party, adds members, places map markers, clears PvP enemy
		// flags in mode 3 and records PartyLocation. On rejection, it only shows a toast.
		if(partyApplyResponseBody.accepted == true)
		{
			Config.instance.SelectedPlayCharacter.MyParty = new Party(partyApplyResponseBody.instanceId);
			Config.instance.SelectedPlayCharacter.MyParty.LeaderId = partyApplyResponseBody.masterId;
			Config.instance.SelectedPlayCharacter.MyParty.AutoAccept = partyApplyResponseBody.autoAccept;
			Config.instance.SelectedPlayCharacter.MyParty.DistributeType = partyApplyResponseBody.distributionType;
			for ( int i = 0; i < partyApplyResponseBody.members.Length; i++)
			{
				PartyMember member = new PartyMember(partyApplyResponseBody.members[i]);
				Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList.Add(member);
				// Markers are created only for members in the same place. The local character is
				// excluded by comparing against CharacterAccountId.
				if (member.IsSamePlace == true && member.AccountHeroId != Config.instance.SelectedPlayCharacter.CharacterAccountId)
				{
					_view.CreatePartyMemberOnMap(member.AccountHeroId, member.position);					
				}
			}
			if(Config.instance.SelectedPlayCharacter.PvpModeId == 3)
			{
				for(int i = 0 ; i < Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList.Count ; i++)
				{
					int nAccountId = Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList[i].AccountHeroId;
					// In PvP mode 3, every listed member is unmarked as an enemy, including the
					// local hero's own entry.
					InGameController.Inst.ChangePvpEnemy(nAccountId, false);
				}
			}
			_view.UpdatePartyApply(partyApplyResponseBody.accepted);
			_view.DisplayToastMessage(Config.instance.Dic["A17_TXT_075"], 0);
			Config.instance.SelectedPlayCharacter.PartyLocation = InGameController.Inst.Location;
		}
		else
		{
			_view.DisplayToastMessage(Config.instance.Dic["A17_TXT_042"], 0);
		}
	}
	
	public void SendPartyAccept(long lAppId)
	{
		PartyAcceptCommandBody body = new PartyAcceptCommandBody();
		body.appId = lAppId;
		SendGenericCommand(body, ClientCommandName.PartyAccept, true);
	}
	
	public void ResponsePartyAccept()
	{
		_view.UpdatePartyAccept();
	}
	
	public void SendPartyReject(long lAppId)
	{
		PartyRejectCommandBody body = new PartyRejectCommandBody();
		body.appId = lAppId;
		SendGenericCommand(body, ClientCommandName.PartyReject, true);
	}
	
	public void ResponsePartyReject()
	{
		_view.UpdatePartyReject();
	}
	
	public void SendPartyInvite(int nAccountHeroId)
	{
		PartyInviteCommandBody body = new PartyInviteCommandBody();
		body.accountHeroId = nAccountHeroId;
		SendGenericCommand(body, ClientCommandName.PartyInvite, true);
	}
	public void ResponsePartyInvite(PartyInviteResponseBody partyInviteResponseBody)
	{
		// Inviting while not in a party creates one locally with the local character as its only
		// member, as ResponsePartyCreate does. An existing party keeps its members.
		if (Config.instance.SelectedPlayCharacter.MyParty == null)
		{
			Config.instance.SelectedPlayCharacter.MyParty = new Party(partyInviteResponseBody.partyInstanceId);
			Config.instance.SelectedPlayCharacter.MyParty.LeaderId = Config.instance.SelectedPlayCharacter.CharacterAccountId;
			PartyMember member = new PartyMember();
			member.AccountHeroId = Config.instance.SelectedPlayCharacter.MyAccountHero.AccountHeroId;
			member.BattlePower = Config.instance.SelectedPlayCharacter.BattlePower;
			member.CharacterId = Config.instance.SelectedPlayCharacter.CharacterId;
			member.FaceId = Config.instance.SelectedPlayCharacter.FaceId;
			member.IsSamePlace = true;
			member.Level = Config.instance.SelectedPlayCharacter.Level;
			member.LocationId= Config.instance.SelectedPlayCharacter.LocationId;
			member.Name = Config.instance.SelectedPlayCharacter.Name;
			member.position = InGameController.Inst.FindPlayer().transform.position;
			member.Tradition = Config.instance.SelectedPlayCharacter.Tradition;
			Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList.Clear();
			Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList.Add(member);
		}				
	    // Auto-accept and distribution settings are overwritten from the response whether or not
	    // the party was just created.
	    Config.instance.SelectedPlayCharacter.MyParty.AutoAccept = partyInviteResponseBody.autoAccept;
    	Config.instance.SelectedPlayCharacter.MyParty.DistributeType = partyInviteResponseBody.distributionType;
		_view.UpdatePartyInvite();
	}
	
	public void SendPartyInvitationAccept(long lPartyInstanceId)
	{
		PartyInvitationAcceptCommandBody body = new PartyInvitationAcceptCommandBody();
		body.partyInstanceId = lPartyInstanceId;
		// The instance id is remembered because ResponsePartyInvitationAccept builds the Party
		// from this field, not from its response body.
		m_lPartyInstanceId = lPartyInstanceId;
		SendGenericCommand(body, ClientCommandName.PartyInvitationAccept, true);
	}
	public void ResponsePartyInvitationAccept(PartyInvitationAcceptResponseBody partyInvitationAcceptResponseBody)
	{
		// Replaces any current MyParty. Members are added, and markers are placed using the same
		// same-place and not-self test as ResponsePartyApply.
		Config.instance.SelectedPlayCharacter.MyParty = new Party(m_lPartyInstanceId);
		Config.instance.SelectedPlayCharacter.MyParty.LeaderId = partyInvitationAcceptResponseBody.masterId;
		Config.instance.SelectedPlayCharacter.MyParty.AutoAccept = partyInvitationAcceptResponseBody.autoAccept;
		Config.instance.SelectedPlayCharacter.MyParty.DistributeType = partyInvitationAcceptResponseBody.distributionType;
		for ( int i = 0; i < partyInvitationAcceptResponseBody.members.Length; i++)
		{
			PartyMember member = new PartyMember(partyInvitationAcceptResponseBody.members[i]);
			Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList.Add(member);
			if (member.IsSamePlace == true && member.AccountHeroId != Config.instance.SelectedPlayCharacter.CharacterAccountId)
			{
				_view.CreatePartyMemberOnMap(member.AccountHeroId, member.position);					
			}
		}
		_view.UpdatePartyInvitationAccept();
	}

	public void SendPartyInvitationReject(long lPartyInstanceId)
	{
		PartyInvitationRejectCommandBody body = new PartyInvitationRejectCommandBody();
		body.partyInstanceId = lPartyInstanceId;
		SendGenericCommand(body, ClientCommandName.PartyInvitationReject, true);
	}
	public void ResponsePartyInvitationReject()
	{
		_view.UpdatePartyInvitationReject();
	}
	public void PartyInvitationRejectEvent(SEBPartyInvitationRejectEventBody body)
	{
		// A null body refreshes the view the same way as the reject response. Otherwise a toast
		// names the hero who rejected the invitation.
		if(body == null)
		{
			_view.UpdatePartyInvitationReject();
		}
		else
		{			
			_view.DisplayToastMessage(string.Format(Config.instance.Dic["A17_TXT_080"], body.accountHeroName), 0);
		}
	}

	public void SendPartyApplicationList()
	{
		PartyApplicationListCommandBody body = new PartyApplicationListCommandBody();
		SendGenericCommand(body, ClientCommandName.PartyApplicationList, true);
	}
	public void ResponsePartyApplicationList(PartyApplicationListResponseBody partyApplicationListResponseBody)
	{
		// The application list is handed directly to the view without being stored.
		_view.UpdatePartyApplicationList(partyApplicationListResponseBody.apps);
	}

	public void SendPartySurroundingPartyList()
	{
		PartySurroundingPartyListCommandBody body = new PartySurroundingPartyListCommandBody();
		SendGenericCommand(body, ClientCommandName.PartySurroundingPartyList, true);
	}
	public void ResponsePartySurroundingPartyList(PartySurroundingPartyListResponseBody partySurroundingPartyListResponseBody)
	{
		// Nearby parties are passed straight to the view and are not kept on the controller.
		_view.UpdatePartySurroundingPartyList(partySurroundingPartyListResponseBody.partyInsts);
	}

	public void SendPartySurroundingUserList()
	{
		PartySurroundingUserListCommandBody body = new PartySurroundingUserListCommandBody();
		SendGenericCommand(body, ClientCommandName.PartySurroundingUserList, true);
	}
	public void ResponsePartySurroundingUserList(PartySurroundingUserListResponseBody partySurroundingUserListResponseBody)
	{
		// Nearby users are passed straight to the view and are not kept on the controller.
		_view.UpdatePartySurroundingUserList(partySurroundingUserListResponseBody.users);
	}
	
	//이벤트
	public void EventPartyMemberEnter(SEBPartyMemberEnterEventBody partyMemberEnterEventBody)
	{
		// The marker is created before the member is added to the list. Mode 3 clears the enemy
		// flag for the new member, and the nearby user list is requested again at the end.
		PartyMember member= new PartyMember(partyMemberEnterEventBody.member);
		_view.CreatePartyMemberOnMap(member.AccountHeroId, member.position);					
		Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList.Add(member);
		if(Config.instance.SelectedPlayCharacter.PvpModeId == 3)
		{
			InGameController.Inst.ChangePvpEnemy(member.AccountHeroId, false);
		}
		_view.DisplayToastMessage(string.Format(Config.instance.Dic["A17_TXT_079"], partyMemberEnterEventBody.member.name), 0);
		_view.EventPartyMemberEnter();
		SendPartySurroundingUserList();
	}	
	
	public void EventPartyMemberExit(SEBPartyMemberExitEventBody partyMemberExitEventBody)
	{
		// The marker is removed and the member is dropped by id. In mode 3, the member is flagged
		// as an enemy again unless found in the guild list.
		_view.RemovePartyMemberOnMap(partyMemberExitEventBody.memberId);
		Config.instance.SelectedPlayCharacter.MyParty.RemovePartyMember(partyMemberExitEventBody.memberId);
		
		if(Config.instance.SelectedPlayCharacter.PvpModeId == 3)
		{
			if(Config.instance.SelectedPlayCharacter.Guild.GuildMemberList == null || 
				Config.instance.SelectedPlayCharacter.Guild.GuildMemberList.Find(a=>a.AccountHeroId == partyMemberExitEventBody.memberId) == null)
			{
				InGameController.Inst.ChangePvpEnemy(partyMemberExitEventBody.memberId, true);
			}
		}
		
		_view.EventPartyMemberExit();
	}
	
	public void EventPartyMasterChanged(SEBPartyMasterChangedEventBody partyMasterChangedEventBody)
	{
		// Only the leader id changes here, and the view reads the new value.
		Config.instance.SelectedPlayCharacter.MyParty.LeaderId = partyMasterChangedEventBody.masterId;
		_view.EventPartyMasterChanged();
	}
	
	public void EventPartyApplicationAccepted(SEBPartyApplicationAcceptedEventBody partyApplicationAcceptedEventBody)
	{
		// Builds the party the same way as the accepted branch of ResponsePartyApply, replacing
		// any existing MyParty.
		Config.instance.SelectedPlayCharacter.MyParty = new Party(partyApplicationAcceptedEventBody.partyInstanceId);
		Config.instance.SelectedPlayCharacter.MyParty.LeaderId = partyApplicationAcceptedEventBody.masterId;
		Config.instance.SelectedPlayCharacter.MyParty.AutoAccept = partyApplicationAcceptedEventBody.autoAccept;
		Config.instance.SelectedPlayCharacter.MyParty.DistributeType = partyApplicationAcceptedEventBody.distributionType;
		for ( int i = 0; i < partyApplicationAcceptedEventBody.members.Length; i++)
		{
			PartyMember member = new PartyMember(partyApplicationAcceptedEventBody.members[i]);
			Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList.Add(member);
			if (member.IsSamePlace == true && member.AccountHeroId != Config.instance.SelectedPlayCharacter.CharacterAccountId)
			{
				_view.CreatePartyMemberOnMap(member.AccountHeroId, member.position);					
			}
		}
		_view.EventPartyApplicationAccepted();
	}
	
	public void EventPartyApplicationReceived(SEBPartyApplicationReceivedEventBody partyApplicationReceivedEventBody)
	{
		// Requires MyParty to exist. The application id is appended without a duplicate check in
		// this code.
		Config.instance.SelectedPlayCharacter.MyParty.ApplicationList.Add(partyApplicationReceivedEventBody.appId);
		_view.EventPartyApplicationReceived();		
	}
	
	public void EventPartyMemberBanished()
	{
		// In the same location where the party was joined, A17_TXT_072 is shown at once. Otherwise
		// the view's DisplayToastMessageWithDelay coroutine is started by name with A17_TXT_074.
		if(InGameController.Inst.Location == Config.instance.SelectedPlayCharacter.PartyLocation)
		{
			_view.DisplayToastMessage(Config.instance.Dic["A17_TXT_072"], 0);
		}
		else
		{
			_view.StartCoroutine("DisplayToastMessageWithDelay", Config.instance.Dic["A17_TXT_074"]);			
		}
		// Markers are removed and MyParty is cleared before the view is told about the banishment.
		// PartyLocation is reset last.
		_view.AllRemovePartyMemberOnMap();
		Config.instance.SelectedPlayCharacter.MyParty = null;
		_view.EventPartyMemberBanished();	
		Config.instance.SelectedPlayCharacter.PartyLocation = PlayerLocation.None;
	}

	public void EventPartySettingsChange(SEBPartySettingsChangeEventBody partySettingsChangeEventBody)
	{
		// Requires MyParty to exist. The pushed settings overwrite the local ones directly, with
		// no pending fields involved.
		Config.instance.SelectedPlayCharacter.MyParty.AutoAccept = partySettingsChangeEventBody.autoAccept;
		Config.instance.SelectedPlayCharacter.MyParty.DistributeType = partySettingsChangeEventBody.distributionType;
		_view.EventPartySettingsChange();		
	}
	
	public void EventPartyInvite(SEBPartyInviteEventBody partyInviteEventBody)
	{
		// The inviter's id, name and party instance id are stored only when not in a party. The
		// view is notified in both cases.
		if (Config.instance.SelectedPlayCharacter.MyParty == null)
		{
			Config.instance.SelectedPlayCharacter.PartyInvitationMasterId = partyInviteEventBody.masterId;
			Config.instance.SelectedPlayCharacter.PartyInvitationMasterName = partyInviteEventBody.masterName;
			Config.instance.SelectedPlayCharacter.PartyInvitationInstanceId = partyInviteEventBody.partyInstanceId;
		}
		_view.EventPartyInvite(partyInviteEventBody);
	}
}
