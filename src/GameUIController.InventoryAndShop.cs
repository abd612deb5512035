/*
 * Handles client-side requests and replies for equipping skills, splitting and selling inventory
 * items, expanding slots, HP potions, training and party-dungeon events, shop purchases,
 * limited-time products and daily or magic-powder exchanges. Each Send method fills a command body
 * and hands it to SendGenericCommand. The matching Response method writes the server's result into
 * Config.instance.SelectedPlayCharacter or into Config.instance's store and product lists, then
 * asks _view to redraw. Several Send methods cache slot numbers, counts or product ids in m_n
 * fields, and the Response handlers read these back instead of taking them from the reply. A reply
 * therefore has to belong to the latest Send of its kind. Event methods apply changes the server
 * pushes without any preceding Send.
 */
using System;using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.CommandBody;

public partial class GameUIController
{
    #region 스킬 버튼
    /// <summary>
    /// Sends the slot and skill ids and caches nothing locally; the reply handler below ignores its
    /// body and only has the view redraw the equipped skills.
    /// </summary>
    public void SendEquipSkill(int nSlotId, int nSkillId)
    {
        EquipSkillCommandBody body = new EquipSkillCommandBody();
        body.skillSlotId = nSlotId;
        body.skillId = nSkillId;
        SendGenericCommand(body, ClientCommandName.EquipSkill, true, false);
    }

    public void ResponseEquipSkill(EquipSkillResponseBody equipSkillResponseBody)
    {
        _view.UpdateEquipSkill();
    }
    #endregion

    #region GameUIWindow 할 일 정리

    // 인벤토리 내에서 아이템을 나눌 경우
    public void SendDivideInventoryItem(int nInvenSlotNo, int nCnt)
    {
        // Remembered for ResponseDivideInventoryItem, which finds the source slot and the split
        // amount from these two fields rather than from the reply.
        m_nTempSlotNo = nInvenSlotNo;
        m_nTempCnt = nCnt;

        DivideInventoryItemCommandBody body = new DivideInventoryItemCommandBody();
        body.inventorySlotNo = nInvenSlotNo;
        body.divideCount = nCnt;

        SendGenericCommand(body, ClientCommandName.DivideInventoryItem, true, false);
    }

    /// <summary>
    /// Mirrors the server's split locally: the source slot loses m_nTempCnt items and a new slot at
    /// response.newInventorySlotNo gets them. For example, slot 5 holding 10 split by 3 leaves slot
    /// 5 at 7 and creates a new slot holding 3 of the same ItemId and Owned flag.
    /// </summary>
    public void ResponseDivideInventoryItem(DivideInventoryItemResponseBody response)
    {
        // 1. 나누기 된 slot의 count 조정.
        // 2. 새로운 slot도 추가적으로 만들어주기.
        InventorySlot tmpSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == m_nTempSlotNo);
        tmpSlot.Count -= m_nTempCnt;

        // Captured before the possible removal below, because the source item is still needed to
        // build the new slot and to test it for the marble list.
        HeroItem item = tmpSlot.SlotItem as HeroItem;
        // A source slot emptied by the split is dropped from the inventory, but tmpSlot stays
        // usable as a local reference for the steps that follow.
        if (tmpSlot.Count <= 0) Config.instance.SelectedPlayCharacter.InventoryList.Remove(tmpSlot);

        InventorySlot newSlot = new InventorySlot();
        newSlot.SlotNo = response.newInventorySlotNo;
        newSlot.SlotItemType = tmpSlot.SlotItemType;
        // A fresh HeroItem is created instead of sharing the source's instance, so the two slots
        // hold separate item objects.
        newSlot.SlotItem = new HeroItem() { ItemId = item.ItemId, Owned = item.Owned };
        newSlot.Count = m_nTempCnt;

        Config.instance.SelectedPlayCharacter.InventoryList.Add(newSlot);
        // Only item-type slots whose item type passes IsItemUsePopup join MarbleInventorySlotList;
        // the new slot is appended without rebuilding the list.
        if (tmpSlot.SlotItemType == (int)InventoryItemType.Item && IsItemUsePopup(item.Item.ItemType))
        {
            MarbleInventorySlotList.Add(newSlot);
        }

        // The view receives both the source slot number and the new slot number.
        _view.UpdateDivideInventoryItem(m_nTempSlotNo, response.newInventorySlotNo);
    }

    // 판매
    public void SendSellInventoryItem(int nInvenSlotNo, int nCnt)
    {
        // Cached for ResponseSellInventoryItem, which locates the sold slot and the sold amount
        // from these fields.
        m_nTempSlotNo = nInvenSlotNo;
        m_nTempCnt = nCnt;

        SellInventoryItemCommandBody body = new SellInventoryItemCommandBody();
        body.targetItemSlotNo = nInvenSlotNo;
        body.sellCount = nCnt;
        SendGenericCommand(body, ClientCommandName.SellInventoryItem, true, false);
    }

    public void ResponseSellInventoryItem(SellInventoryItemResponseBody response)
    {
        InventorySlot curSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == m_nTempSlotNo);

        // -1 marks a non-item slot; only item slots get a real id, and the illustration check
        // below skips anything left at -1.
        int nItemId = -1;
        if (curSlot.SlotItemType == (int)InventoryItemType.Item)
            nItemId = ((HeroItem)curSlot.SlotItem).ItemId;

        // Selling the whole stack or more removes the slot; otherwise the count drops. Selling 2
        // from 5 leaves 3, while selling 5 from 5 removes the slot. curSlot is still read after
        // removal for its slot number and item id.
        if (curSlot.Count <= m_nTempCnt)
        {
            Config.instance.SelectedPlayCharacter.InventoryList.Remove(curSlot);
        }
        else
        {
            curSlot.Count -= m_nTempCnt;
        }

        // The earned gold is the server's new total minus the old local total, so it must be
        // computed before OwnGold is overwritten; 1000 before and 1250 after yields 250 in the
        // toast.
        long sellGold = response.ownGold - Config.instance.SelectedPlayCharacter.OwnGold;
        Config.instance.SelectedPlayCharacter.OwnGold = response.ownGold;
        
        _view.UpdateSellInventoryItem(curSlot.SlotNo);
        _view.DisplayToastMessage(String.Format(Config.instance.Dic["A02_TXT_070"], sellGold), 0, ToastPosition.Center);

        // 일러스트 갱신
        if (nItemId > -1 && nItemId.ToString().Substring(0, 2) == "13")
        {
            // Reached only for an item whose id, written in decimal, starts with "13", e.g. 13005
            // but not 12005.
            _view.UpdateIllustButton();
        }

        // When the sold item matches the manual or automatic potion id, the view's potion slots
        // are set again from the character's two potion ids.
        if (curSlot.SlotItemId == Config.instance.SelectedPlayCharacter.ManualHpPotionId || curSlot.SlotItemId == Config.instance.SelectedPlayCharacter.AutomaticHpPotionId)
        {
            _view.SetHpPotionSlot(Config.instance.SelectedPlayCharacter.AutomaticHpPotionId, Config.instance.SelectedPlayCharacter.ManualHpPotionId);
        }
    }

    // 전생 얻기
    public void SendAcquireTradition()
    {
        // The current battle power is stored on the view before the request goes out, ahead of any
        // hero change the reply brings.
        _view.SaveCurrentBattlePower();

        AcquireTraditionCommandBody body = new AcquireTraditionCommandBody();
        SendGenericCommand(body, ClientCommandName.AcquireTradition, true, false);
    }

    public void ResponseAcquireTradition(AcquireTraditionResponseBody response)
    {
        // Compared before VIPLevel is overwritten on the next line; swapping these steps would
        // suppress the level-up effect.
        if (Config.instance.SelectedPlayCharacter.VIPLevel != response.vipLevel)
        {
            _view.ShowVipLevelUpEffect(response.vipLevel);
        }

        Config.instance.SelectedPlayCharacter.VIPLevel = response.vipLevel;
        UpdateAccountHero(response.accountHero);

        // The placement and the tracking event share one name: the Tradition value, read after
        // UpdateAccountHero has run, followed by " Rebirth".
        Config.instance.CreatePlacement(Config.instance.SelectedPlayCharacter.Tradition + " Rebirth");
        Config.instance.SendTrackEvent(Config.instance.SelectedPlayCharacter.Tradition + " Rebirth", null);

        _view.UpdateAcquireTradition();
    }

    // 인벤토리 칸 확장
    public void SendExtendInventorySlot(int nSlotNo)
    {
        Debug.Log("SendExtendInventorySlot : " + nSlotNo);
        // Stored so the reply can set the slot count; the requested slot number is treated as a
        // zero-based index.
        m_nTempSlotNo = nSlotNo;

        ExtendInventorySlotCommandBody body = new ExtendInventorySlotCommandBody();
        body.extendInventorySlotNo = nSlotNo;
        SendGenericCommand(body, ClientCommandName.ExtendInventorySlot, true, false);
    }

    public void ResponseExtendInventorySlot(ExtendInventorySlotResponseBody response)
    {
        // SetDia takes the diamond value returned with the reply.
        Config.instance.SelectedPlayCharacter.SetDia(response.dia);
        // The new capacity is the extended slot number plus one, e.g. extending slot 39 gives
        // InventorySlotCount 40.
        Config.instance.SelectedPlayCharacter.InventorySlotCount = m_nTempSlotNo + 1;

        // 확장후 경과체크 날짜를 오늘로 변경함.
        Config.instance.SelectedPlayCharacter.InventoryExtendLoginDuration = 0;

        _view.UpdateExtendInventorySlot();
    }

    // 창고 칸 확장
    public void SendExtendWarehouseSlot(int nSlotNo)
    {
        Debug.Log("SendExtetndWarehouseSlot : " + nSlotNo);
        // Cached for ResponseExtendWarehouseSlot in the same shared field the inventory expansion
        // uses.
        m_nTempSlotNo = nSlotNo;

        ExtendWarehouseSlotCommandBody body = new ExtendWarehouseSlotCommandBody();
        body.extendWarehouseSlotNo = nSlotNo;
        SendGenericCommand(body, ClientCommandName.ExtendWarehouseSlot, true, false);
    }

    public void ResponseExtendWarehouseSlot(ExtendWarehouseSlotResponseBody response)
    {
        Config.instance.SelectedPlayCharacter.SetDia(response.dia);
        // Same scheme as the inventory: slot number plus one becomes WarehouseSlotCount, and the
        // warehouse login-duration counter is reset to 0.
        Config.instance.SelectedPlayCharacter.WarehouseSlotCount = m_nTempSlotNo + 1;
        Config.instance.SelectedPlayCharacter.WarehouseExtendLoginDuration = 0;

        _view.UpdateExtendWarehouseSlot();
    }

    // 영웅 정보 조회
    public void SendAccountHeroInfo(int nAccountHeroId)
    {
        AccountHeroInfoCommandBody body = new AccountHeroInfoCommandBody();
        body.accountHeroId = nAccountHeroId;
        SendGenericCommand(body, ClientCommandName.AccountHeroInfo, true, false);
    }

    public void ResponseAccountHeroInfo(AccountHeroInfoResponseBody accountHeroInfoResponseBody)
    {
        // Builds an AccountHero and one HeroGear per entry of equippedGearExs, in the same order,
        // then opens the detail popup with the battle power and social counts from the reply; the
        // selected character is not modified.
        AccountHero accountHero = new AccountHero(accountHeroInfoResponseBody.accountHeroInfo);

        HeroGear[] equippedGears = new HeroGear[accountHeroInfoResponseBody.accountHeroInfo.equippedGearExs.Length];
        for (int i = 0; i < equippedGears.Length; i++)
        {
            PDAccountHeroGearEx gearEx = accountHeroInfoResponseBody.accountHeroInfo.equippedGearExs[i];
            equippedGears[i] = MakeHeroGear(gearEx);
        }

        _view.OpenDetailPopup(accountHero,
            accountHeroInfoResponseBody.vipLevel,
            accountHeroInfoResponseBody.accountHeroInfo.battlePower,
            equippedGears,
            accountHeroInfoResponseBody.friendType,
            accountHeroInfoResponseBody.friendCount,
            accountHeroInfoResponseBody.blockCount,
            accountHeroInfoResponseBody.enemyCount);
    }
    #endregion

    #region 	상단 정보창

    /// <summary>
    /// 물약먹기 
    /// </summary>
    /// <param name="nSlotNo"></param>
    public void SendUseHPPotion(int nSlotNo)
    {
        // Remembered because ResponseUseHPPotion decrements the slot identified here.
        m_nTempSlotNo = nSlotNo;

        UseHPPotionCommandBody body = new UseHPPotionCommandBody();
        body.useItemInventorySlotNo = nSlotNo;
        SendGenericCommand(body, ClientCommandName.UseHPPotion, true, false);
    }

    public void ResponseUseHPPotion(int nRetCd, UseHPPotionResponseBody response)
    {
        // Return code 0 is the only path that changes state; codes 1, 101, 102 and 103 each show
        // their own dictionary text, and any other code is shown raw after "ERROR : ".
        if (nRetCd == 0)
        {
            InventorySlot potionSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == m_nTempSlotNo);
            // One potion per use, and the slot is removed at zero: a stack of 1 disappears, while
            // a stack of 3 becomes 2.
            potionSlot.Count--;
            if (potionSlot.Count == 0)
                Config.instance.SelectedPlayCharacter.InventoryList.Remove(potionSlot);

            // Hp takes the server's absolute value, while HpBar is increased by restoredHP, so the
            // bar grows by the restored amount instead of being reset.
            Config.instance.SelectedPlayCharacter.Hp = response.hp;

            Config.instance.SelectedPlayCharacter.HpBar += response.restoredHP;

            // Starts the manual potion cooldown; the automatic one is started in
            // EventHPPotionUsed.
            HpPotionTimer = Config.instance.GameConfig.ManualHpPotionCoolTime;
            _view.UpdateUseHPPotion(m_nTempSlotNo);
        }
        else if (nRetCd == 1)
        {
            _view.DisplayToastMessage(Config.instance.Dic["A02_TXT_183"], 0, ToastPosition.Center);
        }
        else if (nRetCd == 101)
        {
            _view.DisplayToastMessage(Config.instance.Dic["A03_TXT_270"], 0, ToastPosition.Center);
        }
        else if (nRetCd == 102)
        {
            _view.DisplayToastMessage(Config.instance.Dic["A03_TXT_271"], 0, ToastPosition.Center);
        }
        else if (nRetCd == 103)
        {
            _view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
        else
        {
            _view.DisplayToastMessage("ERROR : " + nRetCd, 0, ToastPosition.Center);
        }

    }

    /// <summary>
    /// Server-pushed potion use. Unlike ResponseUseHPPotion, the slot number and new count come
    /// from the event itself, not from m_nTempSlotNo.
    /// </summary>
    public void EventHPPotionUsed(ClientCommon.ServerEventBody.SEBHPPotionUsedEventBody eventData)
    {
        Config.instance.SelectedPlayCharacter.Hp = eventData.hp;

        Config.instance.SelectedPlayCharacter.HpBar += eventData.restoredHP;

        InventorySlot potionSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == eventData.changedInventorySlot.slotNo);
        // A reported item type of 0 removes the slot; any other type takes the server's count
        // instead of a local decrement.
        if (eventData.changedInventorySlot.inventoryItemType == 0)
            Config.instance.SelectedPlayCharacter.InventoryList.Remove(potionSlot);
        else
            potionSlot.Count = eventData.changedInventorySlot.cm_count;

        // Restarts AutomaticHpPotionTimer and leaves the manual HpPotionTimer untouched.
        AutomaticHpPotionTimer = Config.instance.GameConfig.AutomaticHpPotionCoolTime;
        _view.UpdateUseHPPotion(eventData.changedInventorySlot.slotNo);
    }

    public void EventTrainingStart()
    {
        // Training always starts on the character, but the result popup opens only when the player
        // is in a Region or Town location.
        Config.instance.SelectedPlayCharacter.StartTraining();

        if (InGameController.Inst.Location == PlayerLocation.Region
            || InGameController.Inst.Location == PlayerLocation.Town)
        {
            _view.OpenTrainingResPopup();
        }
    }

    public void EventTrainingEnd()
    {
        // Ends training on the character and closes the popup regardless of location.
        Config.instance.SelectedPlayCharacter.EndTraining();
        _view.CloseTrainingResPopup();
    }

    #endregion

    #region 파티던전

    public void EventPartydungeonMemberBanished(int id)
    {
        Debug.Log("Event Banished");
        _view.UpdatePartyDungeonBanishMember(id);
    }
    
    public void EventPartyDungeonMasterChanged()
    {
        _view.UpdatePartyDungeonChangeMaster();
    }
    /// <summary>
    /// Overload carrying the new master's id; the parameterless overload asks the view to update
    /// without one.
    /// </summary>
    public void EventPartyDungeonMasterChanged(int masterid)
    {
        _view.UpdatePartyDungeonChangeMaster(masterid);
    }
    #endregion

    #region 상점

    /// <summary>
    /// No ids are cached here, because ResponseBuyProduct takes everything it needs from the reply.
    /// </summary>
    public void SendBuyProduct(int productId, int count)
    {
        BuyProductCommandBody body = new BuyProductCommandBody();
        body.productId = productId;
        body.count = count;

        SendGenericCommand(body, ClientCommandName.BuyProduct, true);
    }

    /// <summary>
    /// When buyProduct is null, only UpdateBuyProduct runs, and returnCode defaults to -1 if the
    /// caller passes none.
    /// </summary>
    public void ResponseBuyProduct(BuyProductResponseBody buyProduct, int returnCode = -1)
    {
        if (buyProduct != null)
        {
            // Currency fields are overwritten with the server's values, not adjusted by a price.
            Config.instance.SelectedPlayCharacter.SetDia(buyProduct.dia);
            Config.instance.SelectedPlayCharacter.OwnDia = buyProduct.ownDia;
            Config.instance.SelectedPlayCharacter.Gold = buyProduct.gold;
            Config.instance.SelectedPlayCharacter.OwnGold = buyProduct.ownGold;
            Config.instance.SelectedPlayCharacter.MagicPowder = buyProduct.magicPowder;

            // Snapshot of the existing slots, taken before any slot is added below, so gear
            // lookups search only the pre-purchase inventory.
            List<InventorySlot> inventoryList = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(a => a.SlotNo > -1);
            // The marble list is cleared, then refilled only from this purchase's changed slots
            // that pass IsItemUsePopup.
            MarbleInventorySlotList.Clear();

            for (int i = 0; i < buyProduct.changedInventorySlots.Length; i++)
            {
                if (buyProduct.changedInventorySlots[i].inventoryItemType == (int)InventoryItemType.Gear)
                {
                    // A gear change reuses the HeroGear already in the snapshot with the same
                    // AccountHeroGearId, compared as a string. It adds another slot pointing at
                    // that gear under the reported slot number, with Count 1.
                    HeroGear gear = inventoryList.Find(a => a.SlotItemType == (int)InventoryItemType.Gear && ((HeroGear)a.SlotItem).AccountHeroGearId == buyProduct.changedInventorySlots[i].eq_accountHeroGearId.ToString()).SlotItem as HeroGear;
                    Config.instance.SelectedPlayCharacter.InventoryList.Add(new InventorySlot() { SlotNo = buyProduct.changedInventorySlots[i].slotNo, SlotItemType = (int)InventoryItemType.Gear, SlotItem = gear, Count = 1 });
                    continue;
                }

                // Item changes: a missing slot is created from the reported item id, owned flag
                // and count. An existing slot with the same type and ItemId takes the reported
                // count. An existing slot holding something else keeps its contents.
                InventorySlot curSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == buyProduct.changedInventorySlots[i].slotNo);
                if (curSlot == null)
                {
                    curSlot = new InventorySlot() { SlotNo = buyProduct.changedInventorySlots[i].slotNo, SlotItemType = buyProduct.changedInventorySlots[i].inventoryItemType, SlotItem = new HeroItem() { ItemId = buyProduct.changedInventorySlots[i].cm_itemId, Owned = buyProduct.changedInventorySlots[i].cm_owned }, Count = buyProduct.changedInventorySlots[i].cm_count };
                    Config.instance.SelectedPlayCharacter.InventoryList.Add(curSlot);
                }
                else if (curSlot.SlotItemType == buyProduct.changedInventorySlots[i].inventoryItemType && ((HeroItem)curSlot.SlotItem).ItemId == buyProduct.changedInventorySlots[i].cm_itemId)
                {
                    curSlot.Count = buyProduct.changedInventorySlots[i].cm_count;
                }

                HeroItem heroItem = curSlot.SlotItem as HeroItem;
                if (IsItemUsePopup(heroItem.Item.ItemType))
                {
                    MarbleInventorySlotList.Add(curSlot);
                }

                // Same potion check as in a sale: the view's potion slots are set again when a
                // changed slot holds either assigned potion.
                if (curSlot.SlotItemId == Config.instance.SelectedPlayCharacter.ManualHpPotionId || curSlot.SlotItemId == Config.instance.SelectedPlayCharacter.AutomaticHpPotionId)
                {
                    _view.SetHpPotionSlot(Config.instance.SelectedPlayCharacter.AutomaticHpPotionId, Config.instance.SelectedPlayCharacter.ManualHpPotionId);
                }
            }
        }
        // Runs for both a filled and a null body.
        _view.UpdateBuyProduct(returnCode);
    }

    #endregion

    #region 시한 상품

    public void SendLimitedProductMasterInfo()
    {
        LimitedProductMasterInfoCommandBody body = new LimitedProductMasterInfoCommandBody();

        SendGenericCommand(body, ClientCommandName.LimitedProductMasterInfo, true);
    }

    public void ResponseLimitedProductMasterInfo(LimitedProductMasterInfoResponseBody response)
    {
        // Each store's limited list is emptied or created first, so masters missing from this
        // reply disappear and every store has a non-null list for the Add below.
        for (int i = 0; i < Config.instance.StoreList.Count; i++)
        {
            if (Config.instance.StoreList[i].LimitedProductMasterList == null)
                Config.instance.StoreList[i].LimitedProductMasterList = new List<LimitedProductMaster>();
            else
                Config.instance.StoreList[i].LimitedProductMasterList.Clear();
        }

        for (int i = 0; i < response.limitedProductMasters.Length; i++)
        {
            PDLimitedProductMaster pdLimitedProductMaster = response.limitedProductMasters[i];

            Store store = Config.instance.StoreList.Find(a => a.StoreId == pdLimitedProductMaster.storeId);
            // Masters whose storeId is not in StoreList are skipped.
            if (store == null) continue;

            LimitedProductMaster limitedProductMaster = new LimitedProductMaster(pdLimitedProductMaster.masterId,
                pdLimitedProductMaster.storeId,
                pdLimitedProductMaster.name,
                pdLimitedProductMaster.bannerImage,
                pdLimitedProductMaster.paymentMoneyType,
                pdLimitedProductMaster.startTime,
                pdLimitedProductMaster.endTime);

            for (int j = 0; j < pdLimitedProductMaster.limitedProducts.Length; j++)
            {
                PDLimitedProduct pdLimitedProduct = pdLimitedProductMaster.limitedProducts[j];

                LimitedProduct limitedProduct = new LimitedProduct(pdLimitedProduct.productId,
                    pdLimitedProduct.masterId,
                    pdLimitedProduct.itemId,
                    pdLimitedProduct.itemCount,
                    pdLimitedProduct.isItemOwned,
                    pdLimitedProduct.totalCount,
                    pdLimitedProduct.limitCount,
                    pdLimitedProduct.originalPrice,
                    pdLimitedProduct.price,
                    pdLimitedProduct.discountRate,
                    pdLimitedProduct.sortNo,
                    pdLimitedProduct.sellCount,
                    pdLimitedProduct.buyCount);

                limitedProductMaster.LimitedProductList.Add(limitedProduct);
            }
            // Sorts ascending by SortNo, so SortNo 3, 1, 2 become 1, 2, 3. List.Sort is not
            // stable, so products with equal SortNo may end up in any order.
            limitedProductMaster.LimitedProductList.Sort(delegate(LimitedProduct a, LimitedProduct b)
            {
                if (a.SortNo > b.SortNo) return 1;
                if (a.SortNo < b.SortNo) return -1;
                return 0;
            });
            store.LimitedProductMasterList.Add(limitedProductMaster);
        }

        _view.UpdateLimitedProductMasterInfo(response);
    }

    public void SendBuyLimitedProduct(int nStoreId, int nMasterId, int productId)
    {
        // Store, master and product ids are cached because ResponseBuyLimitedProduct uses them to
        // walk from the store to the master to the product.
        m_nStoreId = nStoreId;
        m_nMasterId = nMasterId;

        BuyLimitedProductCommandBody body = new BuyLimitedProductCommandBody();
        body.productId = m_nProductId = productId;

        SendGenericCommand(body, ClientCommandName.BuyLimitedProduct, true);
    }

    public void ResponseBuyLimitedProduct(BuyLimitedProductResponseBody _limitedProduct, int returnCode = -1)
    {
        if (_limitedProduct != null)
        {
            Config.instance.SelectedPlayCharacter.SetDia(_limitedProduct.dia);
            Config.instance.SelectedPlayCharacter.OwnDia = _limitedProduct.ownDia;
            Config.instance.SelectedPlayCharacter.Gold = _limitedProduct.gold;
            Config.instance.SelectedPlayCharacter.OwnGold = _limitedProduct.ownGold;
            Config.instance.SelectedPlayCharacter.MagicPowder = _limitedProduct.magicPowder;

            Store store = Config.instance.StoreList.Find(a => a.StoreId == m_nStoreId);
            LimitedProductMaster limitedProductMaster = store.LimitedProductMasterList.Find(a => a.MasterId == m_nMasterId);
            LimitedProduct limitedProduct = limitedProductMaster.LimitedProductList.Find(a => a.ProductId == m_nProductId);
            // UpdateCount runs on the local product before SetSellCount overwrites the sell count
            // with the server's figure.
            limitedProduct.UpdateCount();
            limitedProduct.SetSellCount(_limitedProduct.sellCount);

            for (int i = 0; i < _limitedProduct.changedInventorySlots.Length; i++)
            {
                // Only item-type slots are applied here; gear-type changes in the reply are not
                // added to the inventory.
                if (_limitedProduct.changedInventorySlots[i].inventoryItemType == (int)InventoryItemType.Item)
                {
                    InventorySlot curSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == _limitedProduct.changedInventorySlots[i].slotNo);
                    if (curSlot == null)
                    {
                        curSlot = new InventorySlot() { SlotNo = _limitedProduct.changedInventorySlots[i].slotNo, SlotItemType = _limitedProduct.changedInventorySlots[i].inventoryItemType, SlotItem = new HeroItem() { ItemId = _limitedProduct.changedInventorySlots[i].cm_itemId, Owned = _limitedProduct.changedInventorySlots[i].cm_owned }, Count = _limitedProduct.changedInventorySlots[i].cm_count };
                        Config.instance.SelectedPlayCharacter.InventoryList.Add(curSlot);
                    }
                    else if (curSlot.SlotItemType == _limitedProduct.changedInventorySlots[i].inventoryItemType && ((HeroItem)curSlot.SlotItem).ItemId == _limitedProduct.changedInventorySlots[i].cm_itemId)
                    {
                        curSlot.Count = _limitedProduct.changedInventorySlots[i].cm_count;
                    }

                    HeroItem heroItem = curSlot.SlotItem as HeroItem;
                    if (IsItemUsePopup(heroItem.Item.ItemType))
                    {
                        // Appended to the existing marble list without clearing it first, unlike
                        // in ResponseBuyProduct.
                        MarbleInventorySlotList.Add(curSlot);
                    }
                }
            }

            // Both branches pass m_nProductId and returnCode to the view.
            _view.UpdateBuyLimitedProduct(m_nProductId, returnCode);
        }
        else
        {
            _view.UpdateBuyLimitedProduct(m_nProductId, returnCode);
        }
    }

    #endregion

    #region 일일 교환 상품

    public void SendDailyExchangeProductBuyCountList()
    {
        DailyExchangeProductBuyCountListCommandBody body = new DailyExchangeProductBuyCountListCommandBody();

        SendGenericCommand(body, ClientCommandName.DailyExchangeProductBuyCountList, true);
    }

    public void ResponseDailyExchangeProductBuyCountList(DailyExchangeProductBuyCountListResponseBody productList)
    {
        // All counts are reset to 0 first, so products absent from the reply read as not yet
        // exchanged.
        for (int i = 0; i < Config.instance.DailyExchangeProductList.Count; i++)
        {
            Config.instance.DailyExchangeProductList[i].SetExchangedCount(0);
        }

        for (int i = 0; i < productList.dailyExchangeProductBuyCounts.Length; i++)
        {
            Config.instance.DailyExchangeProductList.Find(a => a.ProductId == productList.dailyExchangeProductBuyCounts[i].productId).SetExchangedCount(productList.dailyExchangeProductBuyCounts[i].count);
        }

        _view.UpdateDailyExchangeProductBuyCountList(productList);
    }

    public void SendDailyExchangeProductBuy(int productId)
    {
        // Shared with SendMagicPowderExchangeProductBuy, so a purchase of either kind overwrites
        // the other's pending id.
        m_nExcProductId = productId;

        DailyExchangeProductBuyCommandBody body = new DailyExchangeProductBuyCommandBody();
        body.productId = productId;

        SendGenericCommand(body, ClientCommandName.DailyExchangeProductBuy, true);
    }

    public void ResponseDailyExchangeProductBuy(DailyExchangeProductBuyResponseBody _product, int responseCode = -1)
    {
        if (_product != null)
        {
            DailyExchangeProduct dailyExchange = Config.instance.DailyExchangeProductList.Find(a => a.ProductId == m_nExcProductId);
            // The reward row is chosen by the character's Tradition; its Exp is reported as gained
            // experience directly, not as a difference.
            DailyExchangeProductTarget target = dailyExchange.DailyExchangeProductTargetList.Find(a => a.Tradition == Config.instance.SelectedPlayCharacter.Tradition);

            long expDiff = target.Exp;
            // These differences use the character's values before SetDia and UpdateAccountHero run
            // below. For example, OwnGold 500 with owndGold 800 in the reply gives 300.
            long sstoneDiff = _product.accountHero.starEssense - Config.instance.SelectedPlayCharacter.StarEssense;
            long goldDiff = _product.accountHero.owndGold - Config.instance.SelectedPlayCharacter.OwnGold;
            long heartDiff = _product.accountHero.heart - Config.instance.SelectedPlayCharacter.Heart;

            Config.instance.SelectedPlayCharacter.SetDia(_product.dia);
            dailyExchange.UpdateExchangedCount();

            // Battle power is stored on the view before UpdateAccountHero applies the new hero
            // data.
            _view.SaveCurrentBattlePower();
            UpdateAccountHero(_product.accountHero);
            _view.UpdateDailyExchangeProductBuy(m_nExcProductId, _product.date.ToString(), responseCode);

            // Each reward gets its own toast, shown only when positive. "#,##0" groups thousands,
            // so 12345 prints as 12,345 in a comma-grouping culture.
            if (expDiff > 0) _view.DisplayToastMessage(string.Format(Config.instance.Dic["A21_TXT_030"], Config.instance.Dic["A21_TXT_067"], expDiff.ToString("#,##0")), 0, ToastPosition.Center);
            if (goldDiff > 0) _view.DisplayToastMessage(string.Format(Config.instance.Dic["A21_TXT_030"], Config.instance.Dic["A21_TXT_068"], goldDiff.ToString("#,##0")), 0, ToastPosition.Center);

            if (sstoneDiff > 0) _view.DisplayToastMessage(string.Format(Config.instance.Dic["A21_TXT_030"], Config.instance.Dic["A21_TXT_069"], sstoneDiff.ToString("#,##0")), 0, ToastPosition.Center);

            if (heartDiff > 0) _view.DisplayToastMessage(string.Format(Config.instance.Dic["A21_TXT_030"], Config.instance.Dic["A21_TXT_076"], heartDiff.ToString("#,##0")), 0, ToastPosition.Center);
        }
        else
        {
            // Without a body, the view gets an empty date string along with the code.
            _view.UpdateDailyExchangeProductBuy(m_nExcProductId, String.Empty, responseCode);
        }
    }

    #endregion

    #region 주문서 교환

    public void SendMagicPowderExchangeProductBuyCountList()
    {
        MagicPowderExchangeProductBuyCountListCommandBody body = new MagicPowderExchangeProductBuyCountListCommandBody();

        SendGenericCommand(body, ClientCommandName.MagicPowderExchangeProductBuyCountList, true);
    }

    public void ResponseMagicPowderMagicPowderExchangeProductBuyCountList(MagicPowderExchangeProductBuyCountListResponseBody productList)
    {
        // Same reset-then-fill scheme as the daily exchange counts, applied to
        // MagicPowderExchangeProductList.
        for (int i = 0; i < Config.instance.MagicPowderExchangeProductList.Count; i++)
        {
            Config.instance.MagicPowderExchangeProductList[i].SetExchangedCount(0);
        }

        for (int i = 0; i < productList.magicPowderExchangeProductBuyCounts.Length; i++)
        {
            Config.instance.MagicPowderExchangeProductList.Find(a => a.ProductId == productList.magicPowderExchangeProductBuyCounts[i].productId).SetExchangedCount(productList.magicPowderExchangeProductBuyCounts[i].count);
        }

        _view.UpdateMagicPowderExchangeProductBuyCountList(productList);
    }

    public void SendMagicPowderExchangeProductBuy(int productId)
    {
        // Caches the product id in m_nExcProductId, the same field the daily exchange purchase
        // uses.
        m_nExcProductId = productId;

        MagicPowderExchangeProductBuyCommandBody body = new MagicPowderExchangeProductBuyCommandBody();
        body.productId = productId;

        SendGenericCommand(body, ClientCommandName.MagicPowderExchangeProductBuy, true);
    }
    #endregion
}
