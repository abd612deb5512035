/*
 * Handles the client side of game-server requests and server-pushed events for the in-game UI,
 * covering costumes, mount FP, HP potions, store products, hero name change and advancement,
 * ultimate gear and gem work, and buyback. Most features pair a Send method with a Response
 * method: the Send method builds a command body and passes it to SendGenericCommand, and the
 * Response method copies the reply into Config.instance or SelectedPlayCharacter and then tells
 * _view to redraw. Several Send methods park request values in fields such as m_nCostumeId,
 * m_nManualHpPotionId, m_sTempAccountHeroGearId or m_nAdvanceQuestId, and the matching Response
 * reads them back, so each Response relies on its own Send having run last. Changed inventory
 * slots are merged by slot number: type 0 removes a slot, type 2 replaces it with a fresh HeroItem
 * slot, and buyback also rebuilds type 1 gear slots.
 */
using UnityEngine;
using System.Collections.Generic;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using System;

public partial class GameUIController
{
    #region CostumeUnequip

    // 코스튬해제요청
    public void ResponseCostumeUnequip(CostumeUnequipResponseBody response)
    {
        // The local costume id is cleared once the server confirms, and the response body is not
        // read. Battle power is shown and set again before the costume view refreshes.
        Config.instance.SelectedPlayCharacter.CostumeId = 0;

        _view.DisplayBattlePower();
        _view.SetBattlePower();

        _view.UpdateCostumeUnequip();
    }
    #endregion


    #region CostumeVisibilityChange
    // 코스튬활성화
    public void SendCostumeVisibilityChange(bool bVisible)
    {
        CostumeVisibilityChangeCommandBody command = new CostumeVisibilityChangeCommandBody();
        // The flag goes into the command and is also held in m_bVisible until the reply arrives; a
        // second send before that reply overwrites the pending value.
        command.visible = m_bVisible = bVisible;

        SendGenericCommand(command, ClientCommandName.CostumeVisibilityChange);
    }

    public void ResponseCostumeVisibilityChange(CostumeVisibilityChangeResponseBody response)
    {
        // Copies the value stored by SendCostumeVisibilityChange, so the character's visibility
        // changes only after the server answers.
        Config.instance.SelectedPlayCharacter.CostumeVisible = m_bVisible;
        _view.UpdateCostumeVisibilityChange();
    }



    #endregion

    #region CostumeTicketDisassemble
    public void SendCostumeTicketDisassemble (int nSlotNo, int nCnt)
    {
        m_nTmpSlotNo = nSlotNo;
        m_nTmpCnt = nCnt;

        CostumeTicketDisassembleCommandBody command = new CostumeTicketDisassembleCommandBody();
        command.slotNo = nSlotNo;
        command.count = nCnt;           
        SendGenericCommand(command, ClientCommandName.CostumeTicketDisassemble);        
    }

    public void ResponseCostumeTicketDisassemble(CostumeTicketDisassembleResponseBody response)
    {        
        // The inventory changes come from the server's changed-slot list through
        // UpdateInventorySlots, not from the slot number and count stored at send time.
        UpdateInventorySlots(response.changedInventorySlots);
        _view.UpdateCostumeTicketDisassemble();        
    }      
   #endregion
           
 
    #region CostumeDisassemble
    public void SendCostumeDisassemble (int nCostumeId)
    {
        // m_nCostumeId is the only link between this request and ResponseCostumeDisassemble, which
        // removes that costume from HeroCostumeList.
        m_nCostumeId = nCostumeId;

        CostumeDisassembleCommandBody command = new CostumeDisassembleCommandBody();
        command.id = nCostumeId;
        SendGenericCommand(command, ClientCommandName.CostumeDisassemble);
    }

    public void ResponseCostumeDisassemble(CostumeDisassembleResponseBody response)
    {        
        // 분해한 코스튬 제거하기
        Config.instance.SelectedPlayCharacter.HeroCostumeList.RemoveAll(a => a.CostumeId == m_nCostumeId);

        // RemoveAll above drops every entry with the stored id. The inventory is then merged from
        // the reply before the view redraws.
        UpdateInventorySlots(response.changedInventorySlots);
        _view.UpdateCostumeDisassemble();        
    }
    #endregion

    #region MountFPAutoRecovery
    public void EventMountFPAutoRecovery(SEBMountFPAutoRecoveryEventBody response)
    {
        // The character's Fp is overwritten only for a positive value, so a reported 0 leaves the
        // last value in place. The account hero on the next line receives the value whatever it
        // is.
        if(response.fp > 0)
        {
            Config.instance.SelectedPlayCharacter.Fp = response.fp;
        }
        
        Config.instance.SelectedPlayCharacter.MyAccountHero.UpdateHeroFP(response.fp);

        // The server sends remaining seconds, and adding Time.realtimeSinceStartup turns them into
        // an absolute deadline on the same clock. For example, 30 s remaining at realtime 100
        // gives 130.
        Config.instance.SelectedPlayCharacter.FpAutoRecoveryRemainintTime = response.fpAutoRecovryRemainingTime + Time.realtimeSinceStartup;

        _view.SetFP();
    }
    #endregion

    #region MovePrevScene

    public void MovePrevScene()
    {
        // Continent 0 loads "Town". Any other id loads "Region_" plus the id formatted with "0#",
        // which pads it to two digits: 3 gives "Region_03" and 12 gives "Region_12".
        string strLoadTargetSceneName = (Config.instance.SelectedPlayCharacter.ContinentId == 0) ? "Town" : "Region_" + Config.instance.SelectedPlayCharacter.ContinentId.ToString("0#"); ;
        // The coroutine is started by name on the view, so LoadScene must be a coroutine method of
        // the view's MonoBehaviour and the view must be active for Unity to run it.
        _view.StartCoroutine("LoadScene", strLoadTargetSceneName);
    }

    #endregion

    #region potion setting

    public void SendPotionSetting(int nManualHpPotionId)
    {
        // The manual potion id is held here until ResponsePotionSetting passes it to the view
        // together with the automatic id already stored on the character.
        m_nManualHpPotionId = nManualHpPotionId;

        HpPotionSettingCommandBody command = new HpPotionSettingCommandBody();
        command.manualHpPotionId = nManualHpPotionId;
        SendGenericCommand(command, ClientCommandName.HpPotionSetting);
    }

    public void ResponsePotionSetting()
    {
        _view.SetHpPotionSlot(Config.instance.SelectedPlayCharacter.AutomaticHpPotionId, m_nManualHpPotionId);
    }

   public void UpdateAutoHpPotion(SEBAutoHpPotionChangeEventBody eventBody)
    {
        // The pushed event supplies the new automatic potion id, and the manual id is read from
        // the character, so only the automatic side takes a new value here.
        _view.SetHpPotionSlot(eventBody.hpPotionId, Config.instance.SelectedPlayCharacter.ManualHpPotionId );
    }
    #endregion


    #region AutomaticUseHpPotion

    public void SendAutomaticUseHpPotion(bool bAutomaticUseHpPotion)
    {
        AutomaticUseHpPotionCommandBody command = new AutomaticUseHpPotionCommandBody();
        // Only the flag is sent; nothing is stored locally before or after sending.
        command.isAutomaticUseHpPotion = bAutomaticUseHpPotion; ;
        SendGenericCommand(command, ClientCommandName.AutomaticUseHpPotion);


    }



    #endregion

    #region LuckybagEventInfo

    public void SendLuckybagEventInfo()
    {
        // The command carries no fields, and ResponseLuckybagEventInfo hands the whole reply to
        // the view unchanged.
        LuckyBagEventInfoCommandBody command = new LuckyBagEventInfoCommandBody();
        SendGenericCommand(command, ClientCommandName.LuckyBagEventInfo);
    }

    public void ResponseLuckybagEventInfo(LuckyBagEventInfoResponseBody response)
    {
        _view.UpdateLuckybagEventInfo(response);        
    }
    #endregion

    #region PurchaseProductList
    // 인앱제품                    
    public void SendPurchaseProductList()
    {
        PurchaseProductListCommandBody command = new PurchaseProductListCommandBody();            
        SendGenericCommand(command, ClientCommandName.PurchaseProductList);
    }

    public void ResponsePurchaseProductList(PurchaseProductListResponseBody response)
    {
        // The list is created on first use and cleared on each reply, so every reply fully
        // replaces the previous product set instead of merging with it.
        if (Config.instance.PurchaseProductList == null)
            Config.instance.PurchaseProductList = new List<PurchaseProduct>();

        Config.instance.PurchaseProductList.Clear();

        for(int i=0; i<response.purchaseProducts.Length; ++i)
        {
            PDPurchaseProduct pdPurchaseProduct = response.purchaseProducts[i];
            // Each server record becomes a PurchaseProduct in reply order; the sort below then
            // sets the display order.
            Config.instance.PurchaseProductList.Add(new PurchaseProduct(pdPurchaseProduct.productId, pdPurchaseProduct.inAppProductId, pdPurchaseProduct.name, pdPurchaseProduct.nameKey, pdPurchaseProduct.addOwnDia, pdPurchaseProduct.addUnOwnDia, pdPurchaseProduct.discountRate, pdPurchaseProduct.eventLimitCount, pdPurchaseProduct.tagType, pdPurchaseProduct.sortNo, pdPurchaseProduct.startTime, pdPurchaseProduct.endTime, pdPurchaseProduct.type, pdPurchaseProduct.imgFileName, pdPurchaseProduct.saleable, pdPurchaseProduct.display));
        }

        // 정렬
        Config.instance.PurchaseProductList.Sort(delegate (PurchaseProduct a, PurchaseProduct b) {
            // Sorts ascending by SortNo, so 3, 1, 2 becomes 1, 2, 3. List.Sort is not stable, so
            // products with equal SortNo may end up in any order.
            if (a.SortNo > b.SortNo)
                return 1;
            if (a.SortNo < b.SortNo)
                return -1;

            return 0;
        });

        _view.UpdatePurchaseProductList();
    }

    #endregion

    #region StoreBanners
    public void StoreBannersInfo()
    {
        StoreBannersInfoGSCommand cmd = new StoreBannersInfoGSCommand();
        // The handler is attached before Run so that the Finished callback, which goes on to
        // request the product list, is in place when the command completes.
        cmd.Finished += new System.EventHandler(StoreBannersInfoGSCommand_Finished);

        cmd.LanguageId = Config.instance.LanguageId;

        cmd.Run();
    }

    void StoreBannersInfoGSCommand_Finished(object sender, System.EventArgs e)
    {
        StoreBannersInfoGSCommand cmd = (StoreBannersInfoGSCommand)sender;
        // A failed command logs its trace and returns here, so SendPurchaseProductList is not
        // called on that path.
        if (cmd.isOK == false)
        {
            Util.LogError(cmd.Trace());

            return;
        }

        StoreBannersInfoGSResponse res = (StoreBannersInfoGSResponse)cmd.response;

        Debug.Log("res.Result ::: " + res.result);
               

        // A result that is not OK is only logged; control still falls through to the product list
        // request.
        if (res.isOK == false)
        {
            string message = res.errorMessage;
            Util.LogError(message);
        }

        // Once the banner command itself has succeeded, the store goes on to request the product
        // list, whose reply rebuilds PurchaseProductList.
        SendPurchaseProductList();

    }
    #endregion


    #region SmallPotionBattleSettingCommandBody

    public void SendSmallPotionPreferenceBattleSetting()
    {
        SmallPotionPreferenceBattleSettingCommandBody command = new SmallPotionPreferenceBattleSettingCommandBody();
        // The preference is read from the character at send time, so the caller must set
        // SmallPotionPrefered before calling this.
        command.smallPotionPrefered =  Config.instance.SelectedPlayCharacter.SmallPotionPrefered;
        SendGenericCommand(command, ClientCommandName.SmallPotionPreferenceBattleSetting);
    }
    #endregion

    #region ChangeHeroName


    public void SendChangeHeroName(string sNickName, int nSlotNo)
    {
        UseExchangeNameTicketCommandBody command = new UseExchangeNameTicketCommandBody();
        command.changeName = sNickName;
        command.slotNo = nSlotNo;
        // The new name and the slot number of the ticket being used go out together;
        // ResponseChangeHeroName handles the reply code.
        SendGenericCommand(command, ClientCommandName.UseExchangeNameTicket);
    }

    public void ResponseChangeHeroName(int nReturnCode)
    {
        // The integer reply is cast to the ResponseChangeHeroName enum. Succeeded shows an alert
        // whose button runs UpdateChangeHeroName, and three failure codes show a toast.
        // NoAccountItem and DuplicateNickName show nothing, and codes outside these cases are
        // ignored.
        switch ((ResponseChangeHeroName)nReturnCode)
        {
            case global::ResponseChangeHeroName.Succeeded:

                _view.Alert(Config.instance.Dic["A03_TXT_442"], Config.instance.Dic["A04_BTN_016"], _view.UpdateChangeHeroName);
                break;

            case global::ResponseChangeHeroName.NoAccountItem:
                break;

            case global::ResponseChangeHeroName.InvalidNickName:
                _view.DisplayToastMessage(Config.instance.Dic["A01_TXT_032"], 0, ToastPosition.Center);
                break;

            case global::ResponseChangeHeroName.DuplicateNickName:
                break;

            case global::ResponseChangeHeroName.NotAllowBlank:
                _view.DisplayToastMessage(Config.instance.Dic["A01_TXT_067"], 0, ToastPosition.Center);
                break;
            case global::ResponseChangeHeroName.NotAllowSpeciaWord:
                _view.DisplayToastMessage(Config.instance.Dic["A01_TXT_068"], 0, ToastPosition.Center);
                break;
        }

    }


    #endregion

    #region AccountHeroAdvance

    public void SendAccountHeroAdvance(int nAdvanceHeroId)
    {
        AccountHeroAdvanceCommandBody command = new AccountHeroAdvanceCommandBody();
        command.advanceHeroId = nAdvanceHeroId;
        SendGenericCommand(command, ClientCommandName.AccountHeroAdvance);
    }

    public void ResponseAccountHeroAdvance(AccountHeroAdvanceResponseBody response)
    {
        // The character id switches to the advanced hero before its skills are added.
        Config.instance.SelectedPlayCharacter.SetCharacterId(response.changedHeroId);


        // The new skills are appended to the existing AccountHeroSkillList, which is not cleared,
        // and the whole list is then re-sorted.
        for (int i = 0; i != response.advanceSkills.Length; ++i) 
        {
            Config.instance.SelectedPlayCharacter.AccountHeroSkillList.Add(
                new AccountHeroSkill(response.advanceSkills[i].heroSkillId, response.advanceSkills[i].level, response.advanceSkills[i].skillDegree, response.advanceSkills[i].slotId, response.advanceSkills[i].requiredHeroLevel, response.advanceSkills[i].requiredGold, response.advanceSkills[i].requiredMagicPowder, response.advanceSkills[i].requiredSkillDegree, response.advanceSkills[i].maxHeroSkillLevel)
                );
        }

        // 정렬
        Config.instance.SelectedPlayCharacter.AccountHeroSkillList.Sort(delegate (AccountHeroSkill a, AccountHeroSkill b) {
            // Sorts ascending by HeroSkillId, so old and new skills interleave by id: ids 20, 5,
            // 12 become 5, 12, 20.
            if (a.HeroSkillId > b.HeroSkillId)
                return 1;
            if (a.HeroSkillId < b.HeroSkillId)
                return -1;

            return 0;
        });
        // The view refreshes before the in-game character is rescaled to the new hero id.
        _view.UpdateAccountHeroAdvance();

        // 캐릭터 크기 조절
        InGameController.Inst.AdvanceCharacterScale(InGameController.Inst.PlayerId, response.changedHeroId);
    }
    #endregion
            
    #region UltimateGearEnchant

    public void SendUltimateGearEnchant(string sAccountHeroGearID, bool bUseOwn, bool bUseGold)
    {
        // The gear id string is stored in m_sTempAccountHeroGearId and parsed into a Guid for the
        // command; a string that is not in Guid format makes the Guid constructor throw before
        // anything is sent.
        m_sTempAccountHeroGearId = sAccountHeroGearID;
        // bUseGold true sends the gold command and false sends the dia command. Each command has
        // its own ResponseUltimateGearEnchant overload, chosen by the reply body type, and bUseOwn
        // becomes bOwnFirstUse in both.
        if (bUseGold == true) 
        {
            UltimateGearEnchantCommandBody command = new UltimateGearEnchantCommandBody();
            command.gearId = new Guid(sAccountHeroGearID);
            command.bOwnFirstUse = bUseOwn;
            SendGenericCommand(command, ClientCommandName.UltimateGearEnchant);
        }
        else 
        {
            UltimateGearEnchantByDiaCommandBody command = new UltimateGearEnchantByDiaCommandBody();
            command.gearId = new Guid(sAccountHeroGearID);
            command.bOwnFirstUse = bUseOwn;
            SendGenericCommand(command, ClientCommandName.UltimateGearEnchantByDia);

        }
    }

    public void ResponseUltimateGearEnchant(UltimateGearEnchantResponseBody response)
    {
        // The gold reply overwrites both gold balances before the inventory merge.
        Config.instance.SelectedPlayCharacter.Gold = response.gold;
        Config.instance.SelectedPlayCharacter.OwnGold = response.ownGold;

        for (int i = 0; i < response.changedInventorySlots.Length; i++)
        {
            PDInventorySlot pdInvenSlot = response.changedInventorySlots[i];


            // A type 0 slot is now empty and is removed. A type 2 slot is rebuilt as a new
            // HeroItem slot carrying the server's count and owned flag, replacing any entry with
            // that slot number. Other types are left untouched here.
            if (pdInvenSlot.inventoryItemType == 0)
            {
                Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll(slot => slot.SlotNo == pdInvenSlot.slotNo);
            }
            else if (pdInvenSlot.inventoryItemType == 2)
            {
                InventorySlot findSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(slot => slot.SlotNo == pdInvenSlot.slotNo);
                if (findSlot != null)
                {
                    Config.instance.SelectedPlayCharacter.InventoryList.Remove(findSlot);
                }

                HeroItem item = new HeroItem();
                item.ItemId = pdInvenSlot.cm_itemId;
                item.Owned = pdInvenSlot.cm_owned;

                findSlot = new InventorySlot();
                findSlot.SlotItem = item;
                findSlot.SlotNo = pdInvenSlot.slotNo;
                findSlot.SlotItemType = pdInvenSlot.inventoryItemType;
                findSlot.Count = pdInvenSlot.cm_count;
                Config.instance.SelectedPlayCharacter.InventoryList.Add(findSlot);
            }
        }


        // The view receives the changed attributes from the reply after the inventory merge.
        _view.UpdateUltimateGearEnchant(response.changedAttributes);
    }

    public void ResponseUltimateGearEnchant(UltimateGearEnchantByDiaResponseBody response)
    {
        // The dia reply updates the unowned dia through SetDia and leaves the gold balances
        // untouched.
        Config.instance.SelectedPlayCharacter.SetDia(response.unOwnDia);

        for (int i = 0; i < response.changedInventorySlots.Length; i++)
        {
            PDInventorySlot pdInvenSlot = response.changedInventorySlots[i];

            // Same slot merge as the gold overload: type 0 removes a slot, type 2 rebuilds it, and
            // other types are skipped.
            if (pdInvenSlot.inventoryItemType == 0)
            {
                Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll(slot => slot.SlotNo == pdInvenSlot.slotNo);
            }
            else if (pdInvenSlot.inventoryItemType == 2)
            {
                InventorySlot findSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(slot => slot.SlotNo == pdInvenSlot.slotNo);
                if (findSlot != null)
                {
                    Config.instance.SelectedPlayCharacter.InventoryList.Remove(findSlot);
                }

                HeroItem item = new HeroItem();
                item.ItemId = pdInvenSlot.cm_itemId;
                item.Owned = pdInvenSlot.cm_owned;

                findSlot = new InventorySlot();
                findSlot.SlotItem = item;
                findSlot.SlotNo = pdInvenSlot.slotNo;
                findSlot.SlotItemType = pdInvenSlot.inventoryItemType;
                findSlot.Count = pdInvenSlot.cm_count;
                Config.instance.SelectedPlayCharacter.InventoryList.Add(findSlot);
            }
        }

        _view.UpdateUltimateGearEnchant(response.changedAttributes);
    }
#endregion

    #region UltimateGearEnchantResultSave

    public void SendUltimateGearEnchantResultSave(string sAccountHeroGearID, PDAccountHeroGearAttribute[] changedAttributes)
    {
        // The current battle power is captured before sending, while the character stats still
        // reflect the old attributes; the response recomputes stats afterwards.
        _view.SaveCurrentBattlePower();

        m_sTempAccountHeroGearId = sAccountHeroGearID;

        UltimateGearEnchantResultSaveCommandBody command = new UltimateGearEnchantResultSaveCommandBody();
        command.gearId = new Guid(sAccountHeroGearID);
        command.attributes = changedAttributes;

        SendGenericCommand(command, ClientCommandName.UltimateGearEnchantResultSave);            
    }

    public void ResponseUltimateGearEnchantResultSave(UltimateGearEnchantResultSaveResponseBody response)
    {

        _view.UpdateUltimateGearEnchantResultSave(response.accountHeroGear);

        // 스텟
        Config.instance.SelectedPlayCharacter.UpdateCharacterStat(Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
        // Stats are recomputed from EquippedHeroGearList before set buffs, and UpdateSetBuff may
        // report through toast messages. Only after both do battle power and HP redraw.
        Config.instance.SelectedPlayCharacter.UpdateSetBuff(_view.DisplayToastMessage);

        _view.DisplayBattlePower();
        _view.SetBattlePower();
        _view.SetHP();


        //장비업그레이드
        InventorySlot inventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(i => i.SlotItemType == 1 && ((HeroGear)i.SlotItem).AccountHeroGearId == m_sTempAccountHeroGearId);
        // The search above matches type 1 slots whose HeroGear has the stored AccountHeroGearId.
        // If such a slot is found, the gear popup reopens. GearInventorySlotList is narrowed to
        // that one slot only when TotalLevel meets RequiredHeroLevel; for example, level 40 gear
        // with TotalLevel 45 qualifies. If the gear is not in InventoryList, no popup opens.
        if (inventorySlot != null)
        {
            HeroGear gear = (HeroGear)inventorySlot.SlotItem;
            if (gear.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel)
            {
                GearInventorySlotList.Clear();
                GearInventorySlotList.Add(inventorySlot);
            }
            _view.OpenGearPopup(); //장비에서 다시 실행

        }
    }
    #endregion

    #region UltimateGearGemEnchant

    public void SendUltimateGearGemEnchant(string sAccountHeroGearID, int nUltimateGemId, bool bOwnFirstUse)
    {

        // Battle power is captured before the gem change, the same as in
        // SendUltimateGearEnchantResultSave.
        _view.SaveCurrentBattlePower();

        m_sTempAccountHeroGearId = sAccountHeroGearID;

        UltimateGearGemEnchantCommandBody command = new UltimateGearGemEnchantCommandBody();
        command.gearId = new Guid(sAccountHeroGearID);
        command.ultimateGemId = nUltimateGemId;
        command.bOwnFirstUse = bOwnFirstUse;
        
        // The reply to this command is handled by UpdateUltimateGearGemEnchant.
        SendGenericCommand(command, ClientCommandName.UltimateGearGemEnchant);
    }

    public void UpdateUltimateGearGemEnchant(UltimateGearGemEnchantResponseBody response)
    {
        // In this reply, ownGold maps to OwnGold and unOwnGold maps to Gold.
        Config.instance.SelectedPlayCharacter.OwnGold = response.ownGold;
        Config.instance.SelectedPlayCharacter.Gold = response.unOwnGold;

        for (int i = 0; i < response.changedInventorySlots.Length; i++)
        {
            PDInventorySlot pdInvenSlot = response.changedInventorySlots[i];

            // Same inventory merge as the enchant replies: type 0 removes a slot, type 2 rebuilds
            // it, and other types are skipped.
            if (pdInvenSlot.inventoryItemType == 0)
            {
                Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll(slot => slot.SlotNo == pdInvenSlot.slotNo);
            }
            else if (pdInvenSlot.inventoryItemType == 2)
            {
                InventorySlot findSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(slot => slot.SlotNo == pdInvenSlot.slotNo);
                if (findSlot != null)
                {
                    Config.instance.SelectedPlayCharacter.InventoryList.Remove(findSlot);
                }

                HeroItem item = new HeroItem();
                item.ItemId = pdInvenSlot.cm_itemId;
                item.Owned = pdInvenSlot.cm_owned;

                findSlot = new InventorySlot();
                findSlot.SlotItem = item;
                findSlot.SlotNo = pdInvenSlot.slotNo;
                findSlot.SlotItemType = pdInvenSlot.inventoryItemType;
                findSlot.Count = pdInvenSlot.cm_count;
                Config.instance.SelectedPlayCharacter.InventoryList.Add(findSlot);
            }
        }

        // 스텟
        Config.instance.SelectedPlayCharacter.UpdateCharacterStat(Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
        // Stats and set buffs are recomputed before the view update and the battle power and HP
        // redraw that follow.
        Config.instance.SelectedPlayCharacter.UpdateSetBuff(_view.DisplayToastMessage);
        
        _view.UpdateUltimateGearGemEnchant(response.accountHeroGear);

        _view.DisplayBattlePower();
        _view.SetBattlePower();
        _view.SetHP();

        // Same follow-up as the result save: the gear popup reopens for the enchanted gear if it
        // is in the inventory, narrowing the list only when the level requirement is met.
        InventorySlot inventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(i => i.SlotItemType == 1 && ((HeroGear)i.SlotItem).AccountHeroGearId == m_sTempAccountHeroGearId);
        if (inventorySlot != null)
        {
            HeroGear gear = (HeroGear)inventorySlot.SlotItem;
            if (gear.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel)
            {
                GearInventorySlotList.Clear();
                GearInventorySlotList.Add(inventorySlot);
            }
            _view.OpenGearPopup(); //장비에서 다시 실행

        }
    }

#endregion

    #region HeroAdvanceQuestClearCountChanged

    public void ResponseHeroAdvanceQuestClearCountChanged(SEBHeroAdvanceQuestClearCountChangedEventBody heroAdvanceQuestClearCountChangedEventBody)
    {
        // 퀘스트 발생응답
        // 응답받은 퀘스트를 퀘스트 목록에 갱신 (퀘스트가 없는경우 바뀐 퀘스트가 전부 완료됐는지 체크 갱신)
        HeroAdvanceQuest findHeroAdvanceQuest = Config.instance.HeroAdvanceQuestList.Find(quest => quest.AdvanceQuestId == heroAdvanceQuestClearCountChangedEventBody.heroAdvanceQuestId);
        // An unknown quest id leaves the list unchanged, but the completion check below still
        // runs.
        if(findHeroAdvanceQuest != null)
        {
            findHeroAdvanceQuest.Status = heroAdvanceQuestClearCountChangedEventBody.status;
            findHeroAdvanceQuest.ClearCount = heroAdvanceQuestClearCountChangedEventBody.clearCount;
        }

        int nHeroAdvanceQuestCount = Config.instance.HeroAdvanceQuestList.Count;
        // CompleteAdvanceQuest ends true only if every quest has status 2. It is set true after
        // each such quest and set false at the first other status, so statuses 2, 2, 1 end as
        // false. An empty list leaves the flag unchanged.
        for (int i = 0; i < nHeroAdvanceQuestCount; i++)
        {
            if (Config.instance.HeroAdvanceQuestList[i].Status != 2)
            {
                Config.instance.SelectedPlayCharacter.CompleteAdvanceQuest = false;
                break;
            }
            Config.instance.SelectedPlayCharacter.CompleteAdvanceQuest = true;
        }
    }

    #endregion

    #region AccountHeroAdvanceQuestReceive
    public void SendAccountHeroAdvanceQuestReceive(int nAdvanceQuestId)
    {
        AccountHeroAdvanceQuestReceiveCommandBody command = new AccountHeroAdvanceQuestReceiveCommandBody();
        command.advanceQuestId = nAdvanceQuestId;
        // The id is kept for the response, which marks that quest and passes the id to the view.
        m_nAdvanceQuestId = nAdvanceQuestId;

        SendGenericCommand(command, ClientCommandName.AccountHeroAdvanceQuestReceive);

    }
    public void ResponseAccountHeroAdvanceQuestReceive(AccountHeroAdvanceQuestReceiveResponseBody response)
    {
        // The quest stored at send time must be in HeroAdvanceQuestList, because the result of
        // Find is used directly; its status becomes 1.
        Config.instance.HeroAdvanceQuestList.Find(quest => quest.AdvanceQuestId == m_nAdvanceQuestId).Status = 1;
        // Every currency in the reply overwrites the local value: dia through SetDia, and the
        // owned balances separately.
        Config.instance.SelectedPlayCharacter.SetDia(response.dia);


        Config.instance.SelectedPlayCharacter.Gold = response.gold;
        Config.instance.SelectedPlayCharacter.MagicPowder = response.magicPowder;
        Config.instance.SelectedPlayCharacter.OwnDia = response.ownDia;
        Config.instance.SelectedPlayCharacter.OwnGold = response.ownGold;
        Config.instance.SelectedPlayCharacter.Heart = response.heart;
        Config.instance.SelectedPlayCharacter.BeadPowder = response.beadPowder;
        Config.instance.SelectedPlayCharacter.StarEssense = response.starEssence;


        _view.UpdateAccountHeroAdvanceQuestReceive(m_nAdvanceQuestId);
    }
    #endregion

    #region GemExtract
    public void SendGemExtract(List<InventorySlot> list)
    {
        UltimateGemExtractCommandBody command = new UltimateGemExtractCommandBody();
        // Slot numbers are copied in list order into an array of the same length; an empty list
        // sends an empty array.
        command.slotNo = new int[list.Count];
        for(int i= 0; i<list.Count ; i++)
        {
            command.slotNo[i] = list[i].SlotNo;
        }
        SendGenericCommand(command, ClientCommandName.UltimateGemExtract);

    }
    public void ResponseGemExtract(UltimateGemExtractResponseBody response)
    {
        // Same inventory merge as the enchant replies: type 0 removes a slot, type 2 rebuilds it,
        // and other types are skipped.
        for(int i= 0; i<response.changedInventorySlots.Length; i++)
        {
            PDInventorySlot pdInvenSlot = response.changedInventorySlots[i];

            if (pdInvenSlot.inventoryItemType == 0)
            {
                Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll(slot => slot.SlotNo == pdInvenSlot.slotNo);
            }
            else if (pdInvenSlot.inventoryItemType == 2)
            {
                InventorySlot findSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(slot => slot.SlotNo == pdInvenSlot.slotNo);
                if (findSlot != null)
                {
                    Config.instance.SelectedPlayCharacter.InventoryList.Remove(findSlot);
                }

                HeroItem item = new HeroItem();
                item.ItemId = pdInvenSlot.cm_itemId;
                item.Owned = pdInvenSlot.cm_owned;

                findSlot = new InventorySlot();
                findSlot.SlotItem = item;
                findSlot.SlotNo = pdInvenSlot.slotNo;
                findSlot.SlotItemType = pdInvenSlot.inventoryItemType;
                findSlot.Count = pdInvenSlot.cm_count;
                Config.instance.SelectedPlayCharacter.InventoryList.Add(findSlot);
            }
        }

        _view.UpdateGemExtract();

    }

    #endregion

    #region GemCreate

    public void SendCreateGem(int nItemId, bool bUseOwn)
    {
        UltimateGemCreateCommandBody command = new UltimateGemCreateCommandBody();
        command.createItemId = nItemId;
        command.ownFirstUse = bUseOwn;
        SendGenericCommand(command, ClientCommandName.UltimateGemCreate);
    }
    public void ResponseGemCreate(UltimateGemCreateResponseBody response)
    {
        // Balances and inventory are applied before the view is told whether creation succeeded,
        // and they are applied even when response.success is false.
        Config.instance.SelectedPlayCharacter.Gold = response.gold;
        Config.instance.SelectedPlayCharacter.OwnGold = response.ownGold;

        for (int i = 0; i < response.changedInventorySlots.Length; i++)
        {
            PDInventorySlot pdInvenSlot = response.changedInventorySlots[i];

            if (pdInvenSlot.inventoryItemType == 0)
            {
                Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll(slot => slot.SlotNo == pdInvenSlot.slotNo);
            }
            else if (pdInvenSlot.inventoryItemType == 2)
            {
                InventorySlot findSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(slot => slot.SlotNo == pdInvenSlot.slotNo);
                if (findSlot != null)
                {
                    Config.instance.SelectedPlayCharacter.InventoryList.Remove(findSlot);
                }

                HeroItem item = new HeroItem();
                item.ItemId = pdInvenSlot.cm_itemId;
                item.Owned = pdInvenSlot.cm_owned;

                findSlot = new InventorySlot();
                findSlot.SlotItem = item;
                findSlot.SlotNo = pdInvenSlot.slotNo;
                findSlot.SlotItemType = pdInvenSlot.inventoryItemType;
                findSlot.Count = pdInvenSlot.cm_count;
                Config.instance.SelectedPlayCharacter.InventoryList.Add(findSlot);
            }
        }

        _view.UpdateCreateGem(response.success);

    }

    #endregion

    #region BuyBackProductBuy
    public void SendBuyBackProductBuy(Guid productId)
    {
        BuybackProductBuyCommandBody command = new BuybackProductBuyCommandBody();
        command.productId = productId;

        SendGenericCommand(command, ClientCommandName.BuybackProductBuy);
    }
    public void ResponseBuyBackProductBuy(BuybackProductBuyResponseBody response)
    {
        Config.instance.SelectedPlayCharacter.SetDia(response.dia);
        Config.instance.SelectedPlayCharacter.MagicPowder = response.magicPowder;
        Config.instance.SelectedPlayCharacter.OwnGold = response.ownGold;
        Config.instance.SelectedPlayCharacter.OwnDia = response.ownDia;
        Config.instance.SelectedPlayCharacter.Gold = response.gold;
        PDInventorySlot [] changedSlots;
        changedSlots = response.changedInventorySlots; //변경된 슬롯
        // MarbleInventorySlotList is rebuilt for each purchase: it is cleared here and then filled
        // below with type 2 slots whose item type passes IsItemUsePopup.
        MarbleInventorySlotList.Clear();
        for (int i = 0; i < changedSlots.Length; ++i)
        {
            if (changedSlots[i].inventoryItemType == 0)
            {
                // The lambda reads changedSlots[i] at the current index, which holds because
                // RemoveAll runs immediately.
                Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll(item => item.SlotNo == changedSlots[i].slotNo);
            }
            else if (changedSlots[i].inventoryItemType == 1)
            {
                // Gear slots are rebuilt only when the reply carries accountHeroGear. That single
                // gear is built into every type 1 slot in the list, and each replaces the old
                // entry with the same slot number.
                if (response.accountHeroGear != null)
                {
                    PDAccountHeroGearEx pdAccountHeroGearEx = response.accountHeroGear;
                    HeroGear heroGear = MakeHeroGear(pdAccountHeroGearEx);
                    InventorySlot invenSlot = new InventorySlot
                    {
                        Count = changedSlots[i].cm_count,
                        SlotNo = changedSlots[i].slotNo,
                        SlotItemType = changedSlots[i].inventoryItemType,
                        SlotItem = heroGear
                    };
                    Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll(slot => slot.SlotNo == changedSlots[i].slotNo);
                    Config.instance.SelectedPlayCharacter.InventoryList.Add(invenSlot);
                    
                }
            }
            else if (changedSlots[i].inventoryItemType == 2)
            {
                // Type 2 slots are replaced the same way as in the other handlers and then checked
                // for follow-up UI refreshes.
                InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(slot => slot.SlotNo == changedSlots[i].slotNo);
                if (invenSlot != null)
                {
                    Config.instance.SelectedPlayCharacter.InventoryList.Remove(invenSlot);
                }

                HeroItem item = new HeroItem();
                item.ItemId = changedSlots[i].cm_itemId;
                item.Owned = changedSlots[i].cm_owned;

                invenSlot = new InventorySlot();
                invenSlot.SlotItem = item;
                invenSlot.SlotNo = changedSlots[i].slotNo;
                invenSlot.SlotItemType = changedSlots[i].inventoryItemType;
                invenSlot.Count = changedSlots[i].cm_count;
                Config.instance.SelectedPlayCharacter.InventoryList.Add(invenSlot);
                // Item ids whose decimal form starts with "13", such as 13005, trigger
                // UpdateIllustButton.
                if (changedSlots[i].cm_itemId.ToString().Substring(0, 2) == "13")
                    _view.UpdateIllustButton();

                //전체/부분 해제권이 들어왔을 때
                if (IsItemUsePopup(item.Item.ItemType))
                {
                    MarbleInventorySlotList.Add(invenSlot);
                }
                // The two item ids 27001 and 27002 trigger a character button refresh.
                if (item.ItemId == 27001 || item.ItemId == 27002) //ti 변경권 넣어줌.
                    _view.UpdateCharacterButton();
                //아이템 갱신하면서 포션/엔피시 슬롯도 변경한다.
                if (invenSlot.SlotItemId == Config.instance.SelectedPlayCharacter.ManualHpPotionId || invenSlot.SlotItemId == Config.instance.SelectedPlayCharacter.AutomaticHpPotionId)
                {
                    // When the bought item matches the manual or the automatic potion id, both
                    // potion slots are redrawn from the character's stored ids.
                    _view.SetHpPotionSlot(Config.instance.SelectedPlayCharacter.AutomaticHpPotionId, Config.instance.SelectedPlayCharacter.ManualHpPotionId);

                }
            }
        }
        // The view refreshes once, after all slots have been merged.
        _view.UpdateBuyBackProductBuy();
    }

    #endregion

    #region BuyBackProductList
    public void SendBuyBackProductList(int nPage, DateTime dateTime)
    {
        BuybackProductListCommandBody command = new BuybackProductListCommandBody();
        // The page and date are forwarded as given; ResponseBuyBackProductList hands the reply and
        // its return code straight to the view.
        command.nPage = nPage;
        command.date = dateTime;

        SendGenericCommand(command, ClientCommandName.BuybackProductList);
    }
    public void ResponseBuyBackProductList(BuybackProductListResponseBody response, int nReturnCode)
    {
        _view.UpdateBuyBackProductList(response, nReturnCode);
    }
    #endregion
}
