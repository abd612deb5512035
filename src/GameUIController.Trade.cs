/*
 * Handles the client side of friend, costume, pet collection, trade, VIP reward and market
 * requests, plus the trade events the server pushes. Each Send method fills a command body and
 * passes it to SendGenericCommand with the same flags, true and false. The matching Response
 * method applies the server's answer to Config.instance.SelectedPlayCharacter and then refreshes
 * _view. Trade state lives in fields shared across calls: m_nTmpSlotNo, m_nTmpCnt and
 * m_nDealSlotNo carry a slot from a send to its response, so each response must follow its own
 * send. m_DealSlot and m_DealSlotNoDic hold the player's registered trade slots until a cancel
 * returns them to the inventory or a completion clears them.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using ClientCommon.CommandBody;
using UnityEngine.UI;
using ClientCommon;
using ClientCommon.ClientEventBody;
using DG.Tweening;

public partial class GameUIController {
    #region Friend
    /// <summary>
    /// The id array goes into the command as the same reference; the reply arrives later through
    /// ResponseFriendAddRecommend.
    /// </summary>
    public void SendFriendAddRecommend(int[] nAccountHeroIdArr) {
        FriendAddRecommendCommandBody fs = new FriendAddRecommendCommandBody ();
        fs.friendAccountHeroIds = nAccountHeroIdArr;

        SendGenericCommand(fs, ClientCommon.ClientCommandName.FriendAddRecommend, true, false);
    }

    /// <summary>
    /// Wraps each added-friend packet in a Friend, keeping server order, so the view gets exactly
    /// as many entries as the server returned, possibly none.
    /// </summary>
    public void ResponseFriendAddRecommend(FriendAddRecommendResponseBody friendAddRecommendResponseBody) {
        Friend[] arrFriend = new Friend[friendAddRecommendResponseBody.addedFriends.Length];

        for (int i = 0; i < arrFriend.Length; i++) {
            arrFriend[i] = new Friend (friendAddRecommendResponseBody.addedFriends[i]);
        }

        _view.UpdateFriendAddRecommend (arrFriend);
    }

    /// <summary>
    /// Name and type are forwarded unchanged; when no friend matches, the view is told through
    /// NotFoundFriendName.
    /// </summary>
    public void SendFriendAddToName(string sName, int nType) {
        FriendAddToNameCommandBody fs = new FriendAddToNameCommandBody ();
        fs.name = sName;
        fs.type = nType;

        SendGenericCommand(fs, ClientCommon.ClientCommandName.FriendAddToName, true, false);
    }

    /// <summary>
    /// Builds the Friend array the same way as ResponseFriendAddRecommend, one Friend per packet
    /// entry in the same order.
    /// </summary>
    public void ResponseFriendAddToName(FriendAddToNameResponseBody friendAddToNameResponseBody) {
        Friend[] arrFriend = new Friend[friendAddToNameResponseBody.friends.Length];

        for (int i = 0; i < arrFriend.Length; i++) {
            arrFriend [i] = new Friend (friendAddToNameResponseBody.friends [i]);
        }

        _view.UpdateFriendAddToName (arrFriend);
    }

    /// <summary>
    /// The reply is handled by ResponseFriendDelete.
    /// </summary>
    public void SendFriendDelete(int nAccountHeroId) {
        FriendDeleteCommandBody fs = new FriendDeleteCommandBody ();
        fs.accountHeroId = nAccountHeroId;

        SendGenericCommand(fs, ClientCommon.ClientCommandName.FriendDelete, true, false);
    }

    /// <summary>
    /// The response carries a friend list, not just the deleted id, so the view is handed the full
    /// converted list to redraw.
    /// </summary>
    public void ResponseFriendDelete(FriendDeleteResponseBody friendDeleteResponseBody) {
        Friend[] arrFriend = new Friend[friendDeleteResponseBody.friends.Length];

        for(int i = 0; i < arrFriend.Length; i++) {
            arrFriend [i] = new Friend (friendDeleteResponseBody.friends [i]);
        }

        _view.UpdateFriendDelete (arrFriend);
    }

    /// <summary>
    /// Only forwards the not-found case to the view; no local state changes.
    /// </summary>
    public void NotFoundFriendName() {
        _view.NotFoundFriendName ();
    }
    #endregion

    #region Costume
    /// <summary>
    /// The command has no fields to set; the reply is not handled in this class.
    /// </summary>
    public void SendCostumeCollectionApply() {
        CostumeCollectionApplyCommandBody cs = new CostumeCollectionApplyCommandBody();

        SendGenericCommand (cs, ClientCommon.ClientCommandName.CostumeCollectionApply, true, false);
    }

    /// <summary>
    /// Sends an empty command body, like SendCostumeCollectionApply.
    /// </summary>
    public void SendCostumeCollectionShuffle()
    {
        CostumeCollectionShuffleCommandBody cs = new CostumeCollectionShuffleCommandBody ();

        SendGenericCommand (cs, ClientCommon.ClientCommandName.CostumeCollectionShuffle, true, false);
    }
    #endregion

    #region Pet
    /// <summary>
    /// Only the collection id is sent; no local state is touched here.
    /// </summary>
    public void SendPetCollectionActivate(int nPetCollectionId) {
        PetCollectionActivateCommandBody ps = new PetCollectionActivateCommandBody ();
        ps.petCollectionId = nPetCollectionId;

        SendGenericCommand(ps, ClientCommon.ClientCommandName.PetCollectionActivate, true, false);
    }
    #endregion

    #region Trade
    /// <summary>
    /// The hero id goes into the body's accountHeroId field.
    /// </summary>
    public void SendTradeBegin(int nHeroId) {
        TradeBeginCommandBody ts = new TradeBeginCommandBody ();
        ts.accountHeroId = nHeroId;
        SendGenericCommand(ts, ClientCommon.ClientCommandName.TradeBegin, true, false);
    }

    /// <summary>
    /// Reads no response data; the view alone reacts.
    /// </summary>
    public void ResponseTradeBegin() {
        _view.UpdateTradeBegin ();
    }

    /// <summary>
    /// Answers an incoming trade request, which arrives through EventTradeBegin.
    /// </summary>
    public void SendTradeAccept() {
        TradeAcceptCommandBody ts = new TradeAcceptCommandBody ();
        SendGenericCommand(ts, ClientCommon.ClientCommandName.TradeAccept, true, false);
    }

    public void ResponseTradeAccept() {
        _view.UpdateTradeAccept ();
    }

    /// <summary>
    /// Declines an incoming trade request with an empty command body.
    /// </summary>
    public void SendTradeReject() {
        TradeRejectCommandBody ts = new TradeRejectCommandBody ();
        SendGenericCommand(ts, ClientCommon.ClientCommandName.TradeReject, true, false);
    }

    public void ResponseTradeReject() {
        _view.UpdateTradeReject ();
    }

    /// <summary>
    /// Stores the slot number and that slot's full current stack count for
    /// ResponseTradeRegisterInventory to read. The slot must be in the inventory, or reading Count
    /// on the null result of Find throws NullReferenceException.
    /// </summary>
    public void SendTradeRegisterInventory(int nCount, int nSlotNo) {
        m_nTmpSlotNo = nSlotNo;
        m_nTmpCnt = Config.instance.SelectedPlayCharacter.InventoryList.Find (match => match.SlotNo == nSlotNo).Count;
        TradeRegisterInventoryCommandBody ts = new TradeRegisterInventoryCommandBody ();
        ts.slotNo = nSlotNo;
        SendGenericCommand(ts, ClientCommon.ClientCommandName.TradeRegisterInventory, true, false);
    }

    /// <summary>
    /// Works only from m_nTmpSlotNo and m_nTmpCnt set by the last SendTradeRegisterInventory, so a
    /// second register sent before this reply would overwrite them.
    /// </summary>
    public void ResponseTradeRegisterInventory(TradeRegisterInventoryResponseBody response) {
        InventorySlot tempSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find (a => a.SlotNo == m_nTmpSlotNo);
        bool bUse = false;

        // Item type 1 leaves the inventory at once and bUse stays false.
        if (tempSlot.SlotItemType == 1) {
            Config.instance.SelectedPlayCharacter.InventoryList.Remove (tempSlot);
        } else if (tempSlot.SlotItemType == 2) {
            // Find returns the same object as tempSlot, so this compares the slot's count now with
            // the count saved at send time. Example: a stack of 5 saved as 5 is still 5, so the
            // else branch removes it; had it grown to 7, 7 != 5 and the count drops to 2.
            if (tempSlot.Count > 1 && Config.instance.SelectedPlayCharacter.InventoryList.Find (a => a.SlotNo == m_nTmpSlotNo).Count != m_nTmpCnt) {
                Config.instance.SelectedPlayCharacter.InventoryList.Find (a => a.SlotNo == m_nTmpSlotNo).Count -= m_nTmpCnt;
            } else {
                Config.instance.SelectedPlayCharacter.InventoryList.Remove (tempSlot);
            }

            // bUse is true only for type 2, and it is passed on to the view.
            bUse = true;
        }

        // The trade-side slot takes the server's trade slot number, shares the same SlotItem
        // object and uses the count saved at send time.
        InventorySlot tmp = new InventorySlot () {
            SlotNo = response.tradeSlotNo,
            SlotItem = tempSlot.SlotItem,
            SlotItemType = tempSlot.SlotItemType,
            Count = m_nTmpCnt
        };

        m_DealSlot.Add (tmp);
        // Maps trade slot number to original inventory slot number so a cancel can restore it;
        // Dictionary.Add throws if that trade slot number is already a key.
        m_DealSlotNoDic.Add (response.tradeSlotNo, m_nTmpSlotNo);
        _view.UpdateTradeRegisterInventory (tmp, response.tradeSlotNo, bUse);

        // Runs for every item type after the view update; List.Remove on a slot already removed
        // above returns false and changes nothing.
        Config.instance.SelectedPlayCharacter.InventoryList.Remove (tempSlot);
    }

    /// <summary>
    /// Only sends the amount; local gold is not changed here, and cancel and complete later set it
    /// from the server total.
    /// </summary>
    public void SendTradeRegisterGold(long lGold) {
        TradeRegisterGoldCommandBody ts = new TradeRegisterGoldCommandBody ();
        ts.gold = lGold;
        SendGenericCommand(ts, ClientCommon.ClientCommandName.TradeRegisterGold, true, false);
    }

    /// <summary>
    /// The response carries no body to apply.
    /// </summary>
    public void ResponseTradeRegisterGold() {
        _view.UpdateTradeRegisterGold ();
    }

    /// <summary>
    /// m_nDealSlotNo is the trade slot number that ResponseTradeDeleteInventory will look up.
    /// </summary>
    public void SendTradeDeleteInventory(int nSlotNo) {
        TradeDeleteInventoryCommandBody ts = new TradeDeleteInventoryCommandBody ();
        ts.tradeSlotNo = nSlotNo;
        m_nDealSlotNo = nSlotNo;
        SendGenericCommand(ts, ClientCommon.ClientCommandName.TradeDeleteInventory, true, false);
    }

    /// <summary>
    /// When no registered slot has m_nDealSlotNo, nothing local changes and only the view is
    /// updated.
    /// </summary>
    public void ResponseTradeDeleteInventory(TradeDeleteInventoryResponseBody response) {
        InventorySlot tempSlot = m_DealSlot.Find (match => match.SlotNo == m_nDealSlotNo);

        if (tempSlot != null) {
            // Copies the registered slot so the inventory gets its own object while the old one
            // leaves m_DealSlot.
            InventorySlot tmp = new InventorySlot () {
                SlotNo = tempSlot.SlotNo,
                SlotItem = tempSlot.SlotItem,
                SlotItemType = tempSlot.SlotItemType,
                Count = tempSlot.Count
            };

            // The item returns under the inventory slot number the server chose, not the one
            // stored in m_DealSlotNoDic.
            tmp.SlotNo = response.inventorySlotNo;
            Config.instance.SelectedPlayCharacter.InventoryList.Add (tmp);
            m_DealSlot.Remove (tempSlot);
            // Keeps the dictionary in step with m_DealSlot, which ResponseTradeCancel and
            // EventTradeCancel depend on.
            m_DealSlotNoDic.Remove (m_nDealSlotNo);
        }

        _view.UpdateTradeDeleteInventory (response.inventorySlotNo);
    }

    /// <summary>
    /// The reply comes to ResponseTradeCancel, and a cancel from the other side comes to
    /// EventTradeCancel.
    /// </summary>
    public void SendTradeCancel() {
        TradeCancelCommandBody ts = new TradeCancelCommandBody ();
        SendGenericCommand(ts, ClientCommon.ClientCommandName.TradeCancel, true, false);
    }

    /// <summary>
    /// A null response leaves gold as it is. Each registered slot is renumbered through
    /// m_DealSlotNoDic and put back: trade slot 0 mapped to inventory slot 12 returns as slot 12.
    /// The indexer throws KeyNotFoundException if a slot has no mapping, so both collections must
    /// stay in step.
    /// </summary>
    public void ResponseTradeCancel(TradeCancelResponseBody response) {
        if (response != null) {
            Config.instance.SelectedPlayCharacter.Gold = response.gold;
        }

        for (int i = 0; i < m_DealSlot.Count; i++) {
            InventorySlot temp = m_DealSlot [i];
            temp.SlotNo = m_DealSlotNoDic [temp.SlotNo];
            Config.instance.SelectedPlayCharacter.InventoryList.Add (temp);
        }

        // Both collections are emptied so the next trade starts with no registered slots and no
        // stale mappings.
        m_DealSlot.Clear ();
        m_DealSlotNoDic.Clear ();
        _view.UpdateTradeCancel ();
    }

    /// <summary>
    /// Lock, confirm and confirm-cancel send empty bodies; their responses only update the view.
    /// </summary>
    public void SendTradeLock() {
        TradeLockCommandBody ts = new TradeLockCommandBody ();
        SendGenericCommand(ts, ClientCommon.ClientCommandName.TradeLock, true, false);
    }

    public void ResponseTradeLock() {
        _view.UpdateTradeLock ();
    }

    public void SendTradeConfirm() {
        TradeConfirmCommandBody ts = new TradeConfirmCommandBody ();
        SendGenericCommand(ts, ClientCommon.ClientCommandName.TradeConfirm, true, false);
    }

    public void ResponseTradeConfirm() {
        _view.UpdateTradeConfirm ();
    }

    public void SendTradeConfirmCancel() {
        TradeConfirmCancelCommandBody ts = new TradeConfirmCancelCommandBody ();
        SendGenericCommand(ts, ClientCommon.ClientCommandName.TradeConfirmCancel, true, false);
    }

    public void ResponseTradeConfirmCancel() {
        _view.UpdateTradeConfirmCancel ();
    }

    /// <summary>
    /// Maps the index to a text key in Config.instance.Dic and shows it as a centered toast.
    /// Indexes 1 and 3 share a key, as do 6 and 7, and any index not listed shows nothing.
    /// </summary>
    public void TradeExceptionMessage(int nMessageIndex) {
        switch(nMessageIndex) {
        case 0:
            _view.DisplayToastMessage (Config.instance.Dic ["A22_TXT_033"], 0, ToastPosition.Center);
            break;
        case 1:
            _view.DisplayToastMessage (Config.instance.Dic ["A22_TXT_036"], 0, ToastPosition.Center);
            break;
        case 2:
            _view.DisplayToastMessage (Config.instance.Dic ["A22_TXT_037"], 0, ToastPosition.Center);
            break;
        case 3:
            _view.DisplayToastMessage (Config.instance.Dic ["A22_TXT_036"], 0, ToastPosition.Center);
            break;
        case 4:
            _view.DisplayToastMessage (Config.instance.Dic ["A22_TXT_041"], 0, ToastPosition.Center);
            break;
        case 5:
            _view.DisplayToastMessage (Config.instance.Dic ["A22_TXT_040"], 0, ToastPosition.Center);
            break;
        case 6:
            _view.DisplayToastMessage (Config.instance.Dic ["A22_TXT_042"], 0, ToastPosition.Center);
            break;
        case 7:
            _view.DisplayToastMessage (Config.instance.Dic ["A22_TXT_042"], 0, ToastPosition.Center);
            break;
        case 8:
            _view.DisplayToastMessage (Config.instance.Dic ["A22_TXT_043"], 0, ToastPosition.Center);
            break;
        case 9:
            _view.DisplayToastMessage (Config.instance.Dic ["A22_TXT_044"], 0, ToastPosition.Center);
            break;
        case 99:
            _view.DisplayToastMessage (Config.instance.Dic ["A22_TXT_039"], 0, ToastPosition.Center);
            break;
        }
    }

    /// <summary>
    /// The other party's name from the event is all the view receives.
    /// </summary>
    public void EventTradeBegin(SEBTradeBeginEventBody eventBody) {
        _view.EventTradeBegin (eventBody.name);
    }

    public void EventTradeAccept() {
        _view.UpdateEventTradeAccept ();
    }

    public void EventTradeReject() {
        _view.UpdateEventTradeReject ();
    }

    /// <summary>
    /// Builds a display-only slot for the item the other party registered; it goes into neither the
    /// inventory nor m_DealSlot. Type 1 gives one gear, type 2 gives an item with Owned false and
    /// the event's count, and any other type passes null to the view.
    /// </summary>
    public void EventTradeRegisterInventory(SEBTradeRegisterInventoryEventBody eventBody) {
        InventorySlot tmp = null;

        if (eventBody.type == 1) {
            PDAccountHeroGearEx pd = eventBody.accountHeroGear;
            HeroGear gear = MakeHeroGear (pd);

            tmp = new InventorySlot () {
                SlotNo = eventBody.tradeSlotNo,
                SlotItem = gear,
                SlotItemType = eventBody.type,
                Count = 1
            };
        } else if (eventBody.type == 2) {
            HeroItem item = new HeroItem () {
                ItemId = eventBody.itemId,
                Owned = false
            };

            tmp = new InventorySlot () {
                SlotNo = eventBody.tradeSlotNo,
                SlotItem = item,
                SlotItemType = eventBody.type,
                Count = eventBody.count
            };
        }

        _view.UpdateEventTradeRegisterInventory (tmp, eventBody.tradeSlotNo);
    }

    /// <summary>
    /// The view receives the other party's gold amount; local gold is unchanged.
    /// </summary>
    public void EventTradeRegisterGold(SEBTradeRegisterGoldEventBody eventBody) {
        _view.UpdateEventTradeRegisterGold (eventBody.gold);
    }

    /// <summary>
    /// Only the trade slot number is passed; local deal state belongs to the player's own slots and
    /// is left alone.
    /// </summary>
    public void EventDeleteInventory(SEBTradeDeleteInventoryEventBody eventBody) {
        _view.UpdateEventDeleteInventory (eventBody.tradeSlotNo);
    }

    /// <summary>
    /// Restores the player's registered slots exactly as ResponseTradeCancel does, for a cancel
    /// that arrives as a server event.
    /// </summary>
    public void EventTradeCancel(SEBTradeCancelEventBody eventBody) {
        if (eventBody != null) {
            Config.instance.SelectedPlayCharacter.Gold = eventBody.gold;
        }

        for (int i = 0; i < m_DealSlot.Count; i++) {
            InventorySlot temp = m_DealSlot [i];
            temp.SlotNo = m_DealSlotNoDic [temp.SlotNo];
            Config.instance.SelectedPlayCharacter.InventoryList.Add (temp);
        }

        m_DealSlot.Clear ();
        m_DealSlotNoDic.Clear ();
        _view.UpdateEventTradeCancel ();
    }

    public void EventTradeLock() {
        _view.UpdateEventTradeLock ();
    }

    /// <summary>
    /// With a null body only the view refreshes; otherwise gold is set to the server total, gears
    /// are rebuilt first so slots can find them, and each changed slot is applied.
    /// </summary>
    public void EventTradeComplete(SEBTradeCompleteEventBody eventBody) {
        if (eventBody != null) {
            Config.instance.SelectedPlayCharacter.Gold = eventBody.gold;

            List<HeroGear> gearList = new List<HeroGear>();

            for (int j = 0; j < eventBody.gears.Length; j++) {
                HeroGear gear = MakeHeroGear (eventBody.gears [j]);
                gearList.Add (gear);
            }

            for (int i = 0; i < eventBody.changeInventorySlots.Length; i++) {
                // A null result means the server filled a slot the client does not have yet.
                InventorySlot temp = Config.instance.SelectedPlayCharacter.InventoryList.Find (a => a.SlotNo == eventBody.changeInventorySlots [i].slotNo);

                if (eventBody.changeInventorySlots [i].inventoryItemType == 1) {
                    if (temp == null) {
                        // The slot's gear id is turned into a string to match AccountHeroGearId;
                        // gear slots that already exist are left untouched.
                        HeroGear findG = gearList.Find (a => a.AccountHeroGearId == eventBody.changeInventorySlots [i].eq_accountHeroGearId.ToString ());

                        InventorySlot tmp = new InventorySlot () {
                            SlotNo = eventBody.changeInventorySlots [i].slotNo,
                            SlotItem = findG,
                            SlotItemType = 1,
                            Count = 1
                        };

                        Config.instance.SelectedPlayCharacter.InventoryList.Add (tmp);
                    }
                } else if (eventBody.changeInventorySlots [i].inventoryItemType == 2) {
                    if (temp == null) {
                        HeroItem findC = new HeroItem () {
                            ItemId = eventBody.changeInventorySlots [i].cm_itemId,
                            Owned = eventBody.changeInventorySlots [i].cm_owned
                        };

                        temp = new InventorySlot () {
                            SlotNo = eventBody.changeInventorySlots [i].slotNo,
                            SlotItem = findC,
                            SlotItemType = eventBody.changeInventorySlots [i].inventoryItemType,
                            Count = eventBody.changeInventorySlots [i].cm_count
                        };

                        Config.instance.SelectedPlayCharacter.InventoryList.Add (temp);
                    } else if (temp.SlotItemType == eventBody.changeInventorySlots [i].inventoryItemType) {
                        if ((temp.SlotItem as HeroItem).ItemId == eventBody.changeInventorySlots [i].cm_itemId) {
                            temp.Count = eventBody.changeInventorySlots [i].cm_count;
                        }
                    }

                    // Runs for new and existing item slots alike, so a matching slot can be added
                    // to MarbleInventorySlotList on each completion.
                    HeroItem findT = temp.SlotItem as HeroItem;

                    if (IsItemUsePopup (findT.Item.ItemType)) {
                        MarbleInventorySlotList.Add (temp);
                    }
                }
            }

            // Deal state is cleared without restoring anything, since completed items have left
            // the inventory.
            m_DealSlot.Clear ();
            m_DealSlotNoDic.Clear ();
        }

        _view.UpdateIllustButton ();
        _view.UpdateEventTradeComplete ();
    }

    /// <summary>
    /// The entry must exist in DailyActiveEntryList. For ObjectType 1 the count is ObjectValue / 60
    /// with integer division, so 150 gives 2; other types copy ObjectCount.
    /// </summary>
    public void EventDailyActiveEntry(SEBDailyActiveEntryEventBody eventBody) {
        DailyActiveEntry entry = Config.instance.DailyActiveEntryList.Find (a => a.EntryId == eventBody.entryId);

        if (entry.ObjectType == 1) {
            entry.CurrentObjectCount = entry.ObjectValue / 60;
        } else {
            entry.CurrentObjectCount = entry.ObjectCount;
        }

        _view.OpenDailyActiveResPopup (entry);
        _view.NoticeActiveReward ();
    }

    /// <summary>
    /// m_nSelectedVip tells ResponseAcquireVipLevelReward which level to mark as claimed.
    /// </summary>
    public void SendAcquireVipLevelReward(int nSelectedVip) {
        AcquireVipLevelRewardCommandBody vls = new AcquireVipLevelRewardCommandBody ();
        m_nSelectedVip = nSelectedVip;
        vls.vipLevel = nSelectedVip;
        SendGenericCommand(vls, ClientCommon.ClientCommandName.AcquireVipLevelReward, true, false);
    }

    /// <summary>
    /// The level saved at send time is marked not rewardable, and star essence and magic powder are
    /// replaced with server totals rather than added to.
    /// </summary>
    public void ResponseAcquireVipLevelReward(AcquireVipLevelRewardResponseBody response) {
        VIPLevel temp = Config.instance.VIPLevelList.Find (a => a.VipLevel == m_nSelectedVip);
        temp.SetRewardable (false);
        Config.instance.SelectedPlayCharacter.StarEssense = response.starEssence;
        Config.instance.SelectedPlayCharacter.MagicPowder = response.magicPowder;

        for (int i = 0; i < response.changedInventorySlots.Length; i++) {
            // A slot missing locally is created with a HeroItem built from the cm_ fields,
            // whatever the packet's item type.
            InventorySlot temp2 = Config.instance.SelectedPlayCharacter.InventoryList.Find (a => a.SlotNo == response.changedInventorySlots [i].slotNo);

            if (temp2 == null) {
                temp2 = new InventorySlot () {
                    SlotNo = response.changedInventorySlots [i].slotNo,
                    SlotItemType = response.changedInventorySlots [i].inventoryItemType,
                    SlotItem = new HeroItem () {
                        ItemId = response.changedInventorySlots [i].cm_itemId,
                        Owned = response.changedInventorySlots [i].cm_owned
                    },
                    Count = response.changedInventorySlots [i].cm_count
                };

                Config.instance.SelectedPlayCharacter.InventoryList.Add (temp2);

                // Only item-type slots are checked with IsItemUsePopup for
                // MarbleInventorySlotList.
                if (temp2.SlotItemType == 2) {
                    HeroItem item = temp2.SlotItem as HeroItem;

                    if (IsItemUsePopup (item.Item.ItemType)) {
                        MarbleInventorySlotList.Add (temp2);
                    }
                }
            } else if (temp2.SlotItemType == response.changedInventorySlots [i].inventoryItemType &&
                       (temp2.SlotItem as HeroItem).ItemId == response.changedInventorySlots [i].cm_itemId) {
                temp2.Count = response.changedInventorySlots [i].cm_count;

                if (temp2.SlotItemType == 2) {
                    HeroItem item = temp2.SlotItem as HeroItem;

                    if (IsItemUsePopup (item.Item.ItemType)) {
                        MarbleInventorySlotList.Add (temp2);
                    }
                }
            }
        }

        // Each changed pet becomes a new PetInventorySlot owned by the selected character; slots
        // are appended without removing an existing slot of the same number.
        for (int i = 0; i < response.changedPetInventorySlots.Length; i++) {
            PDAccountHeroPetEx pdHeroPet = response.changedPetInventorySlots[i];
            PetInventorySlot addPet = new PetInventorySlot(
                response.changedPetInventorySlots[i].inventorySlotNo,
                new HeroPet(
                    Config.instance.SelectedPlayCharacter.CharacterAccountId,
                    pdHeroPet.accountHeroPetId.ToString(),
                    pdHeroPet.petId,
                    pdHeroPet.level,
                    pdHeroPet.owned,
                    pdHeroPet.optDodge,
                    pdHeroPet.optDamageReflection,
                    pdHeroPet.optHPAmp,
                    pdHeroPet.optHpPerHit,
                    pdHeroPet.optAddDamage,
                    pdHeroPet.optDamageReduction,
                    pdHeroPet.optMaxHP,
                    pdHeroPet.optAccuracy,
                    pdHeroPet.optPhysicalOffenseAmp,
                    pdHeroPet.optMagicalOffenseAmp,
                    pdHeroPet.optPhysicalDefenseAmp,
                    pdHeroPet.optMagicalDefenseAmp));

            Config.instance.SelectedPlayCharacter.PetInventorySlotList.Add (addPet);
        }

        _view.UpdateAcquireVipLevelReward ();
    }
    #endregion

    #region Market
    /// <summary>
    /// Every argument is copied into the matching command field unchanged; the results arrive in
    /// ResponseSearchMarketProducts.
    /// </summary>
    public void SendSearchMarketProducts(bool bNameAsc, bool bPriceAsc, bool bTierAsc, bool bPerPriceAsc, int nCategoryId1, int nCategoryId2, int nCategoryId3, int nPage, int nPaymentMoneyType, int nRowsPerPage, int nSearchGrade, string sSearchWord) {
        SearchMarketProductsCommandBody smp = new SearchMarketProductsCommandBody ();
        smp.bSortNameAsc = bNameAsc;
        smp.bSortPriceAsc = bPriceAsc;
        smp.bSortTierAsc = bTierAsc;
        smp.bSortUnitPriceAsc = bPerPriceAsc;
        smp.nCategoryId1 = nCategoryId1;
        smp.nCategoryId2 = nCategoryId2;
        smp.nCategoryId3 = nCategoryId3;
        smp.nPage = nPage;
        smp.nPaymentMoneyType = nPaymentMoneyType;
        smp.nRowsPerPage = nRowsPerPage;
        smp.nSearchGrade = nSearchGrade;
        smp.sSearch = sSearchWord;

        SendGenericCommand(smp, ClientCommon.ClientCommandName.SearchMarketProducts, true, false);
    }

    /// <summary>
    /// Passes the product rows, the total count and the page number to the view for paging.
    /// </summary>
    public void ResponseSearchMarketProducts(SearchMarketProductsResponseBody searchMarketProductsResponseBody) {
        _view.UpdateSearchMarketProducts (searchMarketProductsResponseBody.searchMarketProductItems, searchMarketProductsResponseBody.totalCount, searchMarketProductsResponseBody.page);
    }

    /// <summary>
    /// productId must be a Guid string; new Guid throws FormatException otherwise.
    /// </summary>
    public void SendGearDetailMarketProduct(string productId) {
        GearDetailMarketProductCommandBody gd = new GearDetailMarketProductCommandBody ();
        gd.productId = new Guid (productId);
        SendGenericCommand(gd, ClientCommon.ClientCommandName.GearDetailMarketProduct, true, false);
    }

    /// <summary>
    /// The gear is rebuilt through MakeHeroGear, the same path used for trade gear.
    /// </summary>
    public void ResponseGearDetailMarketProduct(GearDetailMarketProductResponseBody gearDetailMarketProductResponseBody) {
        PDAccountHeroGearEx accountHeroGearEx = gearDetailMarketProductResponseBody.accountHeroGearEx;
        HeroGear gear = MakeHeroGear (accountHeroGearEx);

        _view.UpdateGearDetailMarketProduct (gear);
    }

    public void SendPetDetailMarketProduct(string productId) {
        PetDetailMarketProductCommandBody pd = new PetDetailMarketProductCommandBody ();
        pd.productId = new System.Guid (productId);
        SendGenericCommand(pd, ClientCommon.ClientCommandName.PetDetailMarketProduct, true, false);
    }

    /// <summary>
    /// The pet is built straight from the packet, with no inventory slot involved.
    /// </summary>
    public void ResponsePetDetailMarketProduct(PetDetailMarketProductResponseBody petDetailMarketProductResponseBody) {
        HeroPet heroPet = new HeroPet (petDetailMarketProductResponseBody.accountHeroPetEx);
        _view.UpdatePetDetailMarketProduct (heroPet);
    }

    public void SendBuyMarketProduct(string productId) {
        BuyMarketProductCommandBody bm = new BuyMarketProductCommandBody ();
        bm.productId = new System.Guid (productId);
        SendGenericCommand(bm, ClientCommon.ClientCommandName.BuyMarketProduct, true, false);
    }

    /// <summary>
    /// Applies each changed slot by type: 0 empties the slot, 1 replaces it with the bought gear,
    /// and 2 replaces it with a fresh item slot and refreshes the related view parts.
    /// </summary>
    public void ResponseBuyMarketProduct(BuyMarketProductResponseBody buyMarketProductResponseBody) {
        PDInventorySlot[] changedSlots = buyMarketProductResponseBody.changedInventorySlots;

        for (int i = 0; i < changedSlots.Length; i++) {
            if (changedSlots [i].inventoryItemType == 0) {
                Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll (item => item.SlotNo == changedSlots [i].slotNo);
            } else if (changedSlots [i].inventoryItemType == 1) {
                // With a null gear the gear slot is not updated.
                if (buyMarketProductResponseBody.accountHeroGear != null) {
                    PDAccountHeroGearEx accountHeroGear = buyMarketProductResponseBody.accountHeroGear;
                    HeroGear gear = MakeHeroGear (accountHeroGear);

                    InventorySlot gearSlot = new InventorySlot () {
                        Count = changedSlots [i].cm_count,
                        SlotNo = changedSlots [i].slotNo,
                        SlotItemType = changedSlots [i].inventoryItemType,
                        SlotItem = gear
                    };

                    // Removes any old slot with that number before adding, so each slot number
                    // appears only once.
                    Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll (slot => slot.SlotNo == changedSlots [i].slotNo);
                    Config.instance.SelectedPlayCharacter.InventoryList.Add (gearSlot);
                }
            } else if (changedSlots [i].inventoryItemType == 2) {
                InventorySlot find = Config.instance.SelectedPlayCharacter.InventoryList.Find (slot => slot.SlotNo == changedSlots [i].slotNo);

                if (find != null) {
                    // The item slot is always rebuilt rather than updated, so the count comes
                    // straight from the server.
                    Config.instance.SelectedPlayCharacter.InventoryList.Remove (find);   
                }

                HeroItem item = new HeroItem ();
                item.ItemId = changedSlots [i].cm_itemId;
                item.Owned = changedSlots [i].cm_owned;

                find = new InventorySlot ();
                find.SlotItem = item;
                find.SlotNo = changedSlots [i].slotNo;
                find.SlotItemType = changedSlots [i].inventoryItemType;
                find.Count = changedSlots [i].cm_count;

                Config.instance.SelectedPlayCharacter.InventoryList.Add (find);

                // 아이템 id의 13로 시작하는 경우 <b>성좌의 조각</b>
                if (changedSlots [i].cm_itemId.ToString().Substring(0, 2) == "13") {
                    _view.UpdateIllustButton ();
                }

                // 도발석인지 체크
                if (IsItemUsePopup(item.Item.ItemType)) {
                        MarbleInventorySlotList.Add (find);
                }

                // 공용뽑기용 카드
                if (item.ItemId == 27001 || item.ItemId == 27002) {
                    _view.UpdateCharacterButton ();
                }

                // Redraws the potion slots only when the bought item matches one of the
                // character's two potion ids; both ids are passed.
                if(find.SlotItemId == Config.instance.SelectedPlayCharacter.ManualHpPotionId || find.SlotItemId == Config.instance.SelectedPlayCharacter.AutomaticHpPotionId) {
                    _view.SetHpPotionSlot (Config.instance.SelectedPlayCharacter.AutomaticHpPotionId, Config.instance.SelectedPlayCharacter.ManualHpPotionId);
                }
            }
        }

        // A bought pet replaces any pet slot with the same number, so each slot number stays
        // unique.
        if (buyMarketProductResponseBody.accountHeroPet != null) {
            HeroPet heroPet = new HeroPet (buyMarketProductResponseBody.accountHeroPet);
            int slotNo = buyMarketProductResponseBody.accountHeroPet.inventorySlotNo;

            PetInventorySlot temp = new PetInventorySlot (slotNo, heroPet);
            Config.instance.SelectedPlayCharacter.PetInventorySlotList.RemoveAll (match => match.SlotNo == slotNo);
            Config.instance.SelectedPlayCharacter.PetInventorySlotList.Add (temp);
        }

        // Dia and gold are set to server totals after all slot changes.
        Config.instance.SelectedPlayCharacter.SetDia (buyMarketProductResponseBody.dia);
        Config.instance.SelectedPlayCharacter.Gold = buyMarketProductResponseBody.gold;

        _view.UpdateBuyMarketProduct ();
    }

    public void NotFoundProduct() {
        _view.NotFoundProduct ();
    }

    /// <summary>
    /// Each argument is copied into the command. For type 3 the pet id comes from the pet slot
    /// numbered nInvenSlotNo, which must exist and hold a Guid-formatted id.
    /// </summary>
    public void SendAddMarketProduct(int nCount, int nInvenSlotNo, int nPaymentType, long lPrice, int nType, int nUnownGold) {
        AddMarketProductCommandBody ap = new AddMarketProductCommandBody ();

        ap.cm_Count = nCount;
        ap.InventorySlotNo = nInvenSlotNo;
        ap.paymentMoneyType = nPaymentType;
        ap.price = lPrice;
        ap.type = nType; 
        ap.unOwnGold = nUnownGold;

        if (nType == 3) {
            ap.accountHeroPetId = new System.Guid (Config.instance.SelectedPlayCharacter.PetInventorySlotList.Find(match=>match.SlotNo==nInvenSlotNo).HeroPet.AccountHeroPetId);
        }

        SendGenericCommand (ap, ClientCommon.ClientCommandName.AddMarketProduct, true, false);
    }
    #endregion
}
