/*
 * Request and response handlers for the market, battle and game settings, money buffs, teleport
 * confirmation, achievements and the daily and suppression quests. Each Send method fills a
 * command body and passes it to SendGenericCommand, and the matching Response or Event method
 * writes the server's result into Config.instance.SelectedPlayCharacter (or Config lists) and then
 * refreshes _view. Several sends keep what they asked for in fields (m_lootList, gmPrefSettingType
 * and gmPrefSettingValue, m_acntList, m_nBuffId, teleportSameCommandBody), and the matching
 * response reads those fields back, so each response applies whatever the latest send stored.
 * Inventory updates find local slots by slot number, then remove and re-add them or change their
 * count in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;

public partial class GameUIController
{
    /// <summary>
    /// Applies the changed inventory slots returned after listing a product. A type 0 slot is
    /// dropped from the local list, a type 1 slot is skipped, and a type 2 slot is rebuilt from the
    /// packet. After the loop, gold is set to the server's total and the market view is refreshed.
    /// </summary>
    public void ResponseAddMarketProduct(AddMarketProductResponseBody addMarketProductResponseBody)
    {
        PDInventorySlot pPDInventorySlot;
        for (int i = 0; i < addMarketProductResponseBody.changedInventorySlots.Length; i++)

        {
            pPDInventorySlot = addMarketProductResponseBody.changedInventorySlots[i];

            if (pPDInventorySlot.inventoryItemType == 0)
            {
                // The code expects a local slot with this number to exist. Its item id is read
                // before the RemoveAll below because once the slot is removed the id can't be
                // looked up.
                int nHpPotionId = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == pPDInventorySlot.slotNo).SlotItemId;

                Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll(a => a.SlotNo == pPDInventorySlot.slotNo);

                // The potion slots are redrawn only when the removed item was one of the two
                // configured HP potions. The automatic id is passed first, then the manual id.
                if (nHpPotionId == Config.instance.SelectedPlayCharacter.ManualHpPotionId || nHpPotionId == Config.instance.SelectedPlayCharacter.AutomaticHpPotionId)
                {
                    _view.SetHpPotionSlot(Config.instance.SelectedPlayCharacter.AutomaticHpPotionId, Config.instance.SelectedPlayCharacter.ManualHpPotionId);
                }
            }

            else if (pPDInventorySlot.inventoryItemType == 1)
            {
                continue;
            }

            else if (pPDInventorySlot.inventoryItemType == 2)
            {
                InventorySlot inventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == pPDInventorySlot.slotNo);
                inventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(slot => slot.SlotNo == pPDInventorySlot.slotNo);
                // If no local slot had this number, the new slot is simply added. If one did, it
                // is removed first so the number appears only once.
                if (inventorySlot != null)
                    Config.instance.SelectedPlayCharacter.InventoryList.Remove(inventorySlot);

                // A new HeroItem and slot are built from the packet rather than changing the old
                // slot, so the id, owned flag and count all take the server's values.
                HeroItem heroItem = new HeroItem();
                heroItem.ItemId = pPDInventorySlot.cm_itemId;
                heroItem.Owned = pPDInventorySlot.cm_owned;

                inventorySlot = new InventorySlot();
                inventorySlot.SlotItem = heroItem;
                inventorySlot.SlotNo = pPDInventorySlot.slotNo;
                inventorySlot.SlotItemType = pPDInventorySlot.inventoryItemType;
                inventorySlot.Count = pPDInventorySlot.cm_count;

                Config.instance.SelectedPlayCharacter.InventoryList.Add(inventorySlot);

                // Compares the first two characters of the decimal item id with "13". For example,
                // 130025 gives "13" and matches, while 31002 gives "31" and doesn't. Substring(0,
                // 2) needs an id of at least two decimal digits.
                if (pPDInventorySlot.cm_itemId.ToString().Substring(0, 2) == "13")
                {
                    _view.UpdateIllustButton();
                }

                // Only item ids 27001 and 27002 refresh the character button.
                if (heroItem.ItemId == 27001 || heroItem.ItemId == 27002)
                {
                    _view.UpdateCharacterButton();
                }

                // Checks the newly added slot's item id against both configured potion ids, and
                // redraws the potion slots when either one matches.
                if (inventorySlot.SlotItemId == Config.instance.SelectedPlayCharacter.ManualHpPotionId || inventorySlot.SlotItemId == Config.instance.SelectedPlayCharacter.AutomaticHpPotionId)
                {
                    _view.SetHpPotionSlot(Config.instance.SelectedPlayCharacter.AutomaticHpPotionId, Config.instance.SelectedPlayCharacter.ManualHpPotionId);
                }
            }
        }

        // Gold is overwritten with the server's value, not adjusted by a difference.
        Config.instance.SelectedPlayCharacter.Gold = addMarketProductResponseBody.gold;
        _view.UpdateAddMarketProduct();
    }

    #region 시장 : 상품 목록

    /// <summary>
    /// Sends an empty command body. The product list comes back through ResponseMarketProducts,
    /// which hands it to the view unchanged.
    /// </summary>
    public void SendMarketProducts()
    {
        MarketProductsCommandBody bodyData = new MarketProductsCommandBody();
        SendGenericCommand(bodyData, ClientCommandName.MarketProducts, true);
    }

    public void ResponseMarketProducts(MarketProductsResponseBody marketProductsResponseBody)
    {
        _view.UpdateMarketProducts(marketProductsResponseBody.marketProductItems);
    }

    #endregion

    #region 시장 : 단일 상품 정보

    /// <summary>
    /// new Guid parses the string and throws FormatException for text that isn't in a GUID format,
    /// so nothing is sent in that case.
    /// </summary>
    public void SendMarketProduct(string productId)
    {
        MarketProductCommandBody bodyData = new MarketProductCommandBody();
        bodyData.productId = new Guid(productId);
        SendGenericCommand(bodyData, ClientCommandName.MarketProduct, true);
    }

    /// <summary>
    /// Passes the single product item to the view without changing any local state.
    /// </summary>
    public void ResponseMarketProduct(MarketProductResponseBody marketProductResponseBody)
    {
        _view.UpdateMarketProduct(marketProductResponseBody.marketProductItem);
    }

    #endregion

    #region 시장 : 판매 등록 취소

    /// <summary>
    /// Same GUID parsing as SendMarketProduct, so a malformed id throws before any command is sent.
    /// </summary>
    public void SendCancelMarketProduct(string productId)
    {
        CancelMarketProductCommandBody bodyData = new CancelMarketProductCommandBody();
        bodyData.productId = new Guid(productId);
        SendGenericCommand(bodyData, ClientCommandName.CancelMarketProduct, true);
    }

        /// <summary>
        /// Puts the inventory back after a listing is cancelled. Type 0 slots are removed. Type 1
        /// slots are rebuilt as gear from the response-level accountHeroGear. Type 2 slots are
        /// rebuilt as items, the same way the add response does it. A returned pet and the gold
        /// total are then applied, and the view is refreshed.
        /// </summary>
        public void ResponseCancelMarketProduct(CancelMarketProductResponseBody cancelMarketProductResponseBody)
    {
        PDInventorySlot[] changedSlots = cancelMarketProductResponseBody.changedInventorySlots;
        for (int index = 0; index < changedSlots.Length; ++index)
        {
            // The item type is cast to int so it can be compared with the numbers 0, 1 and 2.
            if ((int)changedSlots[index].inventoryItemType == 0)
            {
                Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll(item => item.SlotNo == changedSlots[index].slotNo);
            }
            else if ((int)changedSlots[index].inventoryItemType == 1)
            {
                // When the response carries no accountHeroGear, a type 1 slot keeps its local
                // state unchanged.
                if (cancelMarketProductResponseBody.accountHeroGear != null)
                {
                    var temp = Config.instance.SelectedPlayCharacter.InventoryList.Find(slot => slot.SlotNo == changedSlots[index].slotNo);
                    var item = cancelMarketProductResponseBody.accountHeroGear;
                    if (temp != null)
                        Config.instance.SelectedPlayCharacter.InventoryList.Remove(temp);
                    // The gear comes from the single accountHeroGear on the response, not from the
                    // slot packet. The slot packet supplies only the count, number and type.
                    HeroGear gear = this.MakeHeroGear(item);
                    temp = new InventorySlot()
                    {
                        Count = changedSlots[index].cm_count,
                        SlotNo = changedSlots[index].slotNo,
                        SlotItemType = changedSlots[index].inventoryItemType,
                        SlotItem = gear
                    };
					Config.instance.SelectedPlayCharacter.InventoryList.Add(temp);
                }

            }
            else if ((int)changedSlots[index].inventoryItemType == 2)
            {
                // The slot found here is removed before the new one is added, so each slot
                // number appears in the list once.
                var temp = Config.instance.SelectedPlayCharacter.InventoryList.Find(slot => slot.SlotNo == changedSlots[index].slotNo);
                if (temp != null)
                    Config.instance.SelectedPlayCharacter.InventoryList.Remove(temp);
                HeroItem heroItem = new HeroItem();
                heroItem.ItemId = changedSlots[index].cm_itemId;
                heroItem.Owned = changedSlots[index].cm_owned;
                temp = new InventorySlot();
                temp.SlotItem = heroItem;
                temp.SlotNo = changedSlots[index].slotNo;
                temp.SlotItemType = changedSlots[index].inventoryItemType;
                temp.Count = changedSlots[index].cm_count;
                Config.instance.SelectedPlayCharacter.InventoryList.Add(temp);
                // Same id-prefix, character-button and potion checks as in
                // ResponseAddMarketProduct, applied to the rebuilt type 2 slot.
                if (changedSlots[index].cm_itemId.ToString().Substring(0, 2) == "13")
                {
                    _view.UpdateIllustButton();
                }
                if (heroItem.ItemId == 27001 || heroItem.ItemId == 27002)
                {
                    _view.UpdateCharacterButton();
                }

                if (temp.SlotItemId == Config.instance.SelectedPlayCharacter.ManualHpPotionId || temp.SlotItemId == Config.instance.SelectedPlayCharacter.AutomaticHpPotionId)
                {
                    _view.SetHpPotionSlot(Config.instance.SelectedPlayCharacter.AutomaticHpPotionId, Config.instance.SelectedPlayCharacter.ManualHpPotionId);
                }
            }
        }
        // A returned pet replaces any pet entry with the same slot number. RemoveAll runs before
        // Add, which keeps one entry per pet slot.
        if (cancelMarketProductResponseBody.accountHeroPet != null)
        {
            HeroPet heroPet = new HeroPet(cancelMarketProductResponseBody.accountHeroPet);
            int slotNo = cancelMarketProductResponseBody.accountHeroPet.inventorySlotNo;
            PetInventorySlot petInventorySlot = new PetInventorySlot(slotNo, heroPet);
            Config.instance.SelectedPlayCharacter.PetInventorySlotList.RemoveAll(match =>match.SlotNo == slotNo);
            Config.instance.SelectedPlayCharacter.PetInventorySlotList.Add(petInventorySlot);
        }
        // Gold is set to the server's total after all slot and pet changes have been applied.
        Config.instance.SelectedPlayCharacter.Gold = cancelMarketProductResponseBody.gold;
        _view.UpdateCancelMarketProduct();
    }

    #endregion

    #region 시장 : 결산금 받기

    /// <summary>
    /// Parses the product id the same way as the other market sends. The reply updates only
    /// currency.
    /// </summary>
    public void SendReceivedMarketProduct(string productId)
    {
        ReceivedMarketProductCommandBody bodyData = new ReceivedMarketProductCommandBody();
        bodyData.productId = new Guid(productId);
        SendGenericCommand(bodyData, ClientCommandName.ReceivedMarketProduct, true);
    }

    /// <summary>
    /// Both dia (through SetDia) and gold take the absolute values from the server; no inventory is
    /// touched.
    /// </summary>
    public void ResponseReceivedMarketProduct(ReceivedMarketProductResponseBody receivedMarketProductResponseBody)
    {
        Config.instance.SelectedPlayCharacter.SetDia(receivedMarketProductResponseBody.dia);
        Config.instance.SelectedPlayCharacter.Gold = receivedMarketProductResponseBody.gold;
        _view.UpdateReceivedMarketProduct();
    }

    #endregion

    #region 시장 : 로그 목록

    /// <summary>
    /// The command body has no fields, so the server decides which log entries are returned.
    /// </summary>
    public void SendMarketProductLogs()
    {
        MarketProductLogsCommandBody bodyData = new MarketProductLogsCommandBody();

        SendGenericCommand(bodyData, ClientCommandName.MarketProductLogs, true);
    }

    /// <summary>
    /// The log items go straight to the view. Nothing local is stored.
    /// </summary>
    public void ResponseMarketProductLogs(MarketProductLogsResponseBody marketProductLogsResponseBody)
    {
        _view.UpdateMarketProductLogs(marketProductLogsResponseBody.marketProductLogItems);
    }

    #endregion

    #region 시장 : 이벤트 처리

    /// <summary>
    /// Only shows a sold notice. It changes no local gold or inventory.
    /// </summary>
    public void EventSoldMarketProduct()
    {
        _view.NoticeProductSold(true);
    }

    #endregion

    #region 업적 달성 이벤트

    /// <summary>
    /// OwnDia and AchievePoint are overwritten, and UpdateAcquireAchieve runs before any entry is
    /// marked complete. Each accomplished entry is then searched for across AchieveMasterList in
    /// order. The first master that returns a non-null AccountHeroAchieveEntry has that entry
    /// marked completed, and the break stops the search there. Entries that no master matches are
    /// left alone. The view finally receives the raw entry array.
    /// </summary>
    public void EventAchieveAccomplishedEventHandler(SEBAchieveAccomplishedEventBody achieveAccomplishedEventBody)
    {
        Config.instance.SelectedPlayCharacter.OwnDia = achieveAccomplishedEventBody.ownDia;
        Config.instance.SelectedPlayCharacter.AchievePoint = achieveAccomplishedEventBody.achievePoint;
        _view.UpdateAcquireAchieve();

        for (int i = 0; i < achieveAccomplishedEventBody.entries.Length; i++)
        {
            AccountHeroAchieveEntry entry = null;
            for(int j = 0; j < Config.instance.AchieveMasterList.Count; j++)
            {
                // GetAccountHeroAchieveEntry returns null for masters that don't hold this entry,
                // which moves the search on to the next master.
                entry = Config.instance.AchieveMasterList[j].GetAccountHeroAchieveEntry(achieveAccomplishedEventBody.entries[i]);
                if(entry != null)
                {
                    entry.Completed = true;
                    break;
                }
            }
        }

        _view.DisplayAchieveAccomplishedEvent(achieveAccomplishedEventBody.entries);
    }

    #endregion

    #region 설정 : 전투 설정 > 물약 자동 사용

    /// <summary>
    /// The chained assignment sets the local rate and the command field to the same value before
    /// sending. The response handler is empty, so the local value stays set whatever the server
    /// answers.
    /// </summary>
    public void SendPotionAutoRateBattleSetting(int nPer)
    {
        PotionAutoRateBattleSettingCommandBody commandBody = new PotionAutoRateBattleSettingCommandBody();

        Config.instance.SelectedPlayCharacter.HpPotionAutoRate = commandBody.hpPotionAutoRate = nPer;

        SendGenericCommand(commandBody, ClientCommandName.PotionAutoRateBattleSetting, true);
    }

    /// <summary>
    /// Nothing to apply here, because the local rate was already changed in
    /// SendPotionAutoRateBattleSetting.
    /// </summary>
    public void ResponsePotionAutoRateBattleSetting()
    {

    }

    #endregion

    #region 설정 : 전투 설정 > 전투중 습득

    /// <summary>
    /// The list must hold at least 10 flags, in the index order used below: gear grades 1 to 5,
    /// then jewel, potion, gold, monster essence and other. Only the reference is stored in
    /// m_lootList, so changes a caller makes to the same list before the response arrives are what
    /// ResponseLootingBattleSetting copies.
    /// </summary>
    public void SendLootingBattleSetting(List<bool> list)
    {
        m_lootList = list;

        LootingBattleSettingCommandBody commandBody = new LootingBattleSettingCommandBody();
        commandBody.isLootGearGrade1 = list[0];
        commandBody.isLootGearGrade2 = list[1];
        commandBody.isLootGearGrade3 = list[2];
        commandBody.isLootGearGrade4 = list[3];
        commandBody.isLootGearGrade5 = list[4];
        commandBody.isLootJewel = list[5];
        commandBody.isLootPotion = list[6];
        commandBody.isLootGold = list[7];
        commandBody.isLootMonsterEssense = list[8];
        commandBody.isLootEtc = list[9];

        SendGenericCommand(commandBody, ClientCommandName.LootingBattleSetting, true);
    }

    /// <summary>
    /// The character's loot flags change only here, once the server answers. They are copied from
    /// m_lootList using the same index order as the send.
    /// </summary>
    public void ResponseLootingBattleSetting()
    {
        Config.instance.SelectedPlayCharacter.IsLootGearGrade1 = m_lootList[0];
        Config.instance.SelectedPlayCharacter.IsLootGearGrade2 = m_lootList[1];
        Config.instance.SelectedPlayCharacter.IsLootGearGrade3 = m_lootList[2];
        Config.instance.SelectedPlayCharacter.IsLootGearGrade4 = m_lootList[3];
        Config.instance.SelectedPlayCharacter.IsLootGearGrade5 = m_lootList[4];
        Config.instance.SelectedPlayCharacter.IsLootJewel = m_lootList[5];
        Config.instance.SelectedPlayCharacter.IsLootPotion = m_lootList[6];
        Config.instance.SelectedPlayCharacter.IsLootGold = m_lootList[7];
        Config.instance.SelectedPlayCharacter.IsLootMonsterEssense = m_lootList[8];
        Config.instance.SelectedPlayCharacter.IsLootEtc = m_lootList[9];
    }

    #endregion

    #region 게임 설정 : 캐릭터별 설정

    /// <summary>
    /// Starts from all four of the character's current refusal flags and overwrites only the one
    /// chosen by nType, so the server gets the full set with a single change. For example, nType 1
    /// with true sends whisperRefused = true and the other three unchanged. An nType outside 0 to 3
    /// sends the current values unchanged.
    /// </summary>
    public void SendGamePreferencesSetting(int nType, bool bValue)
    {
        GamePreferencesSettingCommandBody commandBody = new GamePreferencesSettingCommandBody();
        commandBody.partyInviteRefused = Config.instance.SelectedPlayCharacter.PartyInviteRefused; //파티 신청 허용유무
        commandBody.whisperRefused = Config.instance.SelectedPlayCharacter.WhisperRefused; //귓속말 거부 유무
        commandBody.tradeRequestRefused = Config.instance.SelectedPlayCharacter.TradeRequestRefused; //거래 신청 거부 유무
        commandBody.dualRequestRefused = Config.instance.SelectedPlayCharacter.DualRequestRefused;// 대련 신청 거부 유무
        switch (nType)
        {
            case 0: commandBody.partyInviteRefused = bValue; break;
            case 1: commandBody.whisperRefused = bValue; break;
            case 2: commandBody.tradeRequestRefused = bValue; break;
            case 3: commandBody.dualRequestRefused = bValue; break;
        }

        // The chosen type and value are kept so the response can apply the same single change
        // locally.
        gmPrefSettingType = nType;
        gmPrefSettingValue = bValue;
        SendGenericCommand(commandBody, ClientCommandName.GamePreferencesSetting, true);
    }

    /// <summary>
    /// Applies the stored value to the one flag picked by gmPrefSettingType. A type outside 0 to 3
    /// changes nothing locally.
    /// </summary>
    public void ResponseGamePreferencesSetting()
    {
        switch (gmPrefSettingType)
        {
            case 0: Config.instance.SelectedPlayCharacter.PartyInviteRefused = gmPrefSettingValue; break;//파티 신청 허용유무
            case 1: Config.instance.SelectedPlayCharacter.WhisperRefused = gmPrefSettingValue; break;//귓속말 거부 유무
            case 2: Config.instance.SelectedPlayCharacter.TradeRequestRefused = gmPrefSettingValue; break;//거래 신청 거부 유무
            case 3: Config.instance.SelectedPlayCharacter.DualRequestRefused = gmPrefSettingValue; break;//대련 신청 거부 유무
        }
    }

    #endregion

    #region 게임 설정 : 계정별 설정

    /// <summary>
    /// The list needs at least 4 flags: push, training time push, ranking change push and mail
    /// push. As with the loot settings, the reference is kept for the response.
    /// </summary>
    public void SendAccountPreferencesSetting(List<bool> list)
    {
        m_acntList = list;

        AccountPreferencesSettingCommandBody commandBody = new AccountPreferencesSettingCommandBody();
        commandBody.pushEnabled = list[0];
        commandBody.trainingTimePushEnabled = list[1];
        commandBody.arenaRankingChangePushEnabled = list[2];
        // Index 2 is sent as arenaRankingChangePushEnabled, and in the response it is stored into
        // FieldOfHonorRankingChangePushEnabled.
        commandBody.receiveMailPushEnabled = list[3];

        SendGenericCommand(commandBody, ClientCommandName.AccountPreferencesSetting, true);
    }

    /// <summary>
    /// The character's push flags are only updated here, from the list the latest send stored.
    /// </summary>
    public void ResponseAccountPreferencesSetting()
    {
        Config.instance.SelectedPlayCharacter.PushEnabled = m_acntList[0];
        Config.instance.SelectedPlayCharacter.TrainingTimePushEnabled = m_acntList[1];
        Config.instance.SelectedPlayCharacter.FieldOfHonorRankingChangePushEnabled = m_acntList[2];
        Config.instance.SelectedPlayCharacter.ReceiveMailPushEnabled = m_acntList[3];
    }

    #endregion
    #region 골드/다이아 버프 2분, 3분, 4분

    /// <summary>
    /// The buff id is kept in m_nBuffId because the response body doesn't carry it, and the
    /// response uses it to decide which buff to add.
    /// </summary>
    public void SendMoneyBuffUse(int nBuffId)
    {
        m_nBuffId = nBuffId;
        MoneyBuffUseCommandBody commandBody = new MoneyBuffUseCommandBody();
        commandBody.buffId = nBuffId;

        SendGenericCommand(commandBody, ClientCommandName.MoneyBuffUse, true);
    }

    /// <summary>
    /// Unlike most handlers here, this one subtracts the used amounts from dia, gold and own gold
    /// instead of overwriting totals. SaveCurrentBattlePower runs before the buff is added. Buff id
    /// 1 adds a gold buff; any other id, for example 2, adds a dia buff.
    /// </summary>
    public void ResponseMoneyBuffUse(MoneyBuffUseResponseBody response)
    {
        Config.instance.SelectedPlayCharacter.Dia -= response.usedDia;
        Config.instance.SelectedPlayCharacter.Gold -= response.usedGold;
        Config.instance.SelectedPlayCharacter.OwnGold -= response.usedOwnGold;

        _view.SaveCurrentBattlePower();

        if (m_nBuffId == 1)
            Config.instance.SelectedPlayCharacter.AddGoldBuff();
        else
            Config.instance.SelectedPlayCharacter.AddDiaBuff();

        _view.UpdateMoneyBuffUse();
    }

    /// <summary>
    /// The body is kept in teleportSameCommandBody because ResponseTeleportSame applies the
    /// position and rotation that were sent, not values from the response.
    /// </summary>
    public void SendTeleportSame(Vector3 position, float fRotationY)
    {
        teleportSameCommandBody = new TeleportSameCommandBody();
        teleportSameCommandBody.position = new PDVector3(position.x, position.y, position.z);
        teleportSameCommandBody.rotationY = fRotationY;
        Debug.Log("Send Teleport :: " + position);
        SendGenericCommand(teleportSameCommandBody, ClientCommandName.TeleportSame, true);
    }

    /// <summary>
    /// Does something only while a sent body is pending. It moves the local player to the sent
    /// position and rotation through InGameController, then clears the body, so a repeated response
    /// with no new send does nothing.
    /// </summary>
    public void ResponseTeleportSame(TeleportSameResponseBody response)
    {
        if (teleportSameCommandBody != null)
        {
            InGameController.Inst.HandleTeleportSameEvent(InGameController.Inst.PlayerId, teleportSameCommandBody.position, teleportSameCommandBody.rotationY);
            ClearTeleportSameCommand();
        }
    }

    public void ClearTeleportSameCommand()
    {
        teleportSameCommandBody = null;
    }

    /// <summary>
    /// Only clears the pending teleport-other body. No position is applied on this side.
    /// </summary>
    public void ResponseTeleportOther(TeleportOtherResponseBody response)
    {
        if (teleportOtherCommandBody != null)
        {
            ClearTeleportOtherCommand();
        }
    }

    public void ClearTeleportOtherCommand()
    {
        teleportOtherCommandBody = null;
    }

    #endregion

    #region 일일 컨텐츠 갱신 이벤트

    /// <summary>
    /// Compares the short-date strings of the stored Date and the event time. A daily reset happens
    /// only when the strings differ, so two times on the same calendar day cause no reset. On reset
    /// the Date is updated, the daily active entry with ObjectType 13 has its count zeroed, and
    /// both quests are rebuilt from the packets or set to null. The view refreshes both quests in
    /// every case.
    /// </summary>
    public void EventDailyContentAdd(DateTime dateTime, PDAccountHeroDailyQuest newDailyQuest,
                PDAccountHeroSuppressionQuest newSuppressionQuest)
    {
        if (Config.instance.SelectedPlayCharacter.Date.ToShortDateString().CompareTo(dateTime.ToShortDateString()) != 0)
        {
            Config.instance.SelectedPlayCharacter.Date = dateTime;

            // Only the first entry with ObjectType 13 is found and reset. A missing entry is
            // skipped.
            DailyActiveEntry dae = Config.instance.DailyActiveEntryList.Find(a => a.ObjectType == 13);

            if (dae != null)
                dae.CurrentObjectCount = 0;

            if (newDailyQuest == null)
                Config.instance.SelectedPlayCharacter.DailyQuest = null;

            else
            {
                Config.instance.SelectedPlayCharacter.DailyQuest = new DailyQuest(newDailyQuest.chapterId,
                    newDailyQuest.completed, newDailyQuest.rewardId, newDailyQuest.rewardItemGroupId);

                // A quest that has no current round keeps a null CurrentRound. The round senders
                // below read CurrentRound.No, so they require a round to be present.
                if (newDailyQuest.currentRound == null)
                    Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound = null;

                else
                    Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound = new DailyQuestRound(newDailyQuest.currentRound.no,
                    newDailyQuest.currentRound.monsterId, newDailyQuest.currentRound.monsterCount,
                    newDailyQuest.currentRound.monsterKillCount, newDailyQuest.currentRound.rewardId,
                    newDailyQuest.currentRound.rewardItemGroupId, newDailyQuest.currentRound.starGrade,
                    newDailyQuest.currentRound.isStarGradeUp);
            }

            if (newSuppressionQuest == null)
                Config.instance.SelectedPlayCharacter.SuppressionQuest = null;

            else
            {
                Config.instance.SelectedPlayCharacter.SuppressionQuest = new SuppressionQuest(
                    newSuppressionQuest.chapterId, newSuppressionQuest.completed);

                // Same null handling as the daily quest round. The suppression round is built
                // without reward item group or star fields.
                if (newSuppressionQuest.currentRound == null)
                    Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound = null;

                else
                    Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound =
                        new SuppressionQuestRound(newSuppressionQuest.currentRound.no,
                        newSuppressionQuest.currentRound.monsterId, newSuppressionQuest.currentRound.monsterCount,
                        newSuppressionQuest.currentRound.monsterKillCount, newSuppressionQuest.currentRound.rewardId);
            }
        }

        _view.UpdateDailyQuest();
        _view.UpdateSupressionQuest();
    }

    #endregion

    #region 타운 입장

    /// <summary>
    /// Entering town is sent as a HeroLogin command with an empty body.
    /// </summary>
    public void SendEnterTown()
    {
        Debug.Log("SendEnterTown");
        HeroLoginCommandBody con = new HeroLoginCommandBody();
        SendGenericCommand(con, ClientCommandName.HeroLogin, true);
    }

    #endregion

	#region 일일 컨텐츠 : 라운드 별표 진행도 달성 보상 획득 요청

	/// <summary>
	/// Requires DailyQuest and its CurrentRound to be set. The date sent is the one stored by
	/// EventDailyContentAdd, so it matches the quest day the client last reset to.
	/// </summary>
	public void SendDailyQuestRoundStarGradeUpgrade()
	{
		DailyQuestRoundStarGradeUpgradeCommandBody con = new DailyQuestRoundStarGradeUpgradeCommandBody();
		con.date = Config.instance.SelectedPlayCharacter.Date;
		con.roundNo = Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound.No;
		SendGenericCommand(con, ClientCommandName.DailyQuestRoundStarGradeUpgrade, true);
	}

	/// <summary>
	/// Own gold takes the server's value, and the current round is marked as having used its
	/// star-grade upgrade.
	/// </summary>
	public void ResponseDailyQuestRoundStarGradeUpgrade(DailyQuestRoundStarGradeUpgradeResponseBody response)
    {
        Config.instance.SelectedPlayCharacter.OwnGold = response.ownGold;
        Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound.IsStarGradeUp = true;
        _view.UpdateDailyQuestRoundStarGradeUpgrade();
    }

	#endregion
	
	#region 일일 컨텐츠 : 라운드 완성 요청

	/// <summary>
	/// Same preconditions as the star-grade request: a daily quest with a current round.
	/// </summary>
	public void SendDailyQuestRoundComplete()
	{
		DailyQuestRoundCompleteCommandBody con = new DailyQuestRoundCompleteCommandBody();
		con.date = Config.instance.SelectedPlayCharacter.Date;
		con.roundNo = Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound.No;

		SendGenericCommand(con, ClientCommandName.DailyQuestRoundComplete, true);
	}

	/// <summary>
	/// A null nextRound means the last round is done, so the quest is marked completed and its
	/// round cleared; otherwise the next round replaces the current one. Each changed slot then has
	/// its count set to the server's value, and a toast shows the amount gained: a local count of 3
	/// with a packet count of 5 gives 2, and a new slot with count 4 gives 4. Battle power is saved
	/// before UpdateAccountHero applies the new hero data.
	/// </summary>
	public void ResponseDailyQuestRoundComplete(DailyQuestRoundCompleteResponseBody response)
    {
        if (response.nextRound == null)
        {
            Config.instance.SelectedPlayCharacter.DailyQuest.Completed = true;
            Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound = null;
        }
        else
        {
            Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound = new DailyQuestRound(response.nextRound.no, response.nextRound.monsterId, response.nextRound.monsterCount, response.nextRound.monsterKillCount, response.nextRound.rewardId, response.nextRound.rewardItemGroupId, response.nextRound.starGrade, response.nextRound.isStarGradeUp);
        }

        for (int i = 0; i < response.changedInventorySlots.Length; i++)
        {
            PDInventorySlot pPDInventorySlot = response.changedInventorySlots[i];
            int nCount = 0;
            InventorySlot inventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == pPDInventorySlot.slotNo);
            // An existing slot keeps its item and only has its count changed, while a missing slot
            // is added as a new HeroItem slot.
            if (inventorySlot != null)
            {
                nCount += pPDInventorySlot.cm_count - inventorySlot.Count;
                inventorySlot.Count = pPDInventorySlot.cm_count;
            }
            else
            {
                Config.instance.SelectedPlayCharacter.InventoryList.Add(new InventorySlot()
                    {
                        SlotNo = pPDInventorySlot.slotNo,
                        SlotItemType = pPDInventorySlot.inventoryItemType,
                        SlotItem = new HeroItem() {ItemId = pPDInventorySlot.cm_itemId, Owned = pPDInventorySlot.cm_owned},
                        Count = pPDInventorySlot.cm_count
                    });
                nCount += pPDInventorySlot.cm_count;
            }

            // The item is looked up in ItemList by the packet's item id to get the name for the
            // toast, and a matching entry is expected. The A08_TXT_034 text is formatted with the
            // name and the gained count.
            Item item = Config.instance.ItemList.Find(a => a.ItemId == pPDInventorySlot.cm_itemId);
            _view.DisplayToastMessage(string.Format(Config.instance.Dic["A08_TXT_034"], item.Name, nCount), 0, ToastPosition.Center);

            if (item.ItemId == 27001 || item.ItemId == 27002)
            {
                _view.UpdateCharacterButton();
            }
        }

        _view.SaveCurrentBattlePower();

        UpdateAccountHero(response.accountHero);

        _view.UpdateDailyQuestRoundComplete();
    }

	#endregion

	#region 일일 컨텐츠 : 인앱 결제를 통해 라운드 완성 요청
	
	/// <summary>
	/// Same round request as SendDailyQuestRoundComplete, sent through the pay-complete command.
	/// </summary>
	public void SendDailyQuestRoundPayComplete()
	{
		DailyQuestRoundPayCompleteCommandBody con = new DailyQuestRoundPayCompleteCommandBody();
		con.date = Config.instance.SelectedPlayCharacter.Date;
		con.roundNo = Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound.No;

		SendGenericCommand(con, ClientCommandName.DailyQuestRoundPayComplete, true);
	}

	/// <summary>
	/// Same flow as ResponseDailyQuestRoundComplete, except that dia is first set to the server's
	/// value through SetDia.
	/// </summary>
	public void ResponseDailyQuestRoundPayComplete(DailyQuestRoundPayCompleteResponseBody response)
    {
        Config.instance.SelectedPlayCharacter.SetDia(response.dia);

        if (response.nextRound == null)
        {
            Config.instance.SelectedPlayCharacter.DailyQuest.Completed = true;
            Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound = null;
        }
        else
        {
            Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound = new DailyQuestRound(response.nextRound.no, response.nextRound.monsterId, response.nextRound.monsterCount, response.nextRound.monsterKillCount, response.nextRound.rewardId, response.nextRound.rewardItemGroupId, response.nextRound.starGrade, response.nextRound.isStarGradeUp);
        }

        for (int i = 0; i < response.changedInventorySlots.Length; i++)
        {
            PDInventorySlot pPDInventorySlot = response.changedInventorySlots[i];
            int nCount = 0;
            InventorySlot inventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == pPDInventorySlot.slotNo);
            if (inventorySlot != null)
            {
                nCount += pPDInventorySlot.cm_count - inventorySlot.Count;
                inventorySlot.Count = pPDInventorySlot.cm_count;
            }
            else
            {
                Config.instance.SelectedPlayCharacter.InventoryList.Add(new InventorySlot()
                    {
                        SlotNo = pPDInventorySlot.slotNo,
                        SlotItemType = pPDInventorySlot.inventoryItemType,
                        SlotItem = new HeroItem() {ItemId = pPDInventorySlot.cm_itemId, Owned = pPDInventorySlot.cm_owned},
                        Count = pPDInventorySlot.cm_count
                    });
                nCount += pPDInventorySlot.cm_count;
            }

            Item item = Config.instance.ItemList.Find(a => a.ItemId == pPDInventorySlot.cm_itemId);
            _view.DisplayToastMessage(string.Format(Config.instance.Dic["A08_TXT_034"], item.Name, nCount), 0, ToastPosition.Center);

            if (item.ItemId == 27001 || item.ItemId == 27002)
            {
                _view.UpdateCharacterButton();
            }
        }

        _view.SaveCurrentBattlePower();

        UpdateAccountHero(response.accountHero);

        _view.UpdateDailyQuestRoundPayComplete();
    }

	#endregion

	#region 일일 컨텐츠 : 모든 라운드 통합 완성 요청

	/// <summary>
	/// Sends only the stored date. No round number is needed because every round is completed at
	/// once.
	/// </summary>
	public void SendDailyQuestTotalComplete()
	{
		DailyQuestTotalCompleteCommandBody con = new DailyQuestTotalCompleteCommandBody();
		con.date = Config.instance.SelectedPlayCharacter.Date;
		SendGenericCommand(con, ClientCommandName.DailyQuestTotalComplete, true);
	}

	/// <summary>
	/// Always marks the daily quest completed and clears its round; there is no nextRound to check.
	/// Dia is set from the response, and slots and toasts are handled as in the round-complete
	/// responses.
	/// </summary>
	public void ResponseDailyQuestTotalComplete(DailyQuestTotalCompleteResponseBody response)
    {
        Config.instance.SelectedPlayCharacter.SetDia(response.dia);

        Config.instance.SelectedPlayCharacter.DailyQuest.Completed = true;
        Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound = null;

        for (int i = 0; i < response.changedInventorySlots.Length; i++)
        {
            PDInventorySlot pPDInventorySlot = response.changedInventorySlots[i];
            int nCount = 0;
            InventorySlot inventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == pPDInventorySlot.slotNo);
            if (inventorySlot != null)
            {
                nCount += pPDInventorySlot.cm_count - inventorySlot.Count;
                inventorySlot.Count = pPDInventorySlot.cm_count;
            }
            else
            {
                Config.instance.SelectedPlayCharacter.InventoryList.Add(new InventorySlot()
                    {
                        SlotNo = pPDInventorySlot.slotNo,
                        SlotItemType = pPDInventorySlot.inventoryItemType,
                        SlotItem = new HeroItem() {ItemId = pPDInventorySlot.cm_itemId, Owned = pPDInventorySlot.cm_owned},
                        Count = pPDInventorySlot.cm_count
                    });

                nCount += pPDInventorySlot.cm_count;
            }

            Item item = Config.instance.ItemList.Find(a => a.ItemId == pPDInventorySlot.cm_itemId);
            _view.DisplayToastMessage(string.Format(Config.instance.Dic["A08_TXT_034"], item.Name, nCount), 0, ToastPosition.Center);

            if (item.ItemId == 27001 || item.ItemId == 27002)
            {
                _view.UpdateCharacterButton();
            }
        }

        _view.SaveCurrentBattlePower();

        UpdateAccountHero(response.accountHero);

        _view.UpdateDailyQuestTotalComplete();
    }

	#endregion

	#region 토벌 컨텐츠 : 라운드 완성 요청

	/// <summary>
	/// Requires SuppressionQuest and its CurrentRound to be set, because the round number is read
	/// from them.
	/// </summary>
	public void SendSuppressionQuestRoundComplete()
	{
		SuppressionQuestRoundCompleteCommandBody con = new SuppressionQuestRoundCompleteCommandBody();
		con.date = Config.instance.SelectedPlayCharacter.Date;
		con.roundNo = Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound.No;

		SendGenericCommand(con, ClientCommandName.SuppressionQuestRoundComplete, true);
	}

	/// <summary>
	/// Advances or finishes the suppression quest the same way as the daily round response, but the
	/// reward is dia only, not inventory.
	/// </summary>
	public void ResponseSuppressionQuestRoundComplete(SuppressionQuestRoundCompleteResponseBody response)
    {
        if (response.nextRound == null)
        {
            Config.instance.SelectedPlayCharacter.SuppressionQuest.Completed = true;
            Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound = null;
        }
        else
        {
            Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound = new SuppressionQuestRound(response.nextRound.no, response.nextRound.monsterId, response.nextRound.monsterCount, response.nextRound.monsterKillCount, response.nextRound.rewardId);
        }

        // The gain is computed before OwnDia is overwritten. For example, a local 100 and a server
        // 130 give 30, which is shown in the A08_TXT_033 toast together with the A11_TXT_018 text.
        int differenceDia = response.ownDia - Config.instance.SelectedPlayCharacter.OwnDia;
        Config.instance.SelectedPlayCharacter.OwnDia = response.ownDia;

        _view.UpdateSuppressionQuestRoundComplete();

        _view.DisplayToastMessage(string.Format(Config.instance.Dic["A08_TXT_033"], Config.instance.Dic["A11_TXT_018"], differenceDia), 0, ToastPosition.Center);
    }

	#endregion

    #region 전투력 : 명예의 투기장 전체 랭킹 조회

    /// <summary>
    /// Sends an empty body. The whole response object is handed to the view without any local state
    /// being stored.
    /// </summary>
    public void SendBattlePowerRankings()
    {
        BattlePowerRankingsCommandBody bodyData = new BattlePowerRankingsCommandBody();
        SendGenericCommand(bodyData, ClientCommandName.BattlePowerRankings, true);
    }

    public void ResponseBattlePowerRankings(BattlePowerRankingsResponseBody response)
    {
        _view.UpdateBattlePowerRankings(response);
    }

    #endregion
}
