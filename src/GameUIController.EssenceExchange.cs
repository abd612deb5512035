/*
 * Bridges client requests and server replies for several features: team and guild battlefields,
 * package products, party dungeon adverts, essence exchange, previous-day task info, gear and
 * costume enchanting, and costume equipping. Each Send method builds a command body and passes it
 * to SendGenericCommand. Most of them first record context in controller fields such as
 * m_nContinentId, m_sTempAccountHeroGearId, m_nTempRuneId, m_nCostumeId or m_nTempCnt. The
 * matching Response or event handler reads that context back to find the right objects in
 * Config.instance. It then copies the server's values into them and finally asks the GameUI view
 * to refresh. Because the context lives in one field per feature, each handler reads whatever the
 * most recent Send of that kind stored.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;

public partial class GameUIController
{
	#region Teampvp

	/// <summary>
	/// Requests team battlefield info with an empty command body; nothing is recorded locally, so
	/// the reply needs no stored context.
	/// </summary>
	public void SendTeamBattlefieldInfo()
	{
		ClientCommon.CommandBody.TeamBattlefieldInfoCommandBody cmdBody = new ClientCommon.CommandBody.TeamBattlefieldInfoCommandBody();
		SendGenericCommand(cmdBody, ClientCommandName.TeamBattlefieldInfo);
	}

	public void SendTeamBattlefieldEnter()
	{
		ClientCommon.CommandBody.TeamBattlefieldEnterCommandBody cmdBody = new ClientCommon.CommandBody.TeamBattlefieldEnterCommandBody();
		SendGenericCommand(cmdBody, ClientCommandName.TeamBattlefieldEnter);
	}

	/// <summary>
	/// The info reply is handed to the view unchanged; no Config state is touched here.
	/// </summary>
	public void ResponseTeamBattlefieldInfo(TeamBattlefieldInfoResponseBody body)
	{
		((GameUI)_view).UpdateTeamBattlefieldInfo(body);
	}

	public void ResponseTeamBattlefieldEnter(TeamBattlefieldEnterResponseBody body)
	{
		// Enter, exit and abandon replies are forwarded to the TeamBattlefieldController
		// singleton, so battlefield session state is changed there rather than in this controller.
		TeamBattlefieldController.Inst.ReceiveTeamBattlefieldEnter (body);
	}

	public void ResponseTeamBattlefieldExit(TeamBattlefieldExitResponseBody body)
	{
		TeamBattlefieldController.Inst.ReceiveTeamBattlefieldExit (body);
	}

	public void ResponseTeamBattlefieldAbandon(TeamBattlefieldAbandonResponseBody body)
	{
		TeamBattlefieldController.Inst.ReceiveTeamBattlefieldAbandon (body);
	}

	#endregion

	#region Guildpvp

	/// <summary>
	/// Guild battlefield requests and replies follow the same pattern as the team section: empty
	/// command bodies, info replies go to the view, and session replies go to
	/// GuildBattlefieldController.
	/// </summary>
	public void SendGuildBattlefieldInfo()
	{
		ClientCommon.CommandBody.GuildBattlefieldInfoCommandBody cmdBody = new ClientCommon.CommandBody.GuildBattlefieldInfoCommandBody();
		SendGenericCommand(cmdBody, ClientCommandName.GuildBattlefieldInfo);
	}

	public void SendGuildBattlefieldEnter()
	{
		ClientCommon.CommandBody.GuildBattlefieldEnterCommandBody cmdBody = new ClientCommon.CommandBody.GuildBattlefieldEnterCommandBody();
		SendGenericCommand(cmdBody, ClientCommandName.GuildBattlefieldEnter);
	}


	public void ResponseGuildBattlefieldInfo(GuildBattlefieldInfoResponseBody body)
	{
		((GameUI)_view).UpdateGuildBattlefieldInfo (body);
	}


	public void ResponseGuildBattlefieldEnter(GuildBattlefieldEnterResponseBody body)
	{
		GuildBattlefieldController.Inst.ReceiveGuildBattlefieldEnter (body);
	}

	public void ResponseGuildBattlefieldExit(GuildBattlefieldExitResponseBody body)
	{
		GuildBattlefieldController.Inst.ReceiveGuildBattlefieldExit (body);
	}

	public void ResponseGuildBattlefieldAbandon(GuildBattlefieldAbandonResponseBody body)
	{
		GuildBattlefieldController.Inst.ReceiveGuildBattlefieldAbandon (body);
	}
	#endregion

	#region PackageProduct

	/// <summary>
	/// nDv is not sent to the server; it is kept in m_nTempCnt and handed back to
	/// UpdatePackageProductList when the reply arrives. The store type sent comes from Config.
	/// </summary>
	public void SendPackageProductList(int nDv=1)
	{
		m_nTempCnt = nDv;
		ClientCommon.CommandBody.PackageProductListCommandBody cmdBody = new ClientCommon.CommandBody.PackageProductListCommandBody();
		cmdBody.storeType = Config.instance.GetStoreType();
		SendGenericCommand(cmdBody, ClientCommandName.PackageProductList);
	}

	/// <summary>
	/// Rebuilds the product list from scratch in two passes: first one PackageProduct per entry,
	/// then each item is attached to the product whose ProductId matches its id. Example: products
	/// 5 and 7 with items whose ids are 5, 5 and 9 leave product 5 with two items, product 7 with
	/// none, and item 9 dropped.
	/// </summary>
	public void ResponsePackageProductList(PackageProductListResponseBody response)
	{
		m_PackageProductList = new List<PackageProduct>();
		m_PackageProductList.Clear();

		for (int i = 0; i < response.packageProducts.Length; ++i) {
			m_PackageProductList.Add(new PackageProduct(response.packageProducts[i].productId, response.packageProducts[i].buyCount, response.packageProducts[i].buyLimitCount, response.packageProducts[i].imageName,
			                                            response.packageProducts[i].inAppProductId, response.packageProducts[i].inAppProductKey, response.packageProducts[i].priceString));
		}

		for (int i = 0; i < response.packageProductItems.Length; ++i) {
			int nProductId = response.packageProductItems [i].id;
			// Find returns the first match, so if two products shared an id, all of that id's
			// items would go to the first one.
			PackageProduct packageProduct = m_PackageProductList.Find (delegate(PackageProduct a) {
				return a.ProductId == nProductId;
			});
			if (packageProduct != null) {
				packageProduct.PackageProductItemList.Add (new PackageProductItem (nProductId, response.packageProductItems [i].itemId, response.packageProductItems [i].count,
				                                                                  response.packageProductItems [i].owned));
			}
		}
		// Config and this controller hold the same List reference, so later changes through either
		// one are seen by both.
		Config.instance.PackageProductList = m_PackageProductList;
		((GameUI)_view).UpdatePackageProductList(m_PackageProductList, m_nTempCnt);
	}
	#endregion

	#region PartyDungeon

	public void SendPartyDungeonAdvertise()
	{
		// Asks the server to broadcast a party dungeon advert; the empty body carries no dungeon
		// details.
		ClientCommon.CommandBody.PartyDungeonAdvertiseCommandBody cmdBody = new ClientCommon.CommandBody.PartyDungeonAdvertiseCommandBody();
		SendGenericCommand(cmdBody, ClientCommandName.PartyDungeonAdvertise);
	}

	public void ResponsePartyDungeonAdvertise(PartyDungeonAdvertiseResponseBody body)
	{
		// The advert time is stored only when a body arrives, but the view is refreshed either
		// way.
		if (body != null) {
			Config.instance.SelectedPlayCharacter.PartyDungeonAdvertiseTime = body.time;
		}
		((GameUI)_view).UpdatePartyDungeonAdvertise();
	}

	/// <summary>
	/// Server push for an advert: it records the advert time, then builds a chat entry with the
	/// sender, dungeon type and instance so it can be shown through EventChat.
	/// </summary>
	public void ResponsePartyDungeonAdvertisementEvent(SEBPartyDungeonAdvertisementEventBody body) 
	{
		Config.instance.SelectedPlayCharacter.PartyDungeonAdvertiseTime = body.time;

		Chat chat = new Chat();
		chat.ChatType = 1;
		chat.SenderNicName = body.masterName;
		chat.DungeonType = body.dungeonType;
		chat.DungeonInstanceId = body.instanceId;
		chat.PartyAdvertisement = false;
		
		// Only the displayed message uses the RTL-converted name; SenderNicName above keeps the
		// raw name from the server.
		string masterName = RTLService.RTL.Convert(body.masterName, RTLService.RTL.NumberFormat.English, false);
		// Dungeon types 1 to 3 share the INVITATION_DESC_0001 template and differ only in the name
		// key. Type 101 uses INVITATION_DESC_0002 with the name of the SkyDungeon found by
		// dungoenId. Any other type leaves Message unset, yet the chat is still posted.
		switch (body.dungeonType) {
		case 1:
			chat.Message = string.Format(Config.instance.Dic["INVITATION_DESC_0001"], masterName, Config.instance.Dic["INVITATION_NAME_0001"]);
			break;
		case 2:
			chat.Message = string.Format(Config.instance.Dic["INVITATION_DESC_0001"], masterName, Config.instance.Dic["INVITATION_NAME_0002"]);
			break;
		case 3:
			chat.Message = string.Format(Config.instance.Dic["INVITATION_DESC_0001"], masterName, Config.instance.Dic["INVITATION_NAME_0003"]);
			break;
		case 101:
			SkyDungeon dungeonInfo = Config.instance.SkyDungeonList.Find(delegate(SkyDungeon a) {
				return a.DungeonId == body.dungoenId;
			});
			chat.Message = string.Format(Config.instance.Dic["INVITATION_DESC_0002"],masterName, dungeonInfo.Name);
			break;
			default:
			break;
		}
		EventChat (chat);
	}
	#endregion

	#region EssenceExchange
	public void SendEssenceExchangeSubmit(EssenceExchangeRound essenceExchangeRound)
	{
		// The continent id is kept for ResponseEssenceExchangeSubmit, which has no other way to
		// find the continent.
		m_nContinentId = essenceExchangeRound.ContinentId;
		ClientCommon.CommandBody.EssenceExchangeSubmitCommandBody cmdBody = new ClientCommon.CommandBody.EssenceExchangeSubmitCommandBody();
		cmdBody.continentId = essenceExchangeRound.ContinentId;
		cmdBody.round = essenceExchangeRound.Round;
		// The turn sent is the one the client currently holds for that continent, taken from the
		// ContinentList entry.
		cmdBody.turn = Config.instance.ContinentList.Find(delegate(Continent a) {
			return a.ContinentId == essenceExchangeRound.ContinentId;
		}).EssenceExchangeTurn;

		SendGenericCommand(cmdBody, ClientCommandName.EssenceExchangeSubmit);
	}
	
	/// <summary>
	/// Applies the submit result in two phases: first the inventory slot changes with a toast for
	/// each, then the new counts and received flags of the current round's entries.
	/// </summary>
	public void ResponseEssenceExchangeSubmit(ClientCommon.CommandBody.EssenceExchangeSubmitResponseBody body)
	{
		for (int i = 0; i < body.changedInventorySlots.Length; i++) {
			PDInventorySlot updatedItem = body.changedInventorySlots[i];
			// Marble slots are looked up by slot number and toasted with their local count, then
			// removed from the inventory. The toast reads the count before Remove runs.
			if (updatedItem.inventoryItemType == ((int)HeroItemType.Marble)) {
				InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find (delegate(InventorySlot a) {
					return a.SlotNo == updatedItem.slotNo;
				});
				((GameUI)_view).DisplayToastMessage(string.Format(Config.instance.Dic ["A19_TXT_037"], Config.instance.ItemList.Find (delegate(Item a) {
					return a.ItemId == invenSlot.SlotItemId;
				}).Name, invenSlot.Count), 0, ToastPosition.Center);
				// When the item id's decimal text starts with "13", the view's UpdateIllustButton
				// is scheduled through Unity's Invoke to run 5 seconds later.
				if (invenSlot.SlotItemId.ToString ().Substring(0, 2) == "13") {
					((GameUI)_view).Invoke ("UpdateIllustButton", 5f);
				}
				Config.instance.SelectedPlayCharacter.InventoryList.Remove (invenSlot);
			} else if (updatedItem.inventoryItemType == ((int)HeroItemType.Consume)) {
				// cnt is the change in quantity, not the new total. Example: a local count of 3
				// with cm_count 5 gives +2; cm_count 1 gives -2; a slot not yet held gives the
				// full cm_count.
				int cnt = 0;
				InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find (delegate(InventorySlot a) {
					return a.SlotNo == updatedItem.slotNo;
				});
				if (invenSlot != null) {
					cnt += updatedItem.cm_count - invenSlot.Count;
					invenSlot.Count = updatedItem.cm_count;
				} else {
					// A slot unknown locally is created from the server data and added, so later
					// lookups by SlotNo find it.
					invenSlot = new InventorySlot {
						SlotNo = updatedItem.slotNo,
						SlotItemType = updatedItem.inventoryItemType,
						SlotItem = new HeroItem {
							ItemId = updatedItem.cm_itemId,
							Owned = updatedItem.cm_owned
						},
						Count = updatedItem.cm_count
					};
					Config.instance.SelectedPlayCharacter.InventoryList.Add (invenSlot);
					cnt += updatedItem.cm_count;
				}
				Item item = Config.instance.ItemList.Find (delegate(Item a) {
					return a.ItemId == updatedItem.cm_itemId;
				});
				// A loss is shown with the A19_TXT_037 template and its absolute value (-2 is
				// shown as 2). A gain or zero uses A19_TXT_054.
				if (cnt < 0) {
					((GameUI)_view).DisplayToastMessage(string.Format(Config.instance.Dic ["A19_TXT_037"], item.Name, cnt*-1), 0, ToastPosition.Center);
				} else {
					((GameUI)_view).DisplayToastMessage(string.Format(Config.instance.Dic ["A19_TXT_054"], item.Name, cnt), 0, ToastPosition.Center);
				}
				if (updatedItem.cm_itemId.ToString().Substring(0, 2) == "13") {
					((GameUI)_view).Invoke("UpdateIllustButton", 5f);
				}
				if (updatedItem.cm_itemId == 27001 || updatedItem.cm_itemId == 27002) {
					((GameUI)_view).UpdateCharacterButton ();
				}
				// Slots whose item type passes IsItemUsePopup are also collected in
				// MarbleInventorySlotList.
				if (IsItemUsePopup(item.ItemType)) {
					MarbleInventorySlotList.Add(invenSlot);
				}
			}
		}

		// The continent comes from m_nContinentId, so it must still hold the id set by
		// SendEssenceExchangeSubmit. Entries are matched inside the continent's current round by
		// monster character id.
		Continent continent = Config.instance.ContinentList.Find(delegate(Continent a) {
			return a.ContinentId == m_nContinentId;
		});
		EssenceExchangeRound essenceExchangeRound = continent.GetCurrentEssenceExchangeRound();
		for (int i = 0; i < body.changedEntries.Length; i++) {
			EssenceExchangeRoundEntry updatedEntry = essenceExchangeRound.EssenceExchangeRoundEntryList.Find(delegate(EssenceExchangeRoundEntry a) {
				return a.MonsterCharacterId == body.changedEntries[i].monsterCharacterId;
			});
			updatedEntry.UseEssenceCount = body.changedEntries[i].useEssenceCount;
			updatedEntry.Received = body.changedEntries[i].received;
		}
		((GameUI)_view).UpdateEssenceExchangeSubmit();
	}
	
	public void SendEssenceExchangeContinentInit(int nContinentId)
	{
		// Stored for the reply, which looks up the continent by this id.
		m_nContinentId = nContinentId;
		ClientCommon.CommandBody.EssenceExchangeContinentInitCommandBody cmdBody = new ClientCommon.CommandBody.EssenceExchangeContinentInitCommandBody();
		cmdBody.continentId = nContinentId;
		SendGenericCommand(cmdBody, ClientCommandName.EssenceExchangeContinentInit);
	}
	
	public void ResponseEssenceExchangeContinentInit(ClientCommon.CommandBody.EssenceExchangeContinentInitResponseBody response)
	{
		// Besides the continent state, the reply carries the character's new dia balance.
		Config.instance.SelectedPlayCharacter.SetDia (response.dia);
		Continent continent = Config.instance.ContinentList.Find(delegate(Continent id) {
			return id.ContinentId == m_nContinentId;
		});
		continent.EssenceExchangeTurn = response.turn;
		// Converts the server's relative remaining time into a deadline on the
		// realtimeSinceStartup clock. Example: 120 s remaining received at 300.5 s gives 420.5;
		// later code can subtract the current realtimeSinceStartup to get what is left.
		continent.EssenceExchangeTurnRemainingTime = response.turnRemainingTime + Time.realtimeSinceStartup;
		// After the round list is cleared, round 1 is made current if it exists, so the exchange
		// restarts from the first round.
		continent.ClearEssenceExchangeRoundList();
		EssenceExchangeRound essenceExchangeRound = continent.EssenceExchangeRoundList.Find(delegate(EssenceExchangeRound a) {
			return a.Round == 1;
		});
		if (essenceExchangeRound != null) {
			essenceExchangeRound.IsCurrent = true;
		}
		((GameUI)_view).UpdateEssenceExchangeContinentInit();
	}
	
	/// <summary>
	/// Server push carrying essence exchange state for several continents. Each one gets the same
	/// turn and deadline handling as the init reply, then the round the server names is made
	/// current with its received flag. Each listed entry's received flag and essence count are then
	/// copied, matched by monster character id.
	/// </summary>
	public void UpdateEssenceExchangeInit(ClientCommon.ServerEventBody.SEBEssenceExchangeInitEventBody response)
	{
		for (int i = 0; i < response.essenceExchangeContinents.Length; ++i) {
			Continent continent = Config.instance.ContinentList.Find(delegate(Continent a) {
				return a.ContinentId == response.essenceExchangeContinents[i].continentId;
			});
			continent.EssenceExchangeTurn = response.essenceExchangeContinents[i].turn;
			continent.EssenceExchangeTurnRemainingTime = response.essenceExchangeContinents[i].turnRemainingTime + Time.realtimeSinceStartup;
			continent.ClearEssenceExchangeRoundList();
			EssenceExchangeRound essenceExchangeRound = continent.EssenceExchangeRoundList.Find(delegate(EssenceExchangeRound a) {
				return a.Round == response.essenceExchangeContinents[i].round.no;
			});
			// The round's received flag comes only from the server here; the init reply above does
			// not set it.
			essenceExchangeRound.Received = response.essenceExchangeContinents[i].round.received;
			essenceExchangeRound.IsCurrent = true;
			PDAccountHeroEssenceExchangeRoundEntry[] entries = response.essenceExchangeContinents[i].round.entries;
			for (int j = 0; j < entries.Length; ++j) {
				EssenceExchangeRoundEntry essenceExchangeRoundEntry = essenceExchangeRound.EssenceExchangeRoundEntryList.Find(delegate(EssenceExchangeRoundEntry id) {
					return id.MonsterCharacterId == entries[j].monsterCharacterId;
				});
				essenceExchangeRoundEntry.Received = entries[j].received;
				essenceExchangeRoundEntry.UseEssenceCount = entries[j].useEssenceCount;
			}
		}
		((GameUI)_view).UpdateEssenceExchangeContinentInit();
	}
	
	public void SendEssenceExchangeNextRound(int nContinentId)
	{
		// Kept for ResponseEssenceExchangeNextRound to locate the continent.
		m_nContinentId = nContinentId;
		ClientCommon.CommandBody.EssenceExchangeNextRoundCommandBody cmdBody = new ClientCommon.CommandBody.EssenceExchangeNextRoundCommandBody();
		cmdBody.continentId = nContinentId;
		SendGenericCommand(cmdBody, ClientCommandName.EssenceExchangeNextRound);
	}
	
	public void ResponseEssenceExchangeNextRound(ClientCommon.CommandBody.EssenceExchangeNextRoundResponseBody response)
	{
		// The server's ownGold maps to OwnGold and unOwnGold maps to Gold.
		Config.instance.SelectedPlayCharacter.OwnGold = response.ownGold;
		Config.instance.SelectedPlayCharacter.Gold = response.unOwnGold;
		Continent continent = Config.instance.ContinentList.Find(delegate(Continent a) {
			return a.ContinentId == m_nContinentId;
		});
		// Moves the current marker by one. Example: nextRound 3 clears IsCurrent on round 2 and
		// sets it on round 3. Any other round flagged current is left untouched.
		continent.GetEssenceExchangeRound(response.nextRound-1).IsCurrent = false;
		continent.GetEssenceExchangeRound(response.nextRound).IsCurrent = true;
		((GameUI)_view).UpdateEssenceExchangeNextRound();
	}
	
	public void SendEssenceExchangeRoundRewardReceive(int nContinentId, int nRound)
	{
		// Stored for the reward reply; the turn sent comes from the local continent, as in the
		// submit request.
		m_nContinentId = nContinentId;
		ClientCommon.CommandBody.EssenceExchangeRoundRewardReceiveCommandBody cmdBody = new ClientCommon.CommandBody.EssenceExchangeRoundRewardReceiveCommandBody();
		cmdBody.continentId = nContinentId;
		cmdBody.round = nRound;
		cmdBody.turn = Config.instance.ContinentList.Find(delegate(Continent id) {
			return id.ContinentId == nContinentId;
		}).EssenceExchangeTurn;
		SendGenericCommand(cmdBody, ClientCommandName.EssenceExchangeRoundRewardReceive);
	}
	
	/// <summary>
	/// Handles slot changes like ResponseEssenceExchangeSubmit, except that consume-type changes
	/// always use the A19_TXT_054 template with the signed cnt and are shown at the top. The reply
	/// then applies experience, level and stats, and marks the current round as received.
	/// </summary>
	public void ResponseEssenceExchangeRoundRewardReceive(ClientCommon.CommandBody.EssenceExchangeRoundRewardReceiveResponseBody response)
	{
		for (int i = 0; i < response.changedInventorySlots.Length; i++) {
			PDInventorySlot updatedItem = response.changedInventorySlots[i];
			if (updatedItem.inventoryItemType == ((int)HeroItemType.Marble)) {
				InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find (delegate(InventorySlot a) {
					return a.SlotNo == updatedItem.slotNo;
				});
				((GameUI)_view).DisplayToastMessage(string.Format(Config.instance.Dic ["A19_TXT_037"], Config.instance.ItemList.Find (delegate(Item a) {
					return a.ItemId == invenSlot.SlotItemId;
				}).Name, invenSlot.Count), 0, ToastPosition.Center);
				if (invenSlot.SlotItemId.ToString ().Substring(0, 2) == "13") {
					((GameUI)_view).Invoke ("UpdateIllustButton", 5f);
				}
				Config.instance.SelectedPlayCharacter.InventoryList.Remove (invenSlot);
			} else if (updatedItem.inventoryItemType == ((int)HeroItemType.Consume)) {
				int cnt = 0;
				InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find (delegate(InventorySlot a) {
					return a.SlotNo == updatedItem.slotNo;
				});
				if (invenSlot != null) {
					cnt += updatedItem.cm_count - invenSlot.Count;
					invenSlot.Count = updatedItem.cm_count;
				} else {
					invenSlot = new InventorySlot {
						SlotNo = updatedItem.slotNo,
						SlotItemType = updatedItem.inventoryItemType,
						SlotItem = new HeroItem {
							ItemId = updatedItem.cm_itemId,
							Owned = updatedItem.cm_owned
						},
						Count = updatedItem.cm_count
					};
					Config.instance.SelectedPlayCharacter.InventoryList.Add (invenSlot);
					cnt += updatedItem.cm_count;
				}
				Item item = Config.instance.ItemList.Find (delegate(Item a) {
					return a.ItemId == updatedItem.cm_itemId;
				});
				((GameUI)_view).DisplayToastMessage(string.Format(Config.instance.Dic ["A19_TXT_054"], item.Name, cnt), 1, ToastPosition.Top);
				if (updatedItem.cm_itemId.ToString().Substring(0, 2) == "13") {
					((GameUI)_view).Invoke("UpdateIllustButton", 5f);
				}
				if (updatedItem.cm_itemId == 27001 || updatedItem.cm_itemId == 27002) {
					((GameUI)_view).UpdateCharacterButton ();
				}
				if (IsItemUsePopup(item.ItemType)) {
					MarbleInventorySlotList.Add(invenSlot);
				}
			}
		}
		// TotalLevel is captured before the new level is written so UpdateMyInfo can compare old
		// and new values.
		int oldTotalLevel = Config.instance.SelectedPlayCharacter.TotalLevel;
		Config.instance.SelectedPlayCharacter.Experience = response.exp;
		// The chained assignment writes the same level to both the character and its
		// MyAccountHero.
		Config.instance.SelectedPlayCharacter.MyAccountHero.Level = Config.instance.SelectedPlayCharacter.Level = response.level;
		Config.instance.SelectedPlayCharacter.StatAgility = response.statAgility;
		Config.instance.SelectedPlayCharacter.StatIntelligence = response.statIntelligence;
		Config.instance.SelectedPlayCharacter.StatPoint = response.statPoint;
		Config.instance.SelectedPlayCharacter.StatStamina = response.statStamina;
		Config.instance.SelectedPlayCharacter.StatStrength = response.statStrength;

		UpdateMyInfo(oldTotalLevel);

		Continent continent = Config.instance.ContinentList.Find(delegate(Continent a) {
			return a.ContinentId == m_nContinentId;
		});
		// The current round is the one marked received, not the nRound that was sent.
		EssenceExchangeRound essenceExchangeRound = continent.GetCurrentEssenceExchangeRound();
		essenceExchangeRound.Received = true;
		((GameUI)_view).UpdateEssenceExchangeRoundRewardReceive();
	}
	#endregion
	
	#region LastTaskInfo

	public void SendLastTaskInfo()
	{
		// Requests the previous day's task progress with an empty body.
		ClientCommon.CommandBody.LastTaskInfoCommandBody cmdBody = new ClientCommon.CommandBody.LastTaskInfoCommandBody();
		SendGenericCommand(cmdBody, ClientCommandName.LastTaskInfo);
	}

	public void ResponseLastTaskInfo(LastTaskInfoResponseBody response) 
	{
		// Every entry sets ReceivedEntryId to 1 when rewarded and 0 otherwise. Entry ids not
		// listed in the switch only get that flag.
		for (int i = 0; i < response.lastTaskEntries.Length; i++) {
			TaskEntry taskEntry = Config.instance.TaskEntryList.Find(delegate(TaskEntry a) {
				return a.EntryId == response.lastTaskEntries[i].entryId;
			});
			taskEntry.ReceivedEntryId = response.lastTaskEntries[i].rewarded ? 1 : 0;
			switch (response.lastTaskEntries[i].entryId) {
			case (int)TaskEntryId.ExpDungeon:
				// Only the first ExpDungeonList element receives the count; GoldDungeon below does
				// the same.
				Config.instance.ExpDungeonList[0].PlayCountOfLastDate = response.lastTaskEntries[i].count;
				break;
			case (int)TaskEntryId.DailyQuest:
				// The previous-day quest object is created on demand so CurrentRound can be set. A
				// count equal to DailyQuestRoundCount leaves no current round; otherwise the next
				// round is count + 1. Example: with 10 rounds, a count of 4 yields round 5 and a
				// count of 10 yields null.
				if (Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate == null) {
					Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate = new DailyQuest(0, false, 0, 0);
				}
				if (Config.instance.GameConfig.DailyQuestRoundCount == response.lastTaskEntries[i].count) {
					Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate.CurrentRound = null;
				} else {
					Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate.CurrentRound = new DailyQuestRound(response.lastTaskEntries[i].count + 1, 0, 0, 0, 0, 0, 0, false);
				}
				break;
			case (int)TaskEntryId.AnkouTomb:
				Config.instance.AnkouTomb.PlayCountOfLastDate = response.lastTaskEntries[i].count;
				break;
			case (int)TaskEntryId.TradeShip:
				Config.instance.TradeShip.PlayCountOfLastDate = response.lastTaskEntries[i].count;
				break;
			case (int)TaskEntryId.SuppressionQuest:
				// Same rule as the daily quest, using SuppressionQuestRoundCount and a
				// SuppressionQuestRound.
				if (Config.instance.SelectedPlayCharacter.SuppressionQuestOfLastDate == null) {
					Config.instance.SelectedPlayCharacter.SuppressionQuestOfLastDate = new SuppressionQuest(0, false);
				}
				if (Config.instance.GameConfig.SuppressionQuestRoundCount == response.lastTaskEntries[i].count) {
					Config.instance.SelectedPlayCharacter.SuppressionQuestOfLastDate.CurrentRound = null;
				} else {
					Config.instance.SelectedPlayCharacter.SuppressionQuestOfLastDate.CurrentRound = new SuppressionQuestRound(response.lastTaskEntries[i].count + 1, 0, 0, 0, 0);
				}
				break;
			case (int)TaskEntryId.GoldDungeon:
				Config.instance.GoldDungeonList[0].PlayCountOfLastDate = response.lastTaskEntries[i].count;
				break;
			case (int)TaskEntryId.CursedDock:
				Config.instance.CursedDock.PlayCountOfLastDate = response.lastTaskEntries[i].count;
				break;
			case (int)TaskEntryId.BossAnnihilation:
				Config.instance.BossAnnihilation.PlayCountOfLastDate = response.lastTaskEntries[i].count;
				break;
			case (int)TaskEntryId.ActualTraining:
				// A count of 0 resets the turn to 0 and the remaining time to AvailableTime. Any
				// other count sets the remaining time to 0 and leaves the turn as it was.
				if (response.lastTaskEntries[i].count == 0) {
					Config.instance.ActualTraining.ActualTrainingTurnOfLastDate = 0;
					Config.instance.ActualTraining.RemainingTimeOfLastDate = Config.instance.ActualTraining.AvailableTime;
				} else {
					Config.instance.ActualTraining.RemainingTimeOfLastDate = 0f;
				}
				break;
			case (int)TaskEntryId.Arena:
				Config.instance.Arena.PlayCountOfLastDate = response.lastTaskEntries[i].count;
				break;
			case (int)TaskEntryId.SecretChamber:
				Config.instance.SecretChamber.PlayCountOfLastDate = response.lastTaskEntries[i].count;
				break;
			case (int)TaskEntryId.FallenCity:
				Config.instance.FallenCity.PlayCountOfLastDate = response.lastTaskEntries[i].count;
				break;
			case (int)TaskEntryId.FightOfHonor:
				// For this entry the count goes to FreePlayCountOfLastDate; GouthanMine below uses
				// MiningCountOfLastDate.
				Config.instance.FOH.FreePlayCountOfLastDate = response.lastTaskEntries[i].count;
				break;
			case (int)TaskEntryId.GouthanMine:
				Config.instance.GouthanMine.MiningCountOfLastDate = response.lastTaskEntries[i].count;
				break;
			case (int)TaskEntryId.TeamBattlefield:
				Config.instance.TeamBattlefield.PlayCountOfLastDate = response.lastTaskEntries[i].count;
				break;
			case (int)TaskEntryId.GuildBattlefield:
				Config.instance.GuildBattlefield.PlayCountOfLastDate = response.lastTaskEntries[i].count;
				break;
			case (int)TaskEntryId.TournamentArenaTrial:
				Config.instance.TournamentArenaTrial.PlayCountOfLastDate = response.lastTaskEntries[i].count;
				break;
			}
		}
		((GameUI)_view).UpdateLastTaskInfo();
	}
	#endregion

	#region Enchant
	
	/// <summary>
	/// The view saves the current battle power before sending so the change can be shown once the
	/// reply arrives. The gear id string is kept for the reply and parsed into a Guid for the
	/// command.
	/// </summary>
	public void SendGearAttributeEnchant(string sAccountHeroGearId, bool bOwnFirstUse)
	{
		((GameUI)_view).SaveCurrentBattlePower();
		m_sTempAccountHeroGearId = sAccountHeroGearId;
		ClientCommon.CommandBody.GearAttributeEnchantCommandBody cmdBody = new ClientCommon.CommandBody.GearAttributeEnchantCommandBody();
		cmdBody.accountHeroGearId = new Guid(sAccountHeroGearId);
		cmdBody.ownFirstUse = bOwnFirstUse;
		SendGenericCommand(cmdBody, ClientCommandName.GearAttributeEnchant);
	}
	
	public void ResponseGearAttributeEnchant(ClientCommon.CommandBody.GearAttributeEnchantResponseBody response)
	{
		Config.instance.SelectedPlayCharacter.Gold = response.gold;
		Config.instance.SelectedPlayCharacter.OwnGold = response.ownGold;
		// Gold and changed slots are applied before the gear lookup so the search sees the updated
		// inventory.
		UpdateInventorySlots(response.changedInventorySlots);

		HeroGear heroGear = null;
		// The Gear type test comes before the cast; && short-circuits, so non-gear slot items are
		// never cast to HeroGear.
		InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(delegate(InventorySlot a) {
			return a.SlotItemType == (int)HeroItemType.Gear && ((HeroGear)a.SlotItem).AccountHeroGearId == m_sTempAccountHeroGearId;
		});
		if (invenSlot != null) {
			heroGear = invenSlot.SlotItem as HeroGear;
		} else {
			// Gear not found in the bag is looked for among the equipped gear.
			EquippedHeroGear equipedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate(EquippedHeroGear a) {
				return a.HeroGear.AccountHeroGearId == m_sTempAccountHeroGearId;
			});
			heroGear = equipedHeroGear.HeroGear;
		}
		if (heroGear != null) {
			heroGear.AttrEnchantLevel = response.attrEnchantLevel;
			heroGear.Owned = response.gearOwned;
		}

		((GameUI)_view).DisplayBattlePower();
		((GameUI)_view).SetBattlePower();
		((GameUI)_view).UpdateGearAttributeEnchant();
		// For gear still in the inventory, the gear popup is reopened. The slot list is replaced
		// by this slot only when the required level is at most TotalLevel; otherwise the list is
		// left as it was.
		if (invenSlot != null) {
			heroGear = (HeroGear)invenSlot.SlotItem;
			if (heroGear.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel) {
				GearInventorySlotList.Clear ();
				GearInventorySlotList.Add (invenSlot);
			}
			((GameUI)_view).OpenGearPopup ();
		}
	}
	
	public void SendGearRuneEnchant(string sAccountHeroGearId, int nRuneId, bool bOwnFirstUse)
	{
		((GameUI)_view).SaveCurrentBattlePower();
		// The gear id and rune id are both kept, because the reply identifies neither.
		m_sTempAccountHeroGearId = sAccountHeroGearId;
		m_nTempRuneId = nRuneId;
		ClientCommon.CommandBody.GearRuneEnchantCommandBody cmdBody = new ClientCommon.CommandBody.GearRuneEnchantCommandBody();
		cmdBody.accountHeroGearId = new Guid(sAccountHeroGearId);
		cmdBody.runeId = nRuneId;
		cmdBody.ownFirstUse = bOwnFirstUse;
		SendGenericCommand(cmdBody, ClientCommandName.GearRuneEnchant);
	}
	
	public void ResponseGearRuneEnchant(ClientCommon.CommandBody.GearRuneEnchantResponseBody response)
	{
		// isPlus tells UpdateGearRuneEnchant whether the rune value went up.
		bool isPlus = false;

		Config.instance.SelectedPlayCharacter.Gold = response.gold;
		Config.instance.SelectedPlayCharacter.OwnGold = response.ownGold;
		UpdateInventorySlots(response.changedInventorySlots);

		HeroGear heroGear = null;
		InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(delegate(InventorySlot a) {
			return a.SlotItemType == (int)HeroItemType.Gear && ((HeroGear)a.SlotItem).AccountHeroGearId == m_sTempAccountHeroGearId;
		});
		if (invenSlot != null) {
			heroGear = invenSlot.SlotItem as HeroGear;
		} else {
			EquippedHeroGear equipedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate(EquippedHeroGear a) {
				return a.HeroGear.AccountHeroGearId == m_sTempAccountHeroGearId;
			});
			heroGear = equipedHeroGear.HeroGear;
		}
		if (heroGear != null) {
			heroGear.Owned = response.gearOwned;
			HeroGearRune heroGearRune = heroGear.HeroGearRuneList.Find(delegate(HeroGearRune a) {
				return a.RuneId == m_nTempRuneId;
			});
			if (heroGearRune != null) {
				// For an existing rune, isPlus is true only when the new value exceeds the old
				// one. Example: 1.5 to 2.0 gives true; 2.0 to 2.0 or 1.0 gives false.
				isPlus = response.value - heroGearRune.Value > 0f ? true : false;
				heroGearRune.Value = response.value;
			} else {
				// A rune new to this gear counts as an increase when its value is above 0. It is
				// appended, then the list is re-sorted by RuneId in ascending order.
				isPlus = response.value > 0f ? true : false;
				heroGear.HeroGearRuneList.Add(new HeroGearRune(heroGear.AccountHeroGearId, m_nTempRuneId, response.value));
				heroGear.HeroGearRuneList.Sort(delegate(HeroGearRune id1, HeroGearRune id2) {
					return id1.RuneId.CompareTo(id2.RuneId);
				});
			}
		}

		((GameUI)_view).DisplayBattlePower();
		((GameUI)_view).SetBattlePower();
		((GameUI)_view).UpdateGearRuneEnchant(isPlus);
		// Same popup rule as the attribute enchant reply.
		if (invenSlot != null) {
			heroGear = (HeroGear)invenSlot.SlotItem;
			if (heroGear.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel) {
				GearInventorySlotList.Clear ();
				GearInventorySlotList.Add (invenSlot);
			}
			((GameUI)_view).OpenGearPopup ();
		}
	}
	
	public void SendCostumeEnchant(int nCostumeId)
	{
		((GameUI)_view).SaveCurrentBattlePower();
		ClientCommon.CommandBody.CostumeEnchantCommandBody cmdBody = new ClientCommon.CommandBody.CostumeEnchantCommandBody();
		// The chained assignment sends the id and keeps it in m_nCostumeId for the reply.
		cmdBody.id = m_nCostumeId = nCostumeId;
		SendGenericCommand(cmdBody, ClientCommandName.CostumeEnchant);
	}
	
	/// <summary>
	/// Sets the enchanted costume's level if the character holds it. Battle power is refreshed only
	/// while some costume is equipped; the enchant view is always updated.
	/// </summary>
	public void ResponseCostumeEnchant(ClientCommon.CommandBody.CostumeEnchantResponseBody response)
	{
		UpdateInventorySlots(response.changedInventorySlots);
		
		HeroCostume heroCostume = Config.instance.SelectedPlayCharacter.HeroCostumeList.Find(delegate(HeroCostume c) {
			return c.CostumeId == m_nCostumeId;
		});
		if (heroCostume != null) {
			heroCostume.Level = response.level;
		}

		if (Config.instance.SelectedPlayCharacter.HeroCostume != null) {
			((GameUI)_view).DisplayBattlePower();
			((GameUI)_view).SetBattlePower();
		}
		((GameUI)_view).UpdateCostumeEnchant();
	}

	#endregion

	public void SendCostumeEquip(int nCostumeId)
	{
		((GameUI)_view).SaveCurrentBattlePower();
		ClientCommon.CommandBody.CostumeEquipCommandBody cmdBody = new ClientCommon.CommandBody.CostumeEquipCommandBody();
		// Same chained store as the enchant request; ResponseCostumeEquip takes the equipped id
		// from m_nCostumeId.
		cmdBody.id = m_nCostumeId = nCostumeId;
		SendGenericCommand(cmdBody, ClientCommandName.CostumeEquip);
	}

	public void ResponseCostumeEquip(ClientCommon.CommandBody.CostumeEquipResponseBody response)
	{
		// Only visibility comes from the server; the costume id is the one recorded when the
		// request was sent.
		Config.instance.SelectedPlayCharacter.CostumeVisible = response.visible;
		Config.instance.SelectedPlayCharacter.CostumeId = m_nCostumeId;
		((GameUI)_view).DisplayBattlePower();
		((GameUI)_view).SetBattlePower();
		((GameUI)_view).UpdateCostumeEquip();
	}
	
	/// <summary>
	/// Saves battle power and sends an empty unequip command; no costume id is recorded.
	/// </summary>
	public void CostumeUnequip()
	{
		((GameUI)_view).SaveCurrentBattlePower();
		ClientCommon.CommandBody.CostumeUnequipCommandBody cmdBody = new ClientCommon.CommandBody.CostumeUnequipCommandBody();
		SendGenericCommand(cmdBody, ClientCommandName.CostumeUnequip);
	}
}
